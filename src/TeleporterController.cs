using UnityEngine;

public class TeleporterController : MonoBehaviour
{
    public GameObject otherPortal;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name.Contains("bomba"))
        {
            
            // Position moves to the other portal first, then the velocity is turned to match its
            // orientation.
            collision.transform.position = otherPortal.transform.position;
            Rigidbody2D body = collision.gameObject.GetComponent<Rigidbody2D>();
            Vector3 velocity = body.velocity;
            // Velocity is mirrored about the bullet's forward, then mapped from this portal's
            // local frame into the other portal's frame.
            velocity = Vector3.Reflect(velocity, collision.transform.forward);
            velocity = transform.InverseTransformDirection(velocity);
            velocity = otherPortal.transform.TransformDirection(velocity);
            body.velocity = velocity;
        }
        
    }
}
