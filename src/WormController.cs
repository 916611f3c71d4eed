/*
 * A worm head glides toward the mouse each frame and reacts to what it touches through its
 * ColliderEventSystem trigger event. Obstacles, and letters showing child index 2 or above, cost a
 * life. Letters showing index 0 or 1 add a tail circle chained behind the last one. Awake
 * randomizes which child each letter shows, and isEnd, set on losing the last life or by EndGame,
 * stops all movement.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class WormController : MainGameScript
{
    public LifeHUD lifeHUD;

    public float moveSpeed = 0.1f;

    public AudioClip goodFxSound;      
    public AudioClip badFxSound;

    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner poofEffectPrefab;
    public GameObject circlePrefab;

    public ObjectSequence[] letters;

    public bool isEnd = false;

    Vector3 mousePosition;

    Transform thisTransform;
    Transform lastCircle;
    Randomizer rndLetter;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    void Awake()
    {
        thisTransform = transform;
        // The tail chain starts at the head, so the first circle follows the worm itself.
        lastCircle = thisTransform;

        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += WormController_TriggerEntered;

        rndLetter = new Randomizer(2, letters[0].children.Length - 1, false);
        foreach (ObjectSequence letter in letters)
        {
            // About 60% of letters get a good child, 0 or 1, since Range's upper bound is
            // exclusive for ints; the rest draw from rndLetter, which is refilled when empty.
            if (Random.value < 0.6f)
            {
                letter.setCurrentChildIndex(Random.Range(0, 2));
            }
            else
            {
                if (!rndLetter.randomRule.hasNumbersLeft())
                {
                    rndLetter.randomRule.Reset();
                }
                letter.setCurrentChildIndex(rndLetter.getRandom());
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFxSound);
        badFXClip = sManager.addSound(badFxSound);
    }

    private void WormController_TriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "obstacle")
        {
            Debug.Log("BAD OBSTACLE HIT");
            sManager.Play(badFXClip);
            Instantiate(poofEffectPrefab, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);

            if (lifeHUD.decreaseLifes() == 0)
            {
                isEnd = true;
                Debug.Log("END GAME BAD");
                die(0);
            }
            return;
        }

        if (other.tag == "letter")
        {
            if (other.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex <= 1)
            {
                Debug.Log("GOOD CIRCLE PICKED");
                sManager.Play(goodFXClip);

                Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);

                // Each circle spawns at the current tail end, follows it, and becomes the new tail
                // end, giving head ← c1 ← c2 after two good picks.
                GameObject tCircle = Instantiate(circlePrefab, lastCircle.position, Quaternion.identity);
                tCircle.GetComponent<TailController>().followTarget = lastCircle;
                lastCircle = tCircle.transform;
            }
            else
            {
                Debug.Log("BAD CIRCLE PICKED");
                sManager.Play(badFXClip);

                Instantiate(poofEffectPrefab, other.transform.position, Quaternion.identity);

                if (lifeHUD.decreaseLifes() == 0)
                {
                    isEnd = true;
                    Debug.Log("END GAME BAD");
                    die(0);
                    // Returns before the Destroy below, so the last wrong letter is left in place.
                    return;
                }
            }
            Destroy(other.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isEnd)
        {
            return;
        }
        mousePosition = Input.mousePosition;
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
        mousePosition.z = 0;
        // No deltaTime is applied, so moveSpeed is a distance per frame: 0.1 at 60 fps is 6 units
        // per second.
        thisTransform.position = Vector2.MoveTowards(thisTransform.position, mousePosition, moveSpeed);
        thisTransform.LookAt2D(mousePosition);
    }

    public void EndGame()
    {
        isEnd = true;
        Debug.Log("END GAME GOOD");
        die(1);
    }
}
