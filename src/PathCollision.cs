using UnityEngine;
/// <summary>
/// 
/// This class contains data about an collision so that the next element in the line can be determined. It hols the used collider and the Rail to which the Collider belongs.
/// 
/// </summary>
public class PathCollision  {
    /// <summary>
    /// The collider of the target rail that touched the previous exit; it becomes the entrance of
    /// the next step.
    /// </summary>
    public BoxCollider2D collider;
    public Rail target;

    public PathCollision( BoxCollider2D collider, Rail target)
    {
        this.collider = collider;
        this.target = target;
    }
}
