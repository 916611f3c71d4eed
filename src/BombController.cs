/*
 * When the mouse is released over the bomb, each collider in the child trigger's list that has a
 * GrowingCercController gets an explosion push from the bomb's position. After that,
 * mainScript.RemoveBomb is called and the bomb destroys its own object.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
    public float explosionForce = 10;
    public float explosionRadius = 5;
    public WakeUpSerban mainScript;
    public BombChildController bombChildController;
    void OnMouseUp()
    {
        foreach(Collider2D col in bombChildController.triggerList)
        {
            GrowingCercController gcerc = null;
            try
            {
                gcerc = col.gameObject.GetComponent<GrowingCercController>();
            }
            catch{ }
            if(gcerc != null)
                gcerc.ReceiveExplosion(explosionForce,transform.position,explosionRadius);
        }
        mainScript.RemoveBomb();
        Destroy(this.gameObject);
    }
}
