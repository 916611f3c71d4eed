/*
 * Runs a grid chain game in which each cell holds an ObjectSequence whose current child index (0,
 * 1 or 2 at random) is its tier. CellLetterController forwards mouse press, enter and release to
 * MousePressed, CellEntered and MouseReleased, which collect same-index cells in chain while
 * canFormChains is true. On release, a chain of three or more is copied and handed to
 * CheckFormedChain, which tweens every cell but the last onto the last one. UpgradeLetter then
 * destroys those cells, raises the last cell's index, and may fly it to dLetterFlyPosition to add
 * progress. Finally it refills emptied grid slots from above or with new prefab cells. canClick
 * gates all input; die(0) ends the game at zero lives and die(1) ends it once asked reaches toAsk.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuilLetterD : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public GameObject cellPrefab;
    public GridRep grid;
    public Transform barTransform;
    public Transform dLetterFlyPosition;
    public Color selectColor;
    /// <summary>
    /// Per-row stagger for newly spawned cells: a new cell in row j waits (rows - 1 - j) *
    /// newCellWaitTime before falling.
    /// </summary>
    public float newCellWaitTime = 0.5f;
    public float newCellYCoord = 5f;
    /// <summary>
    /// Progress target: asked grows by each completed chain's length, and the game ends with die(1)
    /// once asked &gt;= toAsk.
    /// </summary>
    public int toAsk = 100;
    /// <summary>
    /// Second argument to the TimeCalculator whose calcTime gives every tween duration in this
    /// script.
    /// </summary>
    public float timeCalcSpeed = 0.05f;
    /// <summary>
    /// False until putQ and again after either ending; CellLetterController ignores all mouse input
    /// while it is false.
    /// </summary>
    public bool canClick;
    public int asked;
    [HideInInspector]
    public bool canFormChains = false;
    [HideInInspector]
    public List<ObjectSequence> chain;
    TimeCalculator timeCalc;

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

        timeCalc = new TimeCalculator(1f, timeCalcSpeed);

        // Gives every pre-placed cell a random tier; each grid slot is expected to hold its cell
        // as child 0.
        for (int i = 0; i < grid.Length; ++i)
        {
            for (int j = 0; j < grid[i].elements.Length; ++j)
            {
                grid[i][j].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(GenerateNewCellIndex());
            }
        }
        putQ();
    }

    /// <summary>
    /// Weighted pick on Random.value in [0,1): below 0.45 gives 0 (45%), 0.45 to 0.85 gives 1
    /// (40%), the rest gives 2 (15%); e.g. 0.9 yields 2.
    /// </summary>
    int GenerateNewCellIndex()
    {
        int newIndex;
        var randomValue = Random.value;
        if (randomValue < 0.45f)
        {
            newIndex = 0;
        }
        else if (randomValue >= 0.45f && randomValue < 0.85f)
        {
            newIndex = 1;
        }
        else
        {
            newIndex = 2;
        }
        return newIndex;
    }

    public void MousePressed(ObjectSequence cellSequence)
    {
        // A press while a chain is in progress is ignored until MouseReleased or BreakChain resets
        // the flag.
        if (!canFormChains)
        {
            sManager.Play(clickFXClip);
            canFormChains = true;
            chain = new List<ObjectSequence>();
            chain.Add(cellSequence);
            cellSequence.CurrentChild.GetComponent<SpriteRenderer>().color = selectColor;
        }
    }

    public void MouseReleased()
    {
        canFormChains = false;

        // The list is copied because chain is cleared below in this same call, while UpgradeLetter
        // keeps using the list it was given across frames.
        if (chain.Count >= 3)
        {
            sManager.Play(goodFXClip);
            List<ObjectSequence> tempChain = new List<ObjectSequence>();
            foreach (var element in chain)
            {
                tempChain.Add(element);
            }
            CheckFormedChain(tempChain);
            Debug.Log("chain with at least 3 elements found: " + chain.Count);
        }
        else
        {
            Debug.Log("chain not long enough: " + chain.Count);
        }
        // Highlights are removed whether or not the chain scored.
        foreach (var element in chain)
        {
            element.CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
        }
        chain.Clear();
    }

    public void CellEntered(ObjectSequence cellSequence)
    {
        // A null cell breaks the chain without costing a life.
        if (cellSequence == null)
        {
            BreakChain();
            return;
        }
        // Every cell in the chain has the same index, so comparing with the last one is the same
        // as comparing with the first. A mismatch costs a life and breaks the chain, or ends the
        // game at zero lives; a match appends the cell and highlights it.
        if (cellSequence.CurrentChildIndex != chain[chain.Count - 1].CurrentChildIndex)
        {
            sManager.Play(badFXClip);
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                sManager.Play(badFXClip);
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }
            BreakChain();
        }
        else
        {
            chain.Add(cellSequence);
            cellSequence.CurrentChild.GetComponent<SpriteRenderer>().color = selectColor;
        }
    }
    /// <summary>
    /// Resets the drag state and highlights like MouseReleased, but never scores the chain.
    /// </summary>
    void BreakChain()
    {
        canFormChains = false;
        foreach (var element in chain)
        {
            element.CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
        }
        chain.Clear();
    }

    public void CheckFormedChain(List<ObjectSequence> tempChain)
    {
        float tempCalc;
        float maxTime = 0f;
        // Every cell but the last is reparented under the last cell's slot and tweened to local
        // zero, so all of them converge on the last cell. maxTime keeps the longest duration so
        // UpgradeLetter waits until every cell has arrived.
        for (int i = 0; i < tempChain.Count - 1; ++i)
        {
            GetSquare(tempChain[i].transform).SetActive(false);
            tempChain[i].transform.parent = tempChain[tempChain.Count - 1].transform.parent;
            tempCalc = timeCalc.calcTime(tempChain[i].transform.localPosition, Vector3.zero);
            if (tempCalc > maxTime)
            {
                maxTime = tempCalc;
            }
            tempChain[i].transform.DOLocalMove(Vector3.zero, tempCalc, false).SetEase(Ease.Linear);
        }
        StartCoroutine(UpgradeLetter(tempChain, maxTime));
    }

    /// <summary>
    /// Returns the first direct child whose name contains "SQUARE", or null if there is none.
    /// </summary>
    GameObject GetSquare(Transform pumpkinTransform)
    {
        GameObject square = null;
        foreach (Transform element in pumpkinTransform)
        {
            if (element.name.Contains("SQUARE"))
            {
                square = element.gameObject;
                break;
            }
        }
        return square;
    }

    IEnumerator UpgradeLetter(List<ObjectSequence> tempChain, float waitTime)
    {
        // Waits for the merge tweens started in CheckFormedChain.
        yield return new WaitForSeconds(waitTime);

        for (int i = 0; i < tempChain.Count - 1; ++i)
        {
            // Detaching matters because Destroy takes effect at the end of the frame. Without it,
            // the last cell's slot would still count these children when the refill loop below
            // checks childCount, which can happen in this same frame.
            tempChain[i].transform.parent = null;
            Destroy(tempChain[i].gameObject);
        }

        float tempCalc;
        int index = (int)tempChain[tempChain.Count - 1].CurrentChildIndex;
        // Merging raises the surviving cell one tier; for example, three tier-0 cells leave a
        // single tier-1 cell.
        index++;
        tempChain[tempChain.Count - 1].setCurrentChildIndex(index);
        // Reaching children.Length - 1 completes the letter; with four children that is index 3.
        // The cell then leaves the grid, is drawn on foreground3, and flies at double the computed
        // duration. Its slot is now empty and gets refilled below.
        if (index >= tempChain[tempChain.Count - 1].children.Length - 1)
        {
            GetSquare(tempChain[tempChain.Count - 1].transform).SetActive(false);
            tempChain[tempChain.Count - 1].transform.parent = null;
            tempChain[tempChain.Count - 1].gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "foreground3";
            tempCalc = timeCalc.calcTime(tempChain[tempChain.Count - 1].transform.position, dLetterFlyPosition.position);
            tempCalc = tempCalc * 2;
            tempChain[tempChain.Count - 1].transform.DOMove(dLetterFlyPosition.position, tempCalc, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                // On arrival, progress grows by the chain length, and the bar's y scale becomes
                // asked/toAsk clamped to 1 (asked 50 of 100 gives 0.5). Reaching toAsk ends the
                // game, and StopAllCoroutines stops the pending refill.
                asked += tempChain.Count;
                float percent = (float)asked / (float)toAsk;
                if (percent > 1f)
                {
                    percent = 1f;
                }
                barTransform.localScale = new Vector3(1, percent, 1);
                Destroy(tempChain[tempChain.Count - 1].gameObject);
                if (asked >= toAsk)
                {
                    canClick = false;
                    Debug.Log("END GAME GOOD");
                    die(1);
                    StopAllCoroutines();
                }
                return;
            });
            // Waits for the flight to finish before refilling.
            yield return new WaitForSeconds(tempCalc);
        }
        //fill the empty holes
        float tempMaxTime;
        float additionalTime;
        tempMaxTime = 0f;
        additionalTime = 0f;
        // Each column is scanned from the highest row index down; lower row indices count as
        // above. An empty slot takes the nearest filled cell above it, which leaves that slot
        // empty for a later pass of the loop. Example with five rows and rows 3 and 4 empty: row 4
        // pulls from row 2, row 3 from row 1, row 2 from row 0, and rows 1 and 0 get new cells.
        for (int i = 0; i < grid.cols; ++i)
        {
            for (int j = grid.rows - 1; j >= 0; --j)
            {
                if (grid[j][i].transform.childCount == 0)
                {
                    int upperCellIndex = GetUpperCellIndex(j, i);
                    if (upperCellIndex >= 0)
                    {
                        var tempTransform = grid[upperCellIndex][i].transform.GetChild(0);
                        tempTransform.parent = grid[j][i].transform;
                        // Refreshes the slot controller's cached ObjectSequence, because it now
                        // holds a different child.
                        grid[j][i].GetComponent<CellLetterController>().SetSequence();
                        tempCalc = timeCalc.calcTime(tempTransform.localPosition, Vector3.zero);
                        tempCalc = tempCalc * 2;
                        if (tempCalc > tempMaxTime)
                        {
                            tempMaxTime = tempCalc;
                        }
                        // Only Y is tweened, since the pulled cell shares the slot's column
                        // position.
                        tempTransform.DOLocalMoveY(0, tempCalc, false).SetEase(Ease.Linear);
                    }
                    else
                    {
                        // A new cell spawns at the slot's x and newCellYCoord. With five rows and
                        // a 0.5 wait, row 4 starts falling at once and row 1 after 1.5 s;
                        // tempMaxTime includes that delay.
                        var cell = Instantiate(cellPrefab, new Vector3(grid[j][i].transform.position.x, newCellYCoord, 0), Quaternion.identity);
                        cell.GetComponent<ObjectSequence>().setCurrentChildIndex(GenerateNewCellIndex());
                        cell.transform.parent = grid[j][i].transform;
                        grid[j][i].GetComponent<CellLetterController>().SetSequence();
                        tempCalc = timeCalc.calcTime(cell.transform.localPosition, Vector3.zero);
                        tempCalc = tempCalc * 2;
                        additionalTime = ((grid.rows - 1) - j) * newCellWaitTime;
                        if ((tempCalc + additionalTime) > tempMaxTime)
                        {
                            tempMaxTime = tempCalc + additionalTime;
                        }
                        cell.transform.DOLocalMoveY(0, tempCalc, false).SetEase(Ease.Linear).SetDelay(additionalTime);
                    }
                }
            }
        }
        yield return new WaitForSeconds(tempMaxTime);
    }

    /// <summary>
    /// i is a row and j a column; returns the nearest lower row index in that column whose slot has
    /// a child, or -1 when i is 0 or no such slot exists.
    /// </summary>
    int GetUpperCellIndex(int i, int j)
    {
        int result = -1;
        if (i > 0)
        {
            for (int k = i - 1; k >= 0; --k)
            {
                if (grid[k][j].transform.childCount > 0)
                {
                    result = k;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Enables input; Start calls it once.
    /// </summary>
    void putQ()
    {
        canClick = true;
    }
}
