using UnityEngine;

namespace EduUtils.Characters
{
    /// <summary>
    /// Moves its object with the arrow keys at speed units per second while canMove is set.
    /// </summary>
    public class ArrowKeyMover : MonoBehaviour
    {
        public bool canMove = true;
        public float speed = 5f;

        private void Update()
        {
            if (!canMove)
                return;
            float x = (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);
            float y = (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f);
            transform.position += new Vector3(x, y, 0f) * (speed * Time.deltaTime);
        }
    }
}
