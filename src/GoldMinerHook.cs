/*
 * Drives the hook as a per-frame state machine: swinging between two angles, shooting by
 * stretching the rope's Y scale, and reeling back. GoldMiner sets the public flags to start a shot
 * and to resume swinging, while the hook itself moves from shooting to reeling and, when empty,
 * back to swinging.
 */
using UnityEngine;
using EduUtils.Events;

public class GoldMinerHook : ColliderEventSystem 
{
	public Transform rope, ropeEnd, hook, hookTarget;

	/// <summary>
	/// Distances are measured from this object to ropeEnd: reeling stops below minHookDistance, and
	/// shooting stops beyond maxHookDistance.
	/// </summary>
	public float minHookDistance = 1.4692f, maxHookDistance = 7f;
	public float relativeRopeGrowSpeed = 0.1f;
	
	public float minRotation, maxRotation;
	public float relativeRopeRotationSpeed = 1f;
	public bool isRotating = true, isShooting = false, isComingBack = false;

	private Vector3 hookInitialPosition;
	private float ropeInitialY;

	private void Start()
	{
		hookInitialPosition = hook.localPosition;
		ropeInitialY = rope.localScale.y;
	}

	private void Update()
	{
		// The flags are checked in order, so isRotating must be cleared before a shot can run.
		if (isRotating)
		{
			doRotation();
		}
		else if (isShooting)
		{
			doShoot();
		}

		else if (isComingBack)
		{
			doComeBack();
		}
	}

	private void doComeBack()
	{
		if (Vector3.Distance(ropeEnd.position, transform.position) >= minHookDistance)
		{
			Vector3 tempScale = rope.localScale;
			if (hookTarget.childCount == 0)
				tempScale.y -= relativeRopeGrowSpeed * Time.deltaTime;

			else
			{					
				var item = hookTarget.GetChild(0).gameObject.GetComponent<GoldMinerItem>();					
				// A loaded hook reels at relativeRopeGrowSpeed divided by the item's speedModif,
				// for example 0.1 / 2 = 0.05 scale per second.
				tempScale.y -= (relativeRopeGrowSpeed / item.speedModif) * Time.deltaTime;
			}

			rope.localScale = tempScale;

			// Not the most elegant solution, but effective for fixing the shifting hook while pulling
			hook.position = ropeEnd.position;
		}

		else
		{
			isComingBack = false;
			// With an item on hookTarget, the hook stays still until GoldMiner resumes it.
			if (hookTarget.childCount == 0)
				isRotating = true;
		}
	}

	public void ResetHook()
	{		
		// Restores the rope and hook pose captured in Start.
		hook.localPosition = hookInitialPosition;
		rope.localScale = new Vector3(1f, ropeInitialY, 1f);
		isComingBack = false;

		if (hookTarget.childCount == 0)
			isRotating = true;
	}

	private void doShoot()
	{
		if (Vector3.Distance(ropeEnd.position, transform.position) <= maxHookDistance)
		{
			Vector3 tempScale = rope.localScale;			
			tempScale.y += relativeRopeGrowSpeed * Time.deltaTime;
			rope.localScale = tempScale;

			// Not the most elegant solution, but effective for fixing the shifting hook while pulling
			hook.position = ropeEnd.position;
		}

		else
		{
			isShooting = false;
			isComingBack = true;
		}
	}

	

	private void doRotation()
	{		
		float angle = transform.eulerAngles.z;
		if (angle < 0)
		{
			angle = EduUtils.Visual.Geom.normalRotation(angle);
		}

		// minRotation is tested only above 180 and maxRotation only below 180, so angles are read
		// in the 0–360 form: with minRotation 300, a negative speed flips once the angle drops to
		// 300, which is −60.
		if (relativeRopeRotationSpeed < 0)
		{			
			if (angle <= minRotation && angle > 180)
				relativeRopeRotationSpeed *= -1;
		}

		// ascending
		else
		{
			if (angle >= maxRotation && angle < 180)
				relativeRopeRotationSpeed *= -1;
		}

		angle += relativeRopeRotationSpeed * Time.deltaTime;
		Vector3 v = transform.eulerAngles;
		v.z = angle;
		transform.eulerAngles = v;
		
	}

	/// <summary>
	/// Maps an angle to its distance from 0; for example, 300 gives 60 and 40 stays 40.
	/// </summary>
	private float denormalizeRotation(float rot)
	{
		if (rot < 180)
			return rot;
		
		else
			return 360 - rot;
	}	
}
