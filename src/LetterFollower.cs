/*
 * Each frame, copies sequenceToFollow's current child index onto thisSequence when the two differ,
 * keeping both visuals on the same child.
 */
using EduUtils.Visual;
using UnityEngine;

public class LetterFollower : MonoBehaviour
{
    public ObjectSequence thisSequence;
    public ObjectSequence sequenceToFollow;

    void Update()
    {
        if (thisSequence.CurrentChildIndex != sequenceToFollow.CurrentChildIndex)
        {
            thisSequence.setCurrentChildIndex((int)sequenceToFollow.CurrentChildIndex);
        }

    }
}
