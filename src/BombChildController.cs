/*
 * Keeps a list of the colliders whose names contain "circleToGrow" and that currently overlap this
 * trigger, each listed once, for BombController to push when the bomb is released.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombChildController : MonoBehaviour
{
    public List<Collider2D> triggerList = new List<Collider2D>();
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!triggerList.Contains(collision))
        {
            if (collision.name.Contains("circleToGrow"))            
                triggerList.Add(collision);            
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (triggerList.Contains(collision))
            triggerList.Remove(collision);
    }
}
