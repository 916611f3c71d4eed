/*
 * On collision, this wall turns off further contact with objects tagged "toIgnore" and destroys
 * potion and roller skates objects that hit it.
 */
using UnityEngine;

public class StopAntWallController : MonoBehaviour {
	public BoxCollider2D thisBoxCollider2D;

	private Collider2D thisCollider;
	// Use this for initialization
	void Start () {
		thisCollider = thisBoxCollider2D.GetComponent<Collider2D>();
	}
	
	void OnCollisionEnter2D (Collision2D collision){
		if (collision.gameObject.tag == "toIgnore"){
			// Only later contacts with that collider are skipped; the collision that caused this
			// call has already happened.
			Physics2D.IgnoreCollision(collision.collider, thisCollider);
		}else{
			if (collision.gameObject.name.Contains("potion") || collision.gameObject.name.Contains("roller_skates")){
				Destroy(collision.gameObject);
			}
		}
	}
}
