/*
 * Flags a word circle as correct for A_PickALettersInSilabes.CircleClicked.
 */
using UnityEngine;

public class CircleController : MonoBehaviour
{
    public bool isGood;
}
