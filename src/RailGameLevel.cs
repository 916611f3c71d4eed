using System.Collections.Generic;
using UnityEngine;
using System;
using EduUtils.Interface;
using EduUtils.Native;
using UnityEngine.Events;
using DG.Tweening;
using System.Linq;
using EduUtils.GameUtil;

using EduUtils.Events;
using EduUtils;
/// <summary>
/// 
/// The controller of a rail game level
/// 
/// </summary>
public class RailGameLevel : MonoBehaviour {
	public RailLevelManager mainScript;
	
	/// <summary>
	/// Raised when the start station is clicked while the path is not complete.
	/// </summary>
	public event UnityAction BadClick;//gets fired when a player tries to star an interupted path
	public event UnityAction EndLevel;

	[ReadOnly] 
	public bool pathIsComplete=false;
	/// <summary>
	/// Tween ids of the train's moving parts; the first is treated as the engine and the last as
	/// the last wagon.
	/// </summary>
	public string[] tweenIDs;
	public ParticleSystem engineSmoke;

    private Boolean canClick = true;

	public RailElementGrid grid;
	private RailElement startGridPoint;
	private RailElement endGridPoint;
	// Use this for initialization
	void Start () {
        // Click handlers are attached once here, from each element's rail at start.
        foreach(RailElement re in grid){
			if (re.activeRail.interactive) {
				re.gameObject.AddComponent<RailElementEvent>().MouseEvent +=interactiveElementClick;

			}
			// One start and one end station are expected; if there are several, the last one found
			// is kept.
			if (re.elementType == RailElement.RailElementType.START_STATION) {
				startGridPoint = re;
				re.gameObject.AddComponent<RailElementEvent>().MouseEvent += startElementClick;
			} else if (re.elementType == RailElement.RailElementType.END_STATION) {
				endGridPoint = re;
			}
        }

	}

	/// <summary>
	/// Handles mouseclick event of th main station
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="type">Type.</param>
	private void startElementClick(RailElement target, MouseEventType type){
		if (type == MouseEventType.CLICK && canClick) {
			// The train only leaves when the last path check reached the end station.
			if (pathIsComplete) {
				canClick = false;
				foreach (string id in tweenIDs) {
					// Only the first tween registered under each id is played.
					DOTween.TweensById (id)[0].Play ();
				}

				DOTween.TweensById (tweenIDs [0])[0].OnComplete (engineDone);
				DOTween.TweensById (tweenIDs [tweenIDs.Length - 1])[0].OnComplete (lastWagonDone);

				mainScript.sManager.Play (mainScript.trainFXClip);
				engineSmoke.Play();


			} else {
				//sound
				if (BadClick != null) {
					BadClick ();
				}
			}
		}

	}

    void lastWagonDone()
    {
        Debug.Log("Level is complete!");
        // Waits two seconds after the last wagon arrives before reporting the level as done.
        Invoke("NextLevel", 2);
    }
    
    void NextLevel()
    {
        if (EndLevel != null)
        {
            EndLevel();
        }
    }
    
    /// <summary>
    /// Handles the click event of an element that has to be turned
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="type">Type.</param>
    private void interactiveElementClick(RailElement target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
			mainScript.sManager.Play (mainScript.clickFXClip);
            // Each click turns the element by a quarter turn, then the whole path is checked
            // again.
            target.transform.set2DRotation(target.transform.get2DRotation() + 90);
            checkPath();
        }
    }

    /// <summary>
    /// Checks the entire path for interuptions and completetions
    /// It is an pathfinding algorithm that only goes in on direction
    /// It follows the train path artifically from the start point and checks for loops or dead ends
    /// </summary>
    private void checkPath()
    {
        List<RailElement> orderedList = new List<RailElement>();//a list of element in the order of the path
        List<Vector3> pathPositions = new List<Vector3>();//positions of the colliders along the path
        orderedList.Add(startGridPoint);
        // The start station's exit ignores its entrance, so null is passed.
        pathPositions.Add(startGridPoint.activeRail.getExitCollider(null).transform.position);
        bool finished=false;
        BoxCollider2D lastCollider = null;
        HashSet<BoxCollider2D> entrances = new HashSet<BoxCollider2D>();//a loop comes back through one of these
        while (!finished)
        {
            int currentIndex = orderedList.Count - 1;
            
            // The exit of the current element is found from the collider the path entered it
            // through.
            lastCollider = orderedList[currentIndex].activeRail.getExitCollider(lastCollider);

            // Only the grid neighbours of the current element are searched for a rail touching
            // that exit.
            GridPoint[] neighorPositions = grid.getNeighbors(grid.getPositionOfDirectChild(orderedList[currentIndex]), false);//search neigboring element by using the grid
            PathCollision startCollision=checkCollisions(lastCollider, neighorPositions);//check and map the associated element to the exit of the previous element
            // Nothing touches the exit (or it loops back), so the path breaks here and the train may not leave.
            if (startCollision == null || !entrances.Add(startCollision.collider))// no element found, or a loop
            {
                finished = true;
				Debug.Log("Path terminates wrong:" + orderedList[currentIndex]);
				pathIsComplete = false;
            }
            else// element found
            {
                // The touched collider becomes the entrance of the next element.
                lastCollider = startCollision.collider;
                orderedList.Add(startCollision.target.parentElement);//add it to the ordered list so that the train can be moved along this path
				pathPositions.Add(startCollision.collider.transform.position);
                // The walk ends at the end station, at a break, or at a loop back to a passed entrance.
                if (startCollision.target.parentElement==endGridPoint)// reached the end station, good!
                {
                    finished = true;
                    pathIsComplete = true;
					mainScript.sManager.Play (mainScript.goodFXClip);
                    Debug.Log("Path terminates at end station");
                }
            }

        }
    }

	private void engineDone(){
		//special effects for leaving the screen
		engineSmoke.Stop ();
		engineSmoke.Clear ();
	}

    private PathCollision checkCollisions(BoxCollider2D lastCollider, GridPoint[] neighborPositions)
    {
        foreach (GridPoint neighborPosition in neighborPositions)
        {
            // Neighbours are tested in the grid's order and the first overlap wins.
            PathCollision result = grid[neighborPosition.x][neighborPosition.y].activeRail.getColision(lastCollider);
    
            if(result!=null){
                return result;
            }
        }
        
        return null;
    }

}
