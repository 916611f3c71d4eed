using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

// this Monobehaviour of the single level is responsible for:
//  picking a random sprite for each owl
//  reporting when all owls are out of the screen
public class ShootOwls : MonoBehaviour
{
    public ParticleSystemCleaner goodEffectPrefab;
    

    public OwlController[] owlControllers;
    public bool canClick;

    public event UnityAction ShootOwlsLevelDone;
    public event UnityAction<int> DoSound;
    
    private Randomizer rndOwl;


    private void Start()
    {
        // Every owl must share the same sprite sequence children as the first, since its count
        // drives the randomizer.
        rndOwl = new Randomizer(owlControllers[0].thisSpriteSequence.children);

        foreach (OwlController script in owlControllers)
        {
            // if don't have anymore sprites to pick Reset the randomizer
            if (!rndOwl.randomRule.hasNumbersLeft())
                rndOwl.randomRule.Reset();

            script.thisSpriteSequence.setCurrentChildIndex(rndOwl.getRandom(false));
        }

        putQ();
    }


    private void putQ()
    {
        canClick = true;
    }

    public void OwlOutOfScreen()
    {
        // An owl counts as out once it has taken its full number of hits, even if it is still
        // flying off.
        bool isAllOut = true;
        foreach (OwlController script in owlControllers)
        {
            if (script.beenShoot < script.numberOfTimeItCanBeShoot)
            {
                isAllOut = false;
                break;
            }
        }

        if (isAllOut && canClick)
        {
            // Sound type 1 asks the manager for the level-done sound.
            DoSound?.Invoke(1);
            Debug.Log("LOAD NEXT LEVEL");
            canClick = false;
            ShootOwlsLevelDone?.Invoke();
        }
    }
}
