using UnityEngine;
using EduUtils.Native;


/// <summary>
/// 
/// A camera that follows an arbitrary transform with a set offset
/// 
/// </summary>
public class FollowerCam : MonoBehaviour {
    /// <summary>
    /// Follows target at the offset measured at start, with the height clamped to minY..maxY.
    /// </summary>
    public Transform target;
    public float XOffset = 0;
    public float YOffset = 0;
    public float maxY = 11.11f;
	public float minY;


    [ReadOnly] public float xDifference;
    [ReadOnly] public float yDifference;

    // Use this for initialization
    void Start () {
        // The starting gap plus the extra offsets is kept for every later frame.
        xDifference = transform.position.x - target.position.x + XOffset;
        yDifference = transform.position.y - target.position.y + YOffset;
    }
	
	// Update is called once per frame
	void Update () {
        // The mouse object can be destroyed at game over, so a missing target stops following.
        if (target == null)
        {
            return;
        }
        Vector3 pos = target.transform.position;
        // The camera is held at z -10 to stay in front of the 2D scene.
        pos.z = -10;

        pos.x += xDifference;
        pos.y += yDifference;

        if(pos.y > maxY)
        {
            pos.y = maxY;
        }
		if (pos.y < minY) {
			pos.y = minY;
		}

        this.transform.position = pos;
	}
}
