using UnityEngine;

public class TeleporterController : MonoBehaviour
{
    public GameObject otherPortal;
    
    // The projectile just sent here from the other portal; it is not sent back until it has left.
    private Collider2D arrived;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name.Contains("bomba") && collision != arrived)
        {
            
            // Position moves to the other portal first, then the velocity is turned to match its
            // orientation.
            collision.transform.position = otherPortal.transform.position;
            TeleporterController target = otherPortal.GetComponent<TeleporterController>();
            if (target != null)
                target.arrived = collision;
            Rigidbody2D body = collision.gameObject.GetComponent<Rigidbody2D>();
            Vector3 velocity = body.velocity;
            // Velocity is mirrored about the bullet's forward (its right axis in 2D), then mapped
            // from this portal's local frame into the other portal's frame.
            velocity = Vector3.Reflect(velocity, collision.transform.right);
            velocity = transform.InverseTransformDirection(velocity);
            velocity = otherPortal.transform.TransformDirection(velocity);
            body.velocity = velocity;
        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision == arrived)
            arrived = null;
    }
}
