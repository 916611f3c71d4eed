// Stand-in for the crush-candy kit's base types: CrushCandyElement, the board's candy (base of AiurelCrushElement).
using UnityEngine;

/// <summary>
/// A candy on the kit's board. The board matches on type, skips candies that are not matchable,
/// treats blocking ones as occupied cells, and calls the overridden hooks below.
/// </summary>
public abstract class CrushCandyElement : MonoBehaviour
{
    public int type;
    public bool matchable = true;
    public bool isBlocking;

    public abstract void Explode();

    public abstract void Selected();

    public abstract void UnSelected();

    /// <summary>Called when the candy reaches the bottom; true when it leaves the board.</summary>
    public abstract bool BottomedOut();
}
