/*
 * Makes its wheel jump: each Space press while canClick is set plays the click sound and gives
 * this wheel's rigidbody an upward impulse of motoJumpForce.
 */
using UnityEngine;

public class MotoWheelController : MonoBehaviour
{
    public MotoGoat motoGoatScript;
    public Rigidbody2D wheelRigidbody2D;

    public float motoJumpForce = 10;

    #region Update

    void Update()
    {
        if (motoGoatScript.canClick)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                motoGoatScript.sManager.Play(motoGoatScript.clickFXClip);
                wheelRigidbody2D.AddForce(Vector2.up * motoJumpForce, ForceMode2D.Impulse);
            }


        }



    }

    #endregion
}
