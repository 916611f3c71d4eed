/*
 * Pushes a 2D rigidbody away from a point with a force that weakens with distance, in two
 * overloads, the second of which also adds an upward push.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
	{
		var dir = (body.transform.position - explosionPosition);
		// Falloff is linear in distance: a body 2 units away with radius 4 gets 0.5 of
		// explosionForce.
		float wearoff = 1 - (dir.magnitude / explosionRadius);
		body.AddForce(dir.normalized * explosionForce * wearoff);
	}
	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
	{
		var dir = (body.transform.position - explosionPosition);
		float wearoff = 1 - (dir.magnitude / explosionRadius);
		Vector3 baseForce = dir.normalized * explosionForce * wearoff;
		body.AddForce(baseForce);
		
		// The uplift scales by upliftModifier rather than by the body's distance: modifier 1 and
		// radius 4 give 0.75 of explosionForce straight up.
		float upliftWearoff = 1 - upliftModifier / explosionRadius;
		Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
		body.AddForce(upliftForce);
	}
}
