/*
 * Runs a word-search rebus: the player picks a book image, whose part sprite name gives a target
 * word, then marks grid cells in that word's letter order. putQ prepares the grid and images and
 * starts the image pulse. BookImageClicked sets the target word, and GridCellClicked toggles
 * cells, checks each marked letter against the word and costs a life on a mismatch.
 * CheckIfWordFormed reads marked runs through GetAllGridWords and accepts the word only when no
 * other readable cell is marked outside its run. It then locks those cells and fades the image,
 * and after 5 words it plays an effect that ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Characters;
using EduUtils.Sound;

public class RebusLitere : MainGameScript
{
    /// <summary>
    /// Shortest run of marked cells that GetAllGridWords reports as a word.
    /// </summary>
    public int smallestWordLettersCount = 5;
    /// <summary>
    /// Alpha given to a solved image's sprites.
    /// </summary>
    public float usedAlphaValue = 0.58F;
    public float bookImagesScaleTime = 0.3F;
    public float bookImagesScaleValue = 0.8F;

    public LifeHUD lifeHud;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ParticleSystemCleaner goodEffectPrefab;
    public GridRep[] grids;
    public ObjectSequence[] bookImages;
    public ObjectSequence[] bookImageBackgrounds;
    public MultiDimensionalSpriteArray[] bookImageParts;
    public Color letterBackgroundColor;
    public Color letterColor;
    /// <summary>
    /// Master input gate for both image and cell clicks; it is cleared when the game ends.
    /// </summary>
    public bool canClick;


    int currentGridIndex;
    Randomizer rndGrid;
    Randomizer rndImage;
    int wordsFound;

    /// <summary>
    /// Keeps AnimateBookImages looping; it is only ever set true here, so the pulse ends through
    /// StopAllCoroutines.
    /// </summary>
    bool isWordFormed = false;
    bool canBookImageClick = true;
    /// <summary>
    /// BookImageClicked checks this list; GridCellClicked replaces it on each click and adds
    /// wrongly marked cells.
    /// </summary>
    List<ObjectSequence> alreadyClicked;

    bool canLettersClick;
    string currentSelectedWord = "";
    /// <summary>
    /// Count of correct letters marked in word order, and so the index of the next expected letter.
    /// </summary>
    int currentLetterIndex = 0;
    int currentImageIndex;
    /// <summary>
    /// Cells counted as correct letters; unmarking one of them steps currentLetterIndex back.
    /// </summary>
    List<ObjectSequence> goodLetters;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        foreach (ObjectSequence image in bookImages)
        {
            // Each book image reports mouse events to BookImageClicked; CheckIfWordFormed unhooks
            // a solved image.
            image.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += BookImageClicked;
        }

        rndGrid = new Randomizer(grids);
        rndImage = new Randomizer(0, 4);

        putQ();
    }


    void BookImageClicked(ObjectSequence target, MouseEventType type)
    {
        // canBookImageClick stays false after a pick until the word is solved, so the player can't
        // switch images mid-word.
        if (type == MouseEventType.DOWN && canClick && canBookImageClick && !alreadyClicked.Contains(target))
        {
            // Stops the pulse and restores unsolved images' scale before the chosen image is
            // shrunk to mark the selection.
            ResetBookImages();
            canBookImageClick = false;
            currentImageIndex = System.Array.IndexOf(bookImages, target);
            bookImages[currentImageIndex].transform.parent.localScale = new Vector3(bookImagesScaleValue, bookImagesScaleValue, bookImagesScaleValue);
            int childIndex = (int)target.CurrentChildIndex;
            // The target word is the text before the first '_' in the part sprite's name,
            // upper-cased; a sprite named House_2 gives HOUSE.
            currentSelectedWord = (bookImageParts[currentImageIndex][childIndex].CurrentChild).name.Split('_')[0].ToUpper();
            canLettersClick = true;
            Debug.Log("currentSelectedWord: " + currentSelectedWord);
        }
    }


    void GoodEffectDone(ParticleSystemEvent target)
    {
		Debug.Log("END GAME GOOD");
        die(1);
    }

    /// <summary>
    /// Reads marked words from the active grid, first row by row and then column by column. In each
    /// line it takes the first marked, readable cell that still leaves room for
    /// smallestWordLettersCount cells and follows consecutive marked, readable cells from there.
    /// Only that first run per line is examined: with a minimum of 5, marks at 0-1 and 3-7 in a row
    /// yield nothing, because the run from 0 stops at 2 after two cells. Runs at least the minimum
    /// long are keyed by their text, and Add throws if a second run spells the same text.
    /// </summary>
    Dictionary<string, List<GridPoint>> GetAllGridWords()
    {
        Dictionary<string, List<GridPoint>> allWords = new Dictionary<string, List<GridPoint>>();
        for (int i = 0; i < grids[currentGridIndex].Length; i++)
        {
            int start = -1;
            // The upper bound leaves at least smallestWordLettersCount cells after the start.
            for (int j = 0; j <= grids[currentGridIndex][i].elements.Length - smallestWordLettersCount; j++)
            {
                GameObject element = grids[currentGridIndex][i][j];
                if (element.GetComponent<ObjectSequence>().CurrentChildIndex == 1 && element.GetComponent<RebusLetterController>().canBeRead)
                {
                    start = j;
                    break;
                }
            }
            if (start >= 0)
            {
                List<GridPoint> points = new List<GridPoint>();
                string word = "";
                for (int j = start; j < grids[currentGridIndex][i].elements.Length; j++)
                {
                    GameObject element = grids[currentGridIndex][i][j];
                    ObjectSequence seq = element.GetComponent<ObjectSequence>();
                    if (!element.GetComponent<RebusLetterController>().canBeRead || seq.CurrentChildIndex == 0)
                    {
                        break;
                    }
                    points.Add(new GridPoint(i, j));
                    // The letter is the name of the current child of the letter sequence under the
                    // cell's current state; SS becomes S and AA or AAA become A, the same mapping
                    // GridCellClicked uses.
                    string letter = seq.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.name;
                    if (letter == "SS")
                    {
                        letter = "S";
                    }
                    if (letter == "AA" || letter == "AAA")
                    {
                        letter = "A";
                    }
                    word += letter;
                }
                if (points.Count >= smallestWordLettersCount)
                {
                    allWords.Add(word, points);
                }
            }
        }
        // The column count is taken from row 0, so the grid is treated as rectangular.
        for (int j = 0; j < grids[currentGridIndex][0].elements.Length; j++)
        {
            int start = -1;
            for (int i = 0; i <= grids[currentGridIndex].Length - smallestWordLettersCount; i++)
            {
                GameObject element = grids[currentGridIndex][i][j];
                if (element.GetComponent<ObjectSequence>().CurrentChildIndex == 1 && element.GetComponent<RebusLetterController>().canBeRead)
                {
                    start = i;
                    break;
                }
            }
            if (start >= 0)
            {
                List<GridPoint> points = new List<GridPoint>();
                string word = "";
                for (int i = start; i < grids[currentGridIndex].Length; i++)
                {
                    GameObject element = grids[currentGridIndex][i][j];
                    ObjectSequence seq = element.GetComponent<ObjectSequence>();
                    if (!element.GetComponent<RebusLetterController>().canBeRead || seq.CurrentChildIndex == 0)
                    {
                        break;
                    }
                    points.Add(new GridPoint(i, j));
                    string letter = seq.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.name;
                    if (letter == "SS")
                    {
                        letter = "S";
                    }
                    if (letter == "AA" || letter == "AAA")
                    {
                        letter = "A";
                    }
                    word += letter;
                }
                if (points.Count >= smallestWordLettersCount)
                {
                    allWords.Add(word, points);
                }
            }
        }
        return allWords;
    }


    void putQ()
    {
        alreadyClicked = new List<ObjectSequence>();
        goodLetters = new List<ObjectSequence>();
        currentGridIndex = rndGrid.getRandom();
        currentGridIndex = 0;
        grids[currentGridIndex].gameObject.SetActive(true);
        for (int i = 0; i < grids[currentGridIndex].Length; i++)
        {
            for (int j = 0; j < grids[currentGridIndex][i].elements.Length; j++)
            {
                // Every cell of the active grid routes clicks to GridCellClicked.
                grids[currentGridIndex][i][j].GetOrAddComponent<SequenceMouseEvent>().MouseEvent += GridCellClicked;
                ObjectSequence sequence = grids[currentGridIndex][i][j].transform.GetChild(0).GetChild(0).gameObject.GetComponent<ObjectSequence>();
                // The cell's child 0 (unmarked) and child 1 (marked) each hold a letter sequence;
                // copying the index makes both states show the same letter.
                grids[currentGridIndex][i][j].transform.GetChild(1).GetChild(0).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex((int)sequence.CurrentChildIndex);
            }
        }
        // One random background index is shared by every image; the integer Range excludes Length,
        // so it can pick any child of the first background.
        int imageBackgroundChildIndex = Random.Range(0, bookImageBackgrounds[0].children.Length);
        foreach (ObjectSequence background in bookImageBackgrounds)
        {
            background.setCurrentChildIndex(imageBackgroundChildIndex);
        }
        for (int i = 0; i < bookImages.Length; i++)
        {
            int randomFigureIndex = rndImage.getRandom();
            bookImages[i].setCurrentChildIndex(randomFigureIndex);
            // The part sequence for the chosen figure is switched to child 1, and BookImageClicked
            // later reads the word from whichever child it shows.
            bookImageParts[i][randomFigureIndex].setCurrentChildIndex(1);
        }
        isWordFormed = true;
        StartCoroutine(AnimateBookImages());
        canClick = true;
    }


    void GridCellClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick && canLettersClick)
        {
            sManager.Play(clickFXClip);
            alreadyClicked = new List<ObjectSequence>();
            SpriteRenderer currentChild = target.CurrentChild.GetComponent<SpriteRenderer>();
            // A cell whose background isn't white, such as one recoloured by a solved word, is
            // turned white on this click and not toggled; a second click toggles it.
            if (currentChild.color != Color.white)
            {
                currentChild.color = Color.white;
                target.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
                return;
            }
            // Flips the state: index 0 becomes 1 (mark), and any other index becomes 0 (unmark).
            uint currentChildIndex = 0;
            if (target.CurrentChildIndex == 0)
            {
                currentChildIndex = 1;
            }
            target.setCurrentChildIndex((int)currentChildIndex);
            // Unmarking steps the letter index back only if the cell was counted correct, then
            // rechecks, because removing a stray mark can complete a word.
            if (currentChildIndex == 0)
            {
                if (goodLetters.Contains(target))
                {
                    goodLetters.Remove(target);
                    currentLetterIndex--;
                }
                CheckIfWordFormed();
                return;
            }
            string targetLetter = target.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.name;
            if (targetLetter == "SS")
            {
                targetLetter = "S";
            }
            if (targetLetter == "AA" || targetLetter == "AAA")
            {
                targetLetter = "A";
            }
            // Only the first character is compared, so letters are checked by click order, not
            // grid position: for HOUSE with two letters already correct, the next mark must be U.
            // CheckIfWordFormed checks positions later.
            char letter = targetLetter[0];
            if (currentLetterIndex < currentSelectedWord.Length && currentSelectedWord[currentLetterIndex] == letter)
            {
                goodLetters.Add(target);
                currentLetterIndex++;
                // CheckIfWordFormed also runs after each unmark. If the marked run does not spell
                // the word, nothing happens and currentLetterIndex stays at the word length, so a
                // further mark counts as a wrong letter.
                if (currentLetterIndex >= currentSelectedWord.Length)
                {
                    CheckIfWordFormed();
                    return;
                }
            }
            else
            {
                // A wrong letter stays marked and costs a life.
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);
                alreadyClicked.Add(target);
                if (lifeHud.decreaseLifes() == 0)
                {
                    canClick = false;
					Debug.Log("END GAME BAD");
                    die(0);
                    return;
                }
            }
        }
    }


    /// <summary>
    /// Accepts the selected word only when one run read by GetAllGridWords spells it and no other
    /// marked, readable cell lies outside that run; cells with dontChangeReadProperty are ignored
    /// in that check. On success it unhooks and fades the chosen image and locks and recolours the
    /// run's cells. It then either finishes after 5 words or reopens image picking and restarts the
    /// pulse.
    /// </summary>
    void CheckIfWordFormed()
    {
        foreach (KeyValuePair<string, List<GridPoint>> item in GetAllGridWords())
        {
            if (item.Key == currentSelectedWord)
            {
                bool allGood = true;
                // The inner break leaves the row, and the outer loop's allGood condition then ends
                // the scan.
                for (int i = 0; i < grids[currentGridIndex].Length && allGood; i++)
                {
                    for (int j = 0; j < grids[currentGridIndex][i].elements.Length; j++)
                    {
                        if (!item.Value.Contains(new GridPoint(i, j)))
                        {
                            GameObject gridElement = grids[currentGridIndex][i][j];
                            RebusLetterController controller = gridElement.GetComponent<RebusLetterController>();
                            if (gridElement.GetComponent<ObjectSequence>().CurrentChildIndex == 1 && controller.canBeRead && !controller.dontChangeReadProperty)
                            {
                                allGood = false;
                                break;
                            }
                        }
                    }
                }
                if (allGood)
                {
                    canLettersClick = false;
                    ResetBookImages();
                    Debug.Log("WORD FORMED");
                    sManager.Play(goodFXClip);
                    wordsFound++;
                    bookImages[currentImageIndex].gameObject.GetComponent<SequenceMouseEvent>().MouseEvent -= BookImageClicked;
                    SpriteRenderer image1SprRend = bookImages[currentImageIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
                    image1SprRend.color = new Color(image1SprRend.color.r, image1SprRend.color.g, image1SprRend.color.b, usedAlphaValue);
                    SpriteRenderer image2SprRend = bookImages[currentImageIndex].transform.parent.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
                    image2SprRend.color = new Color(image2SprRend.color.r, image2SprRend.color.g, image2SprRend.color.b, usedAlphaValue);
                    // Locked cells stop being read as words, except dontChangeReadProperty cells,
                    // which stay readable for later runs.
                    for (int i = 0; i < item.Key.Length; i++)
                    {
                        GameObject gridElement = grids[currentGridIndex][item.Value[i].x][item.Value[i].y];
                        RebusLetterController controller = gridElement.GetComponent<RebusLetterController>();
                        if (!controller.dontChangeReadProperty)
                        {
                            controller.canBeRead = false;
                        }
                        ObjectSequence seq = gridElement.GetComponent<ObjectSequence>();
                        seq.CurrentChild.GetComponent<SpriteRenderer>().color = letterBackgroundColor;
                        seq.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = letterColor;
                    }
                    if (wordsFound >= 5)
                    {
                        canClick = false;
                        // The effect spawned at the origin calls GoodEffectDone when its particles
                        // finish, which calls die(1).
                        Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                        return;
                    }
                    canBookImageClick = true;
                    isWordFormed = true;
                    currentLetterIndex = 0;
                    goodLetters = new List<ObjectSequence>();
                    StartCoroutine(AnimateBookImages());
                    return;
                }
            }
        }
    }


    /// <summary>
    /// Stops every coroutine here, which is the image pulse, and kills each image's scale tween.
    /// Scale goes back to 1 only for images whose background alpha is exactly 1; the others keep
    /// their current scale.
    /// </summary>
    void ResetBookImages()
    {
        StopAllCoroutines();
        for (int i = 0; i < bookImages.Length; i++)
        {
            bookImages[i].transform.parent.DOKill();
            if (bookImageBackgrounds[i].CurrentChild.GetComponent<SpriteRenderer>().color.a == 1.0F)
            {
                bookImages[i].transform.parent.localScale = Vector3.one;
            }
        }
    }



    /// <summary>
    /// Pulses image scale between bookImagesScaleValue and 1 (0.8, 1, 0.8 every 0.3 seconds with
    /// the defaults), skipping images whose background alpha isn't exactly 1. It sets
    /// canBookImageClick first, so each restart reopens picking.
    /// </summary>
    IEnumerator AnimateBookImages()
    {
        canBookImageClick = true;
        float scaleValue = bookImagesScaleValue;
        while (isWordFormed)
        {
            for (int i = 0; i < bookImages.Length; i++)
            {
                if (bookImageBackgrounds[i].CurrentChild.GetComponent<SpriteRenderer>().color.a == 1.0F)
                {
                    bookImages[i].transform.parent.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), bookImagesScaleTime).SetEase(Ease.Linear);
                }
            }
            scaleValue = scaleValue == bookImagesScaleValue ? 1.0F : bookImagesScaleValue;
            yield return new WaitForSeconds(bookImagesScaleTime);
        }
    }
}
