/*
 * Holds two per-cell flags: whether a grid letter can be read, and whether that may change.
 */
using UnityEngine;

public class RebusLetterController : MonoBehaviour
{
    public bool dontChangeReadProperty;
    public bool canBeRead = true;
}
