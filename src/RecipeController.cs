/*
 * Drives one recipe card spawned by MakeDesert. Start picks a random variant through
 * ObjectSequence, builds recipeItems from that variant's RecipeItems, and slides the card to x =
 * -13 over moveSpeed seconds. Needed items are always kept, and each optional item has a 50%
 * chance. Reaching the end raises RecipeIsBeingDestroyed, while a click raises DoClickSound and
 * RecipeControllerClicked and moves the card to a fixed display spot.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RecipeController : MonoBehaviour
{

    /// <summary>
    /// Duration in seconds of the slide, not a speed.
    /// </summary>
    public float moveSpeed = 6f;
    /// <summary>
    /// Local positions for kept optional items, indexed after the needed items.
    /// </summary>
    public Vector3[] itemPositions;
    [ReadOnly]
    public List<GameObject> recipeItems;
    [ReadOnly]
    public ObjectSequence thisSequence;
    Transform thisTransform;
    public event UnityAction<GameObject> RecipeControllerClicked;
    public event UnityAction<GameObject> RecipeIsBeingDestroyed;
    public event UnityAction DoClickSound;

    void Start()
    {
        recipeItems = new List<GameObject>();
        thisTransform = transform;
        try
        {
            thisSequence = gameObject.GetComponent<ObjectSequence>();
        }
        catch
        {
            Debug.Log("Recipe spawned has NO ObjectSequence attached");
            Destroy(gameObject);
            return;
        }

        // Random.Range with ints excludes the upper bound, so any child can be chosen.
        thisSequence.setCurrentChildIndex(Random.Range(0, thisSequence.children.Length));
        SetupRecipe();
        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.RecipeClicked;
        thisTransform.DOMoveX(-13f, moveSpeed, false).SetEase(Ease.Linear).OnComplete(DestroyRecipe);
    }

    void SetupRecipe()
    {
        RecipeItems thisItems = thisSequence.CurrentChild.GetComponent<RecipeItems>();
        for (int i = 0; i < thisItems.neededItems.Length; ++i)
        {
            ObjectSequence thisItemSequence = null;
            try
            {
                thisItemSequence = thisItems.neededItems[i].GetComponent<ObjectSequence>();
            }
            catch { }
            if (thisItemSequence != null)
            {
                // Each item that has variants gets one picked at random, and MakeDesert later
                // expects that variant's child name.
                thisItemSequence.setCurrentChildIndex(Random.Range(0, thisItemSequence.children.Length));
            }
            recipeItems.Add(thisItems.neededItems[i]);
        }
        // Kept optional items take consecutive slots after the needed ones; with 2 needed and
        // optionals A, B, C where B is dropped, A goes to itemPositions[2] and C to
        // itemPositions[3].
        int counter = thisItems.neededItems.Length;
        foreach (var element in thisItems.optionalItems)
        {
            if (Random.value < 0.5f) //50 chance to be created
            {
                ObjectSequence thisItemSequence = null;
                try
                {
                    thisItemSequence = element.GetComponent<ObjectSequence>();
                }
                catch { }
                if (thisItemSequence != null)
                {
                    thisItemSequence.setCurrentChildIndex(Random.Range(0, thisItemSequence.children.Length));
                }
                recipeItems.Add(element);
                element.transform.localPosition = itemPositions[counter];
                counter++;
            }
            else
            {
                // A dropped optional item is destroyed, so it does not show on the card.
                Destroy(element);
            }
        }
    }

    void RecipeClicked(GameObject target, MouseEventType type)
    {
        switch (type)
        {
            case MouseEventType.CLICK:
                {
                    // Without a listener the click does nothing.
                    if (RecipeControllerClicked != null)
                    {
                        if (DoClickSound != null) DoClickSound();
                        // Unsubscribes so later clicks on this card are ignored.
                        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent -= this.RecipeClicked;
                        // Raised before the tweens below, because the listener kills this card's
                        // existing tweens; tweens started afterwards are not killed.
                        RecipeControllerClicked(gameObject);
                        target.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear);
                        target.transform.DOMove(new Vector3(7.64f, 0f, 0f), 0.5f, false).SetEase(Ease.Linear);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Only raises the event; the listener is what destroys the card.
    /// </summary>
    void DestroyRecipe()
    {
        if (RecipeIsBeingDestroyed != null) RecipeIsBeingDestroyed(gameObject);
    }
}
