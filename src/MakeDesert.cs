/*
 * Runs a dessert-building game. putQ spawns recipe cards every recipeSpawnTime; clicking one stops
 * spawning, keeps it as selectedRecipe and shows the form choice. FormClicked checks the form
 * against recipeItems[0], shows the matching dessert and slides both shelves in. ShelfItemClicked
 * then expects the remaining recipe items in order, one correct click at a time. When all are
 * placed, a particle effect plays and GoodEffectDone resets everything for the next round, or
 * calls die(1) once asked reaches toAsk; wrong clicks cost lives.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class MakeDesert : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public float recipeSpawnTime = 2f;
    /// <summary>
    /// Used as the tween duration in seconds for both shelves.
    /// </summary>
    public float shelfMoveSpeed = 0.5f;
    public float leftShelfLocalY = -5.13f;
    public float rightShelfY = -1.09f;
    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject form;
    public GameObject[] formsToClick;
    public GameObject recipePrefab;
    public ObjectSequence desert;
    public Transform rightShelfTransform;
    public GameObject[] rightShelfItems;
    public Vector3 recipeSpawnPosition;
    /// <summary>
    /// asked is incremented in putQ, so it counts rounds started, the first included; with 5, the
    /// game ends after the fifth dessert.
    /// </summary>
    public int toAsk = 5;
    public bool canClick;
    //private
    private int recipeItemIndex = 1;
    private int asked;
    private List<GameObject> recipes;
    private RecipeController selectedRecipe;
    private DesertController currentDesert;
    /// <summary>
    /// How many children of the current star or candy item have been shown so far.
    /// </summary>
    private int numberOfStarsOrCandies;
    private Vector3 currentDesertLeftShelfInitialPosition;
    private Vector3 rightShelfInitialPosition;
    /// <summary>
    /// Wrong targets for the current step, so a repeated wrong click costs no extra life; it is
    /// reset after every correct click.
    /// </summary>
    private List<GameObject> alreadyClicked;

    //sound
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        foreach (var element in formsToClick)
        {
            element.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.FormClicked;
        }

        // Right shelf items are subscribed once; left shelf items belong to each dessert and are
        // subscribed in FormClicked and unsubscribed in GoodEffectDone.
        foreach (var element in rightShelfItems)
        {
            element.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.ShelfItemClicked;
        }

        putQ();
    }

    void ShelfItemClicked(GameObject target, MouseEventType type)
    {
        switch (type)
        {
            case MouseEventType.CLICK:
                {
                    if (canClick)
                    {
                        if (!alreadyClicked.Contains(target))
                        {
                            string recipeItemName = "";
                            ObjectSequence thisRecipeItemSequence = null;
                            try
                            {
                                thisRecipeItemSequence = selectedRecipe.recipeItems[recipeItemIndex].GetComponent<ObjectSequence>();
                            }
                            catch { }
                            // Plain items, stars and candies are matched by the recipe item's own
                            // name. An item with an ObjectSequence is matched by its current
                            // child's name, so the variant picked in SetupRecipe must be chosen.
                            if (thisRecipeItemSequence == null || selectedRecipe.recipeItems[recipeItemIndex].name == "star" || selectedRecipe.recipeItems[recipeItemIndex].name == "candy")
                            {
                                recipeItemName = selectedRecipe.recipeItems[recipeItemIndex].name;
                            }
                            else
                            {
                                recipeItemName = thisRecipeItemSequence.CurrentChild.name;
                            } 
                            if (target.name == recipeItemName)
                            {
                                canClick = false;
                                Debug.Log("GOOD CLICK");
                                sManager.Play(goodFXClip);
                                alreadyClicked = new List<GameObject>();

                                // The dessert object is looked up by the recipe item's own name,
                                // not by the variant's name.
                                GameObject desertItem = currentDesert.GetItemByName(selectedRecipe.recipeItems[recipeItemIndex].name);

                                if (desertItem != null)
                                {
                                    desertItem.SetActive(true);
                                    ObjectSequence thisDesertItemSequence = null;
                                    try
                                    {
                                        thisDesertItemSequence = desertItem.GetComponent<ObjectSequence>();
                                    }
                                    catch { }
                                    if (thisDesertItemSequence != null)
                                    {
                                        if (thisRecipeItemSequence != null)
                                        {
                                            // Shows the same variant on the dessert as on the
                                            // recipe, then moves to the next item.
                                            thisDesertItemSequence.setCurrentChildIndex((int)thisRecipeItemSequence.CurrentChildIndex);
                                            recipeItemIndex++;
                                        }
                                    }
                                    else if (recipeItemName == "star" || recipeItemName == "candy")
                                    {
                                        // Stars and candies need several clicks: the count is the
                                        // recipe item's current index + 2, so index 1 needs three
                                        // clicks showing children 0, 1 and 2 before the index
                                        // advances.
                                        currentDesert.SetActiveStarOrPlanet(desertItem.transform, numberOfStarsOrCandies);
                                        numberOfStarsOrCandies++;
                                        if (numberOfStarsOrCandies >= (int)(thisRecipeItemSequence.CurrentChildIndex + 2))
                                        {
                                            numberOfStarsOrCandies = 0;
                                            recipeItemIndex++;
                                        }
                                    }
                                    else
                                    {
                                        recipeItemIndex++;
                                    }
                                }

                                // All items placed: the effect spawns 2 units above a fixed
                                // grandchild of the dessert, and canClick stays false.
                                // GoodEffectDone runs when the effect reports it is done.
                                if (recipeItemIndex >= selectedRecipe.recipeItems.Count)
                                {
                                    Debug.Log("DESERT READY");
                                    var recipeCoords = currentDesert.transform.GetChild(1).GetChild(0).position;
                                    var specialEffectCoord = new Vector3(recipeCoords.x, recipeCoords.y + 2f, 0f);
                                    Instantiate(goodEffectPrefab, specialEffectCoord, Quaternion.identity).ParticleSystemDone += this.GoodEffectDone;
                                }
                                else
                                {
                                    canClick = true;
                                }
                            }
                            else
                            {
                                Debug.Log("BAD CLICK");
                                sManager.Play(badFXClip);
                                alreadyClicked.Add(target);
                                // A wrong click costs a life; reaching zero ends the game.
                                if (lifeHUD.decreaseLifes() == 0)
                                {
                                    canClick = false;
                                    Debug.Log("END GAME BAD");
                                    die(0);
                                }
                            }
                        }
                    }
                    break;
                }
        }
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        // Checked before any reset, so the finished dessert stays on screen when the game ends.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }

        // Unsubscribing keeps this dessert's shelf items from calling ShelfItemClicked when
        // another dessert is in use.
        foreach (var element in currentDesert.leftShelfItems)
        {
            element.GetComponent<MouseEventSystem>().MouseEvent -= this.ShelfItemClicked;
        }
        // Hides every item, and every star or candy child, so the dessert starts empty the next
        // time it is shown.
        foreach (var element in currentDesert.items)
        {
            if (element.name == "star" || element.name == "candy")
            {
                foreach (Transform child in element.transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
            if (element.activeSelf)
            {
                element.SetActive(false);
            }
        }
        // Restores the shelf positions saved in FormClicked before the tweens ran.
        currentDesert.leftShelfTransform.localPosition = currentDesertLeftShelfInitialPosition;
        rightShelfTransform.position = rightShelfInitialPosition;
        Destroy(selectedRecipe.gameObject);
        currentDesert = null;
        selectedRecipe = null;
        desert.gameObject.SetActive(false);
        numberOfStarsOrCandies = 0;
        recipeItemIndex = 1;
        // Clears any form highlight that was left on.
        foreach (var element in formsToClick)
        {
            var thisController = element.GetComponent<FormController>();
            if (thisController.highlight.activeSelf)
            {
                thisController.highlight.SetActive(false);
            }
        }
        putQ();
    }


    void FormClicked(GameObject target, MouseEventType type)
    {
        switch (type)
        {
            case MouseEventType.CLICK:
                {
                    if (canClick)
                    {
                        if (!alreadyClicked.Contains(target))
                        {
                            if (target.name == selectedRecipe.recipeItems[0].name)
                            {
                                canClick = false;
                                Debug.Log("GOOD CLICK");
                                sManager.Play(goodFXClip);
                                alreadyClicked = new List<GameObject>();
                                form.SetActive(false);
                                // The dessert shown matches the recipe card's variant index.
                                desert.setCurrentChildIndex((int)selectedRecipe.thisSequence.CurrentChildIndex);
                                desert.gameObject.SetActive(true);
                                currentDesert = desert.CurrentChild.GetComponent<DesertController>();
                                foreach (var element in currentDesert.leftShelfItems)
                                {
                                    element.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.ShelfItemClicked;
                                }
                                currentDesertLeftShelfInitialPosition = currentDesert.leftShelfTransform.localPosition;
                                rightShelfInitialPosition = rightShelfTransform.position;
                                currentDesert.leftShelfTransform.DOLocalMoveY(leftShelfLocalY, shelfMoveSpeed, false).SetEase(Ease.Linear);
                                // Input comes back only when the right shelf finishes moving; both
                                // shelves use the same duration.
                                rightShelfTransform.DOMoveY(rightShelfY, shelfMoveSpeed, false).SetEase(Ease.Linear).OnComplete(() =>
                                {
                                    canClick = true;
                                    return;
                                });
                            }
                            else
                            {
                                Debug.Log("BAD CLICK");
                                sManager.Play(badFXClip);
                                alreadyClicked.Add(target);
                                if (lifeHUD.decreaseLifes() == 0)
                                {
                                    canClick = false;
                                    Debug.Log("END GAME BAD");
                                    die(0);
                                }
                            }
                        }
                    }
                    break;
                }
        }
    }

    void putQ()
    {
        // Counts rounds, and GoodEffectDone compares the count to toAsk.
        asked++;
        recipes = new List<GameObject>();
        alreadyClicked = new List<GameObject>();
        // The first recipe spawns at once (0 delay), then one every recipeSpawnTime seconds until
        // RecipeControllerClicked cancels the spawning.
        InvokeRepeating("SpawnRecipe", 0f, recipeSpawnTime);
    }

    /// <summary>
    /// Subscribes to the card's events right after Instantiate, which is before the card's Start
    /// runs. The card is tracked so every other card can be removed once one is chosen.
    /// </summary>
    void SpawnRecipe()
    {
        var thisRecipe = Instantiate(recipePrefab, recipeSpawnPosition, Quaternion.identity);
        var thisRecipeController = thisRecipe.GetComponent<RecipeController>();
        thisRecipeController.RecipeControllerClicked += this.RecipeControllerClicked;
        thisRecipeController.RecipeIsBeingDestroyed += this.RecipeIsBeingDestroyed;
        thisRecipeController.DoClickSound += this.DoClickSound;
        recipes.Add(thisRecipe);
    }

    void DoClickSound()
    {
        sManager.Play(clickFXClip);
    }

    /// <summary>
    /// Raised when a card finishes moving off-screen unclicked.
    /// </summary>
    void RecipeIsBeingDestroyed(GameObject destroyedRecipe)
    {
        if (recipes.Contains(destroyedRecipe))
        {
            recipes.Remove(destroyedRecipe);
        }
        Destroy(destroyedRecipe);
    }


    void RecipeControllerClicked(GameObject clickedRecipe)
    {
        CancelInvoke();
        foreach (var element in recipes)
        {
            // Kills every card's slide, the chosen one included, so its DestroyRecipe callback
            // never fires. RecipeClicked starts its own tweens only after this handler returns, so
            // those tweens survive.
            element.transform.DOKill();
            if (element != clickedRecipe)
            {
                Destroy(element);
            }
        }
        // Spawning is cancelled, so no new cards are added to the list after this point.
        recipes = null;
        selectedRecipe = clickedRecipe.GetComponent<RecipeController>();
        form.SetActive(true);
        canClick = true;
    }
}
