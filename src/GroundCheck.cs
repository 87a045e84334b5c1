/*
 * Sets a static grounded flag while this trigger overlaps any collider on layer 3 and clears it
 * when one leaves.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    public static bool isGrounded;

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.gameObject.layer == 3)
        {
            isGrounded = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.gameObject.layer == 3)
        {
            isGrounded = false;
        }
    }
}
