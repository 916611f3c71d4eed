/*
 * Runs a hidden-animals search across a scene wider than the screen. Start hides the system
 * cursor, fills each animal slot with a good or bad child, counts the good ones and listens to
 * each chosen child's AnimalController. Update moves a cursor sprite to the mouse and pans the
 * camera toward it. AnimalMoved reports each click; good clicks count down to a win and bad clicks
 * cost lives. Either ending disables the remaining animals and shows the cursor again.
 */
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Events;
using UnityEngine;
using DG.Tweening;

public class FindAnimals : MainGameScript
{
    [Header ("Camera")] 
    public float cameraWaitTime = 3f;
    public float cameraMoveSpeed = .015f;
    public float cameraMaxX = 19f;
    public bool canCameraMove = true;
    
    [Header ("GameObjects")] 
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public ObjectSequence[] animals;
    public Transform cursor;

    public Camera mainCamera;
    
    public float cameraMinX;
    
    public bool canClick;
    
    private Randomizer rndGoodAnimal;
    private Randomizer rndBadAnimal;
    private int goodAnimalCount;

    
    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;
    
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        
        Cursor.visible = false;

        // Children 0 to 9 are good animals; 10 up to the last child are bad.
        rndGoodAnimal = new Randomizer(0, 9, false);
        rndBadAnimal = new Randomizer(10, animals[0].children.Length - 1, false);
        goodAnimalCount = 0;
        for (int i = 0; i < animals.Length; i++)
        {
            // Each slot gets a good animal with probability 0.6.
            if (Random.value <= .6f)
            {
                if (!rndGoodAnimal.randomRule.hasNumbersLeft())
                    rndGoodAnimal.randomRule.Reset();
                animals[i].setCurrentChildIndex(rndGoodAnimal.getRandom(false));
                goodAnimalCount++;
            }
            else
            {
                int index;
                // When the bad pool has no numbers left, the slot takes a good animal instead and
                // the good count grows to match.
                if (!rndBadAnimal.randomRule.hasNumbersLeft())
                {
                    if (!rndGoodAnimal.randomRule.hasNumbersLeft())
                        rndGoodAnimal.randomRule.Reset();
                    index = rndGoodAnimal.getRandom(false);
                    goodAnimalCount++;
                }
                else
                {
                    index = rndBadAnimal.getRandom(false); 
                }
                animals[i].setCurrentChildIndex(index);
                
            }
            
            // Subscribes to the child now shown, so only the visible animal in each slot reports
            // clicks.
            animals[i].CurrentChild.GetComponent<AnimalController>().AnimalMoved += AnimalChosenController_AnimalMoved;
        }
        Debug.Log("Good animal count: " + goodAnimalCount.ToString());
        
         putQ();
    }
    
    private void AnimalChosenController_AnimalMoved(GameObject animalName)
    {
        if (animalName.name.Contains("good"))
        {
            Debug.Log("GOOD ANIMAL CLICKED");
            sManager.Play(goodFXClip);
            Instantiate(goodEffectPrefab, animalName.transform.position, Quaternion.identity);
            // AnimalController clears its own canClick on a click, so this count falls once per
            // good animal.
            goodAnimalCount--;
            if(goodAnimalCount <= 0)
            {
                canClick = false;
                foreach (ObjectSequence obj in animals)
                {
                    // Found animals are already inactive; the rest are blocked so no clicks land
                    // after the game ends.
                    if(obj.CurrentChild.activeSelf)
                        obj.CurrentChild.GetComponent<AnimalController>().canClick = false;
                }
                Debug.Log("END GAME GOOD");
                Cursor.visible = true;
                die(1);
            }
        }
        else
        {
            Debug.Log("BAD ANIMAL CLICKED");
            sManager.Play(badFXClip);
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                foreach (ObjectSequence obj in animals)
                {
                    if(obj.CurrentChild.activeSelf)
                        obj.CurrentChild.GetComponent<AnimalController>().canClick = false;
                }
                Debug.Log("END GAME BAD");
                Cursor.visible = true;
                die(0);
            }
        }
    }

    //punere intrebare gen
    private void putQ()
    {
        canClick = true;
    }

        private void Update()
    {
        Vector3 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
         cursor.position = new Vector3(mousePos.x, mousePos.y, 0);

        // canClick here only stops the camera, since animal clicks are gated by each
        // AnimalController.
        if (!canClick)
            return;
        if (!canCameraMove)
            return;

        // The camera's X chases the mouse's world X clamped to cameraMinX..cameraMaxX; Lerp with
        // cameraMoveSpeed 0.015 closes 1.5% of the gap each frame.
        Vector3 camPos = new Vector3(Mathf.Clamp(mousePos.x, cameraMinX, cameraMaxX),
                                        mainCamera.transform.position.y, mainCamera.transform.position.z);
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, camPos, cameraMoveSpeed);
    }

    private void OnDestroy()
    {
        // Restores the system cursor if the object is destroyed before an ending made it visible.
        if (!Cursor.visible)
        {
            Cursor.visible = true;
        }
    }
}
