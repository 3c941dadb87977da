/*
 * Reports whether a trigger collider touches something on the Platform layer. isGrounded is
 * recomputed each physics step from the trigger callbacks gathered since the previous step.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    public bool isGrounded = false;
    private bool exited = false;
    private bool stayed = false;

    private void FixedUpdate()
    {
        // Cleared every step, so isGrounded stays true only while OnTriggerStay2D keeps reporting
        // a platform.
        isGrounded = false;

        if (exited)
        {
            if (!stayed)
            {
                isGrounded = false;
            }
            exited = false;
        }

        if (stayed)
        {
            isGrounded = true;
            stayed = false;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        bool valid = true;
        if(collision == null)
        {
            valid = false;
        }
        else if(collision.gameObject.layer != LayerMask.NameToLayer("Platform"))
        {
            valid = false;
        }

        // OR-ing keeps a platform contact from being undone by another collider touching in the
        // same step.
        stayed = stayed || valid;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        exited = true;
    }
}
