/*
 * Runs one level. Pressing over the blue area spawns a circle, holding grows it, and releasing
 * hands it to physics. The level is won when serbanTransform tilts far enough. It is lost once all
 * bombs are removed and every spawned circle has come to rest. Each result raises DoSound and then
 * WakeUpSerbanLevelDone, with 1 for a win and 0 for a loss. Clearing canClick then stops every
 * later check.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using UnityEngine.Events;

public class WakeUpSerban : MonoBehaviour
{
	public float circleGrowAmount = 0.01f;
	public float maxGrowAmount = 0.5f;
	
	public ParticleSystemCleaner goodEffectPrefab;
	public GameObject circleToGrowPrefab;
	public Transform serbanTransform;
	public Animator serbanAnimator;
	public BlueBgController blueBgController;
	public GameObject[] bombs;
	
	public bool canClick = false;
	private bool canCircleGrow = false;
	private GameObject circleToGrow;
	private Vector3 mousePos;
	private bool canReset = false;
	private int bombCount;
	List<GameObject> circlesToGrow = new List<GameObject>();
	public event UnityAction<int> WakeUpSerbanLevelDone; // 0 loss, 1 won
	public event UnityAction<int> DoSound; // 0 loss, 1 won

	void Start ()
	{
		bombCount = bombs.Length;
		putQ();
	}

	private void putQ()
	{
		canClick = true;
	}

	void Update ()
	{
		if (!canClick)
			return;

		// canReset is set one second after RemoveBomb drops the count to zero; an empty circle
		// list counts as all asleep.
		if (canReset)
		{
			bool allSleep = true;
			foreach (GameObject circle in circlesToGrow)
			{
				if (!circle.GetComponent<Rigidbody2D>().IsSleeping())
				{
					allSleep = false;
					break;
				}
			}

			if (allSleep)
			{
				canClick = false;
				DoSound?.Invoke(0);
				WakeUpSerbanLevelDone?.Invoke(0);
			}
		}
			
		// This is the quaternion's z component, not degrees: a pure z rotation passes 0.5 beyond a
		// 60 degree tilt.
		if (serbanTransform.rotation.z < -0.5f || serbanTransform.rotation.z > 0.5f)
		{
			canClick = false;
			DoSound?.Invoke(1);
			serbanAnimator.Play("scared_serban", 0);
			WakeUpSerbanLevelDone?.Invoke(1);
		}
		
		if (circleToGrow == null)
		{
			if (Input.GetMouseButtonDown(0))
			{
				mousePos = Input.mousePosition;
				mousePos = Camera.main.ScreenToWorldPoint(mousePos);
				mousePos.z = 0;
				if (blueBgController.isMouseOverBlue)
				{
					// A circle only appears while the pointer is over the blue area; returning
					// skips growth for this frame.
					circleToGrow = Instantiate(circleToGrowPrefab, mousePos, Quaternion.identity);
					circlesToGrow.Add(circleToGrow);
					circleToGrow.transform.parent = transform;
					canCircleGrow = true;
					return;
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonUp(0))
			{
				canCircleGrow = false;
				// Release makes the body dynamic so it falls, and clearing circleToGrow lets the
				// next press spawn a new circle.
				circleToGrow.GetComponent<Rigidbody2D> ().isKinematic = false;
				circleToGrow = null;
				return;
			}
		}
		
		if (canCircleGrow)
		{
			if(circleToGrow != null && Input.GetMouseButton(0))
			{
				float currentScale = circleToGrow.transform.localScale.x;
				// Growth is per frame and uses the x scale for all axes; with 0.01 and 0.5 it
				// stops just below 0.5.
				if(currentScale + circleGrowAmount < maxGrowAmount)
				{
					circleToGrow.transform.localScale = new Vector3 (currentScale + circleGrowAmount, currentScale + circleGrowAmount, currentScale + circleGrowAmount);
				}
			}
		}
	}

	public void RemoveBomb()
	{
		// Called once per removed bomb from outside this class.
		bombCount--;
		if (bombCount <= 0)
		{
			Invoke("CanReset", 1);
		}
	}

	private void CanReset()
	{
		canReset = true;
	}
}
