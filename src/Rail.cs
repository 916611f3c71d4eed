using UnityEngine;
/// <summary>
/// 
/// A rail element is basically an element with 2 (or 1) different connection points. For example th crossing element has 3 working rails where one is movable. For this problem I worked out that every rail element needs 2 box colliders for each rail the have a connection point. A double bend element for example will have two entrances and two exits. To determine the next rail element which is linked to the current rail element eac element needs to know which one is its parent.(look below) Each rail needs to know to wich rail element he belongs. So every rail script which is an child in a RailElement needs to know his parent element.
/// 
/// </summary>
public class Rail : MonoBehaviour {
    
	/// <summary>
	/// Each pair joins two connection points; entering through one leaves through the other.
	/// </summary>
	public Rail.ColliderPair[] colliders;

    /// <summary>
    /// Read from the active rail when the level starts to decide whether its element reacts to
    /// clicks.
    /// </summary>
    public bool interactive;//when set true an rail element has at least one movable element and an event is applied to check for rotation and path integrity

    public bool isStation;

    public RailElement parentElement;

    
    /// <summary>
    /// 
    /// This function searches for the corresponding link between the undef collider and the and one of it rails. Even when an rail element only has 2 possible links this loop has be be used to stack elements with more than 2 possible connections.
    /// 
    /// </summary>
    /// <param name="entrance">Entrance collider.</param>
    /// <returns> The exit of this element</returns>
    public BoxCollider2D getExitCollider(BoxCollider2D entrance) {
        // Station rails have a single way out, so the entrance is ignored and the first pair's
        // col1 is returned; this is why a null entrance works for the start station.
        if (parentElement.elementType == RailElement.RailElementType.START_STATION || parentElement.elementType == RailElement.RailElementType.END_STATION) {
            return colliders[0].col1;
        } else { 
            foreach(Rail.ColliderPair cp in colliders){
                if(cp.col1 == entrance){
                    return cp.col2;
                }else if(cp.col2 == entrance){
                    return cp.col1;
                }
            }
        }
        // Returned when the entrance belongs to no pair of this rail.
        return null;
    }


    /// <summary>
    /// Gets the colission of a rail based onan directed collider
    /// </summary>
    /// <param name="toTest">To test.</param>
    /// <returns>The colision with the intersecting collider and this one</returns>
    public PathCollision getColision(BoxCollider2D toTest) {
        foreach(Rail.ColliderPair elements in colliders){
			// Either side of a pair may be left empty, for example on stations.
			if (elements.col1 != null) {
				if (elements.col1.bounds.Intersects (toTest.bounds)) {
					return new PathCollision (elements.col1, this);
				}
			}
			if(elements.col2 != null){
				if(elements.col2.bounds.Intersects(toTest.bounds)){
					return new PathCollision(elements.col2,this);
				}
			}
        }
        return null;
    }

	[System.Serializable]
	public struct ColliderPair{
		public BoxCollider2D col1;
		public BoxCollider2D col2;
	}
}
