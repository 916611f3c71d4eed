/*
 * Holds balls in a vertical tube of slot transforms, where positions[0] is the top and the last
 * slot is the bottom. A slot counts as occupied when it has a child. Start packs the balls into
 * the bottom slots; after that the transform hierarchy alone records the contents, so PopOut,
 * PopIn and the queries read only positions.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;


public class TubeController : MonoBehaviour {
    public ObjectSequence[] balls;

    public Transform topPosition;
    public Transform[] positions;

    public bool canClick = true;
    public float timeCalcSpeed = 0.1f;


    /// <summary>
    /// Fills from the bottom: with 3 balls and 4 slots, balls[2] goes to positions[3], balls[1] to
    /// positions[2] and balls[0] to positions[1], leaving positions[0] empty. Balls beyond the slot
    /// count are left unplaced.
    /// </summary>
    private void Start() {
        int i = balls.Length;
        for (int j = positions.Length - 1; j >= 0; j--) {
            i--;
            if (i < 0) {
                break;
            }
            balls[i].transform.parent = positions[j];
            balls[i].transform.localPosition = Vector3.zero;
        }

        // From here on, contents are read only from the slot children.
        balls = null;
    }


    /// <summary>
    /// Detaches and returns the topmost ball, or null when the tube is empty.
    /// </summary>
    public ObjectSequence PopOut() {
        ObjectSequence result = null;
        int i = GetFirstBallPosition();
        if (i >= 0) {
            result = positions[i].GetChild(0).gameObject.GetComponent<ObjectSequence>();
            result.transform.parent = null;
        }
        return result;
    }


    /// <summary>
    /// Only reparents; the ball keeps its world position until the caller moves it.
    /// </summary>
    public void PopIn(Transform ball, int freePosition) {
        ball.transform.parent = positions[freePosition].transform;
    }


    /// <summary>
    /// Returns the top ball's sequence child index, or -1 when the tube is empty.
    /// </summary>
    public int GetFirstBallSequenceIndex() {
        int result = -1;
        int firstBallPosition = GetFirstBallPosition();
        if (firstBallPosition >= 0) {
            result = (int)positions[firstBallPosition].GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
        }
        return result;
    }


    public Vector3 GetTubeTopPosition() {
        return topPosition.position;
    }


    /// <summary>
    /// Balls fill from the bottom, so an occupied top slot means every slot is occupied.
    /// </summary>
    public bool IsFull() {
        if (positions[0].childCount > 0) {
            return true;
        }
        return false;
    }


    /// <summary>
    /// The tube is empty when the bottom slot has no ball.
    /// </summary>
    public bool IsEmpty() {
        if (positions[positions.Length - 1].childCount == 0) {
            return true;
        }
        return false;
    }


    public int GetFirstBallPosition() {
        int result = -1;
        for (int i = 0; i < positions.Length; i++) {
            if (positions[i].childCount > 0) {
                result = i;
                break;
            }
        }
        return result;
    }


    /// <summary>
    /// Scans upward from the bottom and returns the lowest empty slot, or -1 when the tube is full.
    /// </summary>
    public int GetFirstFreePosition() {
        int result = -1;
        for (int i = positions.Length - 1; i >= 0; i--) {
            if (positions[i].childCount == 0) {
                result = i;
                break;
            }
        }
        return result;
    }


    /// <summary>
    /// True only when every slot holds a ball and all their sequences show the same child index; it
    /// relies on IsFull implying that every slot has a child.
    /// </summary>
    public bool IsTubeFullAndSameColor() {
        bool result = true;

        if (!IsFull()) {
            result = false;
        }
        else {
            uint sequenceIndex0 = positions[0].GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;

            for (int i = 1; i < positions.Length; i++) {
                uint sequenceIndex = positions[i].GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
                if (sequenceIndex0 != sequenceIndex) {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }
}
