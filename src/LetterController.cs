/*
 * Moves this object left or right between the letterPositions slots with the arrow keys, one slot
 * per linear tween, while mainScript.canClick allows it.
 */
using UnityEngine;
using DG.Tweening;

public class LetterController : MonoBehaviour
{    
    public Transform[] letterPositions;
    public CatchCircles mainScript;
    /// <summary>
    /// Slot index, starting at the third slot; e.g. with 5 slots, holding Left moves to 1, then 0,
    /// then stops.
    /// </summary>
    private int currentPosition = 2;
    public bool canMove = true;
    public float moveSpeed = 0.5f;
    
    private Transform thisTransform;
    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;
        currentPosition = 2;
    }

    void GoLeft()
    {
      if(currentPosition > 0)
      {
        // canMove stays false until the tween completes, so a held key moves one slot per finished
        // tween rather than one slot every frame.
        canMove = false;
        currentPosition--;
        thisTransform.DOMoveX(letterPositions[currentPosition].position.x,moveSpeed).SetEase(Ease.Linear).OnComplete(()=>{
            canMove = true;
        });
      }
    }
    void GoRight()
    {
      if(currentPosition < letterPositions.Length - 1)
      {
        canMove = false;
        currentPosition++;
        thisTransform.DOMoveX(letterPositions[currentPosition].position.x,moveSpeed).SetEase(Ease.Linear).OnComplete(()=>{
            canMove = true;
        });
      }
    }

    // Update is called once per frame
    void Update()
    {
        if (!canMove)
            return;
        if (!mainScript.canClick)
        	return;
        // Left is checked first, so holding both keys moves left.
        if(Input.GetKey(KeyCode.LeftArrow))
        {
            GoLeft();
            return;
        }
        else if(Input.GetKey(KeyCode.RightArrow))
        {
            GoRight();
            return;
        }        
    }
}
