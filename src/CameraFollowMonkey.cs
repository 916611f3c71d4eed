/*
 * Each frame moves the camera to the monkey's x, clamped between minX and maxX, while keeping the
 * camera's own y and z.
 */
using UnityEngine;

public class CameraFollowMonkey : MonoBehaviour {
	public Transform monkeyTransform;

	public float maxX = 50f;
	public float minX;

	private Transform thisTransform;
	private Vector3 newCamPos;
	// Use this for initialization
	void Start () {
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		newCamPos = new Vector3(monkeyTransform.position.x, thisTransform.position.y, thisTransform.position.z);
		// With minX 0 and maxX 50, a monkey at x 62 leaves the camera at x 50.
		if (newCamPos.x < minX){
			newCamPos.x = minX;
		}
		if (newCamPos.x > maxX){
			newCamPos.x = maxX;
		}
		thisTransform.position = newCamPos;
	}
}
