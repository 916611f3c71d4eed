// Stand-in for the crush-candy kit's base types: ExplosionEvent, the component on a candy's explosion object.
using UnityEngine;

/// <summary>Receives the end of a candy's explosion animation in the kit; no member is used by the games.</summary>
public class ExplosionEvent : MonoBehaviour
{
}
