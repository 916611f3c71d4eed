/*
 * Runs a gem-matching shooter on a grid of cells, where a gem counts as placed when it is a child
 * of a cell transform; grid is indexed grid[row][column], and GridPoint keeps the row in x and the
 * column in y. Start fills the upper rows and loads a gem at the spawn point. A click in Update
 * tweens that gem toward shotTarget, and a trigger contact hands it to gemHit, which snaps it into
 * a free cell and then runs doCheckBoard. Connected same-coloured groups of three or more are
 * removed and scored, and after goDownCount such removals goDown shifts the board one row down and
 * adds a new top row. A full bottom row calls die(0), and reaching gemsToCollect calls die(1).
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils;

public class GemShooter : MainGameScript
{
    /// <summary>
    /// Score target: once collected reaches it the level is won, and it also sets the progress bar
    /// scale in Update.
    /// </summary>
    public int          gemsToCollect = 200;
    public int          fullGenTillRow = 2; //до какой строки генерировать камни всегда
    public int          genTillRow = 4; //до какой строки генерировать камни
    public int          goDownCount = 2; // сколько уничтожений нужно, чтобы камни опустились
    public float        semiFillProc = 50; //процент заполнения начиная с fullGenTillRow
    public AudioClip    clickFX;
    public AudioClip    popFX;

    /// <summary>
    /// Update fires a shot only while this is true; it is cleared for a shot's flight, during
    /// goDown and at game end.
    /// </summary>
    [ReadOnly]
    public   bool canShoot = false;
    [ReadOnly]
    public   int collected = 0;

    /// <summary>
    /// Indexed by a gem's colour index, so it needs one particle prefab per child of gemPrefab.
    /// </summary>
    public ParticleSystemCleaner[] effects;
    public GridRep grid;
    public ObjectSequence           gemPrefab;
    public TimeCalculator tCalc = new TimeCalculator(11f, 0.8f);
    public Transform gemSpawnGridPoint;
    public Transform shotTarget;
    public Transform progressBar;

    /// <summary>
    /// Picks colour indices from gemPrefab's children with the SemiRandom rule.
    /// </summary>
    Randomizer gemColorRandom;

    /// <summary>
    /// The gem waiting at the spawn point; it has no parent until it lands in a cell.
    /// </summary>
    ObjectSequence gemInBarrel;
    /// <summary>
    /// Bottom-row gems dropped by goDown that may still be falling; flyDone destroys them.
    /// </summary>
    List<GameObject> cleanUp = new List<GameObject>();
    /// <summary>
    /// Counts removals since the last goDown and is reset when goDown starts.
    /// </summary>
    int elimination = 0;

    SoundManager sManager;
    SoundClip clickFXClip;
    SoundClip popFXClip;

    void Start()
    {
        SoundManager.reset();
        
        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(clickFX, "SFX");
        popFXClip = sManager.addSound(popFX, "SFX");


        gemColorRandom = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(gemPrefab.children, false);
        // generateGems also sets canShoot, which enables the first shot.
        generateGems();
        addGemToShooter();
    }
    void addGemToShooter()
    {
        // Each shot is a new copy of the prefab; only this copy gets a ColliderEventSystem, so
        // gems placed by generateGems and goDown never call gemHit themselves.
        ObjectSequence gem = Instantiate(gemPrefab);
        gem.setCurrentChildIndex(gemColorRandom.getRandom());
        gem.transform.position = gemSpawnGridPoint.position;
        gem.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += gemHit;
        gemInBarrel = gem;

    }

    void gemHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        // A gem that already sits in a cell has a parent, so further trigger contacts after it
        // lands are ignored.
        if (eventTarget.transform.parent != null)
        {
            return;
        }
        // Stopping the flight tween keeps its OnComplete, shotDone, from destroying the gem.
        eventTarget.transform.DOKill();
        // Turns the landed gem into a trigger like the gems already on the board.
        eventTarget.GetComponent<Collider2D>().isTrigger = true;
        GameObject closestCell = null;
        float curDist = Mathf.Infinity;

        // other is taken to be a placed gem whose parent is a grid cell; only empty cells in its
        // row or a lower one are candidates, e.g. touching a gem in row 2 allows rows 2, 3 and
        // onward.
        GridPoint currentPoint = grid.getPositionOfDirectChild(other.transform.parent.gameObject);
        foreach (var item in grid)
        {
            GridPoint current = grid.getPositionOfDirectChild(item);
            if (item.transform.childCount == 0 && current.x >= currentPoint.x)
            {
                float dist = Vector3.Distance(eventTarget.transform.position, item.transform.position);
                
                if (dist < curDist)
                {
                    closestCell = item;
                    curDist = dist;
                }

            }
        }

        if (closestCell != null)
        {

            // Parenting at once marks the cell as taken for later child counts, even while the gem
            // is still sliding in.
            eventTarget.transform.parent = closestCell.transform;

            float time = tCalc.calcTime(eventTarget.transform.position, closestCell.transform.position);
            eventTarget.transform.DOLocalMove(Vector3.zero, time).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // Matching waits until the gem sits exactly in its cell.
                    doCheckBoard(eventTarget.gameObject.GetComponent<ObjectSequence>());
                });

        }
        else
        {
            Debug.Log("Could not find apopriate cell, destroying");
            Destroy(eventTarget.gameObject);
            // With no free cell at or below the hit row, the game is lost only if the bottom row
            // is full as well; otherwise a new gem is loaded.
            bool end = false;

            //scan lowest level cells for free space
            int cellY = grid.Length - 1;
            for (int cellIndex = 0; cellIndex < grid[cellY].Length; cellIndex++)
            {
                if (grid[cellY][cellIndex].transform.childCount == 0)
                {
                    end = true;
                    break;
                }
            }
            if (!end)
            {
                Debug.Log("end game bad!");
                canShoot = false;
                die(0);
                return;
            }
        }

        // Reached right after a snap starts, without waiting for it, so the next shot may begin
        // while the previous gem is still sliding.
        canShoot = true;
        addGemToShooter();

    }

    void endLevel()
    {
        Debug.Log("end level good!");
        die(1);
    }

    void doCheckBoard(ObjectSequence gem)
    {

        GridPoint point = grid.getPositionOfDirectChild(gem.transform.parent.gameObject);
        // The count includes the new gem itself, so it plus two touching gems of its colour gives
        // 3 and pops all three.
        List<GridPoint> similars = getGoodNeighbors(point, gem.CurrentChildIndex);
        ParticleSystemCleaner particle = effects[gem.CurrentChildIndex];
        if (similars.Count >= 3)
        {
            sManager.Play(popFXClip);

            foreach (GridPoint gp in similars)
            {
                // Each cell holds a single gem as child 0.
                Destroy(grid[gp.x][gp.y].transform.GetChild(0).gameObject);
                Instantiate(particle, grid[gp.x][gp.y].transform.position, Quaternion.identity);
            }
            collected += similars.Count; //score
            if (collected >= gemsToCollect)
            {
                canShoot = false;
                // endLevel runs one second later; canShoot stays false so no shot starts in
                // between.
                Invoke("endLevel", 1);
                return;
            }
            elimination++;
            // With goDownCount 2, for example, the board moves down after every second successful
            // pop.
            if (elimination >= goDownCount)
            {
                StartCoroutine(goDown());
            }
        }
        else
        {
            // A placement that pops nothing loses the game once no bottom-row cell is empty.
            bool end = false;

            //scan lowest level cells for free space
            int cellY = grid.Length - 1;
            for (int cellIndex = 0; cellIndex < grid[cellY].Length; cellIndex++)
            {
                if (grid[cellY][cellIndex].transform.childCount == 0)
                {
                    end = true;
                    break;
                }
            }
            
            if (!end)
            {
                Debug.Log("end game bad!");

                canShoot = false;
                die(0);
                return;
            }
        }

    }

    /// <summary>
    /// Drops bottom-row gems that sit under a full column, moves each gem whose column is full
    /// above it down one cell, and fills the emptied top row.
    /// </summary>
    private IEnumerator goDown()
    {
        canShoot = false;
        elimination = 0;
        // Destroy takes effect at the end of the frame, so this wait lets popped gems leave their
        // cells before any child counts are read.
        yield return new WaitForSeconds(0.5f);

        int lowestRowIndex = grid.Length - 1;


        for (int x = 0; x < grid[lowestRowIndex].Length; x++)
        {
            // Only bottom gems under a full column fall off the board; the others stay in place.
            if (grid[lowestRowIndex][x].transform.childCount != 0 && hasAbove(new GridPoint(lowestRowIndex, x)))
            {
                Transform child = grid[lowestRowIndex][x].transform.GetChild(0);
                // Unparenting frees the bottom cell at once, and the disabled collider means a
                // shot gem cannot touch the falling one.
                child.transform.parent = null;
                child.gameObject.GetComponent<Collider2D>().enabled = false;
                GameObject childObject = child.gameObject;
               
                child.DOMoveY(-7, 0.8f).SetEase(Ease.Linear).OnComplete(
                    () => {
                        flyDone(ref childObject);
                    }
                    );
                cleanUp.Add(childObject);
            }
        }

        //WAIT OFF THE TIME OF fly!!1
        yield return new WaitForSeconds(0.5f);


        //check#1. is a stupid check out of my own personal laziness
        //check #2 checks if this cell makes contact with the top of the screen
        //check #3 checks if all the cells above this one on the same column are filled

        List<GridPoint> newPositions = new List<GridPoint>();
        List<GameObject> gemsFlying = new List<GameObject>();

        // All positions and gems are gathered before any gem moves, so moving one gem cannot
        // change the hasAbove results for the rest of the scan.
        for (int y = 0; y < grid.Length; y++)
        {
            for (int x = 0; x < grid[y].Length; x++)
            {
                if (grid[y][x].transform.childCount > 0)
                {                                           //check 1

                    GridPoint newPos = new GridPoint(y, x);

                    if (y == 0)// its the top row                //check #2 logic
                    {
                        // GridPoint.x holds the row, so this targets the cell one row lower; for
                        // example (0,3) becomes (1,3).
                        newPos.x++;
                        newPositions.Add(newPos);
                        gemsFlying.Add(grid[y][x].transform.GetChild(0).gameObject);
                    }
                    else if (hasAbove(new GridPoint(y, x)))    //check #3
                    {
                        newPos.x++;
                        newPositions.Add(newPos);
                        gemsFlying.Add(grid[y][x].transform.GetChild(0).gameObject);
                    }
                }

            }
        }

        for (int i = 0; i < gemsFlying.Count; i++)
        {
            gemsFlying[i].transform.parent = grid[newPositions[i].x][newPositions[i].y].transform;
            gemsFlying[i].transform.localPosition = Vector3.zero;
        }

        // Every row-0 gem moved down above, so the top row is empty here and receives a full new
        // row.
        for (int i = 0; i < grid[0].Length; i++)
        {
            ObjectSequence gem = Instantiate(gemPrefab);
            gem.setCurrentChildIndex(gemColorRandom.getRandom(true));
            gem.transform.parent = grid[0][i].transform;
            gem.transform.localPosition = Vector3.zero;
            gem.GetComponent<Collider2D>().isTrigger = true;
        }

        canShoot = true;
    }
    /// <summary>
    /// True when p is in the top row or every cell above it in the same column holds a gem; for
    /// (3,2) it checks (2,2), (1,2) and (0,2) and stops at the first empty one.
    /// </summary>
    bool hasAbove(GridPoint p)
    {
        if (p.x == 0)
        {
            return true;
        }
        for (int i = p.x - 1; i >= 0; i--)
        {
            if (grid[i][p.y].transform.childCount == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Depth-first flood fill: knownPoints is one list shared by all recursive calls, so each
    /// connected cell holding a gem of typeToCheck is added once and the Contains check stops
    /// cycles. The start cell is added without checking its own colour.
    /// </summary>
    List<GridPoint> getGoodNeighbors(GridPoint currentGridPoint, uint typeToCheck, List<GridPoint> alreadyKnown = null)
    {

        List<GridPoint> knownPoints = alreadyKnown;

        GridPoint[] neighbors = grid.getNeighbors(currentGridPoint, true);
        if (knownPoints == null)
        {
            knownPoints = new List<GridPoint>();
            knownPoints.Add(currentGridPoint);

        }

        
        foreach (GridPoint gp in neighbors)
        {
            if ((grid[gp.x][gp.y].transform.childCount != 0) && (!knownPoints.Contains(gp)))
            {
                ObjectSequence currentobj = grid[gp.x][gp.y].GetComponentInChildren<ObjectSequence>();
                if (currentobj != null && currentobj.CurrentChildIndex == typeToCheck)
                {
                    knownPoints.Add(gp);

                    getGoodNeighbors(gp, typeToCheck, knownPoints);
                }
            }
        }

        return knownPoints;

    }
    /// <summary>
    /// Fills rows 0 to fullGenTillRow-1 completely, then rows up to genTillRow-1 sparsely.
    /// </summary>
    void generateGems()
    {
        for (int y = 0; y < fullGenTillRow; y++)
        {
            for (int x = 0; x < grid[y].Length; x++)
            {

                ObjectSequence gem = Instantiate(gemPrefab);

                gem.setCurrentChildIndex(gemColorRandom.getRandom(true));
                gem.transform.parent = grid[y][x].transform;
                gem.transform.localPosition = Vector3.zero;
                gem.GetComponent<Collider2D>().isTrigger = true;

            }
        }
        //semirandom fill
        for (int y = fullGenTillRow; y < genTillRow; y++)
        {
            for (int x = 0; x < grid[y].Length; x++)
            {
                // Random.Range(1f, 100f) < semiFillProc succeeds with a chance of about
                // (semiFillProc-1)/99, roughly 49.5% at 50, and the neighbour test only places
                // gems next to occupied cells, including cells filled earlier in this loop.
                if (Random.Range(1f, 100f) < semiFillProc && hasGemInNeighberhood(new GridPoint(y, x)))
                {
                    ObjectSequence gem = Instantiate(gemPrefab);

                    gem.setCurrentChildIndex(gemColorRandom.getRandom(true));
                    gem.transform.parent = grid[y][x].transform;
                    gem.transform.localPosition = Vector3.zero;
                    gem.GetComponent<Collider2D>().isTrigger = true;
                }

            }
        }

        canShoot = true;
    }
    private void Update()
    {
        // The bar tops out at 0.955 of its height; for example 100 of 200 collected gives 0.4775.
        float progress = collected * 0.955f / gemsToCollect;

        if (progress > 0.955f)
        {
            progress = 0.955f;
        }
        progressBar.transform.localScale = new Vector3(1, progress, 1);

        if (Input.GetMouseButtonDown(0) && canShoot)
        {
            canShoot = false;

            // Kept in a local because gemInBarrel is replaced as soon as the next gem loads.
            ObjectSequence currentGem = gemInBarrel;
            sManager.Play(clickFXClip);

            float time = tCalc.calcTime(gemInBarrel.transform.position, shotTarget.position);
            gemInBarrel.transform.DOMove(shotTarget.position, time).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    shotDone(currentGem);
                });


        }

    }

    /// <summary>
    /// Reached only when the gem gets to shotTarget without touching a gem, because gemHit kills
    /// the tween; the gem is discarded and a new one is loaded.
    /// </summary>
    void shotDone(ObjectSequence gem)
    {

        Destroy(gem.gameObject);

        canShoot = true;
        addGemToShooter();

    }

    /// <summary>
    /// Runs when a dropped gem finishes its fall, then destroys any other cleanUp entry that is no
    /// longer tweening, removing indices from the highest down so the lower ones stay valid.
    /// </summary>
    void flyDone(ref GameObject gem)
    {
        Destroy(gem.gameObject);
        cleanUp.Remove(gem);
        List<int> doRemoveThis = new List<int>();
        for (int x = 0; x < cleanUp.Count; x++)
        {

            GameObject current = cleanUp[x];
            if (!DG.Tweening.DOTween.IsTweening(current.transform))
            {
                Destroy(current);
                doRemoveThis.Add(x);
            }
        }
        for (int i = doRemoveThis.Count - 1; i >= 0; i--)
        {
            cleanUp.RemoveAt(doRemoveThis[i]);
        }
    }

    /// <summary>
    /// True if any cell returned by grid.getNeighbors(current, false) holds a gem.
    /// </summary>
    bool hasGemInNeighberhood(GridPoint current)
    {
        GridPoint[] neighbors = grid.getNeighbors(current, false);
        foreach (GridPoint gp in neighbors)
        {
            if (grid[gp.x][gp.y].transform.childCount != 0)
            {
                return true;
            }
        }
        return false;
    }
}
