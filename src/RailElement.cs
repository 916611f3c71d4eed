using UnityEngine;
/// <summary>
/// 
/// A rail element is an acummulation of different rails. The rail was extended with an interior switch between the child rail and its parent element since every element may consist of more than one rail object. With this change disabling and enabling different elements is easier.
/// 
/// </summary>
//only way to inspect the pointers. This way we can easily modfiy the model through the inspector.
[ExecuteInEditMode]
public class RailElement : MonoBehaviour {
    /// <summary>
    /// EDITOR is never a real layout, so the first Update always applies elementType.
    /// </summary>
    private RailElementType oldType = RailElementType.EDITOR;
    public Rail[] elements;

    public RailElementType elementType;

    /// <summary>
    /// elementType's enum value is used as an index into elements, so elements must list one rail
    /// per type in enum order.
    /// </summary>
    public Rail activeRail {
        get {
            return elements[(int)elementType];
        }
    }


    /// <summary>
    /// Runs in edit mode as well, so changing the type in the inspector switches the visible rail
    /// at once.
    /// </summary>
    public void Update() {
        if (oldType != elementType) {
            oldType = elementType;
            foreach (Rail r in elements) {
                // All rails are disabled first so only the one for the current type stays active.
                r.gameObject.SetActive(false);
            }

            elements[(int)elementType].gameObject.SetActive(true);
        }
    }

    public enum RailElementType {
		EMPTY ,
		START_STATION,
		END_STATION,
		STRAIT,
        STRAIT_MOVALBLE,
        CURVE_MOVABLE,
		DOUBLE_CURVE,
		DOUBLE_CURVE_STATIC,
		CURVE_STATIC,
        EDITOR//as default when new element gets created
    }
}
