/*
 * Gives the ant timed buffs when it collides with pickups. Roller skates raise the character's max
 * speed to buffedSpeed, and a potion sets the mass of every bread crumb in mainScript to 0.5. Each
 * pickup starts a countdown, shows an icon that fades linearly over the buff's duration, and
 * destroys the pickup. Update counts each countdown down, and at zero restores normalSpeed or
 * breadCrumbNormalMass and hides the icon. The two buffs run independently.
 */
using EduUtils.Events;
using UnityEngine;
using UnityStandardAssets._2D;
using DG.Tweening;


    public class AntController : MonoBehaviour
    {
        public float normalSpeed = 2;
        public float buffedSpeed = 5;
        public float potionBuffDuration = 5;
        public float rollerSkateBuffDuration = 5;

        public AntGettingFood mainScript;
        public PlatformerCharacter2D platformCharacter2D;
        public GameObject displayPotion;
        public SpriteRenderer displayPotionRenderer;
        public SpriteRenderer displayRollerSkateRenderer;
        public GameObject displaySkate;

        public bool isPotionBuffed;
        public bool isrollerSkateBuffed;

        float potionBuffCounter;
        float rollerSkateBuffCounter;

        #region Monobehaviour API

        void Start()
        {
            gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += AntColliderEntered;
        }

        /// <summary>
        /// The pickup is matched by the collider's name, so a name that contains both texts is
        /// handled only as skates.
        /// </summary>
        void AntColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
        {
            if (other.name.Contains("roller_skates"))
            {
                platformCharacter2D.m_MaxSpeed = buffedSpeed;
                // Another pickup resets the countdown instead of adding to it: skates taken at 0 s
                // and again at 3 s, with the default 5 s, end at 8 s.
                rollerSkateBuffCounter = rollerSkateBuffDuration;
                displaySkate.SetActive(true);

                // Killing the running fade before forcing alpha to 1 restarts the icon at full
                // opacity on a repeat pickup.
                displayRollerSkateRenderer.DOKill();
                displayRollerSkateRenderer.color = new Color(displayRollerSkateRenderer.color.r, displayRollerSkateRenderer.color.g, displayRollerSkateRenderer.color.b, 1);
                displayRollerSkateRenderer.DOFade(0, rollerSkateBuffDuration).SetEase(Ease.Linear);
                isrollerSkateBuffed = true;
                Destroy(other.gameObject);
            }
            else if(other.name.Contains("potion"))
            {
                potionBuffCounter = potionBuffDuration;

                foreach(Rigidbody2D rb in mainScript.breadCrumbs)
                {
                    rb.mass = 0.5f;
                }

                displayPotion.SetActive(true);

                displayPotionRenderer.DOKill();
                displayPotionRenderer.color = new Color(displayPotionRenderer.color.r, displayPotionRenderer.color.g, displayPotionRenderer.color.b, 1);
                displayPotionRenderer.DOFade(0, potionBuffDuration).SetEase(Ease.Linear);
                isPotionBuffed = true;
                Destroy(other.gameObject);
            }
        }

        #endregion

        #region Update

        void Update()
        {
            if (isrollerSkateBuffed)
            {
                rollerSkateBuffCounter -= Time.deltaTime;

                if (rollerSkateBuffCounter <= 0)
                {
                    isrollerSkateBuffed = false;
                    platformCharacter2D.m_MaxSpeed = normalSpeed;
                    displaySkate.SetActive(false);
                }
            }

            if (isPotionBuffed)
            {
                potionBuffCounter -= Time.deltaTime;

                if (potionBuffCounter <= 0)
                {
                    isPotionBuffed = false;
                    // Every crumb gets mainScript's single normal mass back, not a value saved per
                    // crumb.
                    foreach (Rigidbody2D rb in mainScript.breadCrumbs)
                    {
                        rb.mass = mainScript.breadCrumbNormalMass;
                    }

                    displayPotion.SetActive(false);
                }
            }

        }

        #endregion
}
