/*
 * Marker component whose flag lets an option set opt out of spoken names.
 */
using UnityEngine;
public class HasSound : MonoBehaviour
{
    public bool hasSound = true;
}
