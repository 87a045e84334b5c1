/*
 * Drives the player on the ground, moving relative to the camera's forward direction flattened
 * onto the surface below, with speed kept static so Jump can use it as launch strength. Each frame
 * speed is clamped to 5–15; then, when grounded and neither jumping nor previewing, a jump key
 * press starts the preview and Move applies key-driven velocity. When airborne, idle and almost
 * still, the player is tilted back toward the ground below.
 */
using UnityEngine;

public class GroundMovements : MonoBehaviour
{
    /// <summary>
    /// Grows by 0.03 per frame of held movement, so going from 5 to 15 takes 334 frames; turns take
    /// it down and releasing a key resets it to 5.
    /// </summary>
    public static float speed;

    private float minSpeed = 5;
    private float maxSpeed = 15;

    private float stickToGroundForce = 0.5f;

    public Transform cameraTransform;

    public Transform[] GroundChecks;

    private Rigidbody rb;

    private Vector3 groundNormal;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        ClampSpeed();
        if (GroundCheck.isGrounded && !Jump.isJumping && !Jump.isJumpPreview)
        {
            if (Input.GetKeyDown(Controls.jump))
            { 
                Jump.isJumpPreview = true;
            }

            Move();
        }

        //turn back on feet after falling    
        if (!GroundCheck.isGrounded && !Jump.isJumping && !Jump.isJumpPreview && !Jump.isPossessing)
        {
            if (rb.velocity.magnitude < 0.1f)
            {
                GetBackOnFeet();
            }
        }
    }

    private void ClampSpeed()
    {
        if (speed < minSpeed)
        {
            speed = minSpeed;
        } else if (speed > maxSpeed) {

            speed = maxSpeed;
        }

    }

    private void Move()
    {
        Vector3 dir = GetForwardDirection();

        // Only one key acts per frame, checked in the order forward, back, right, left; right and
        // left turn the camera direction 90 degrees about the ground normal.
        if (Input.GetKey(Controls.forward))
        {
            MoveToDirection(dir);
        } else if ( Input.GetKey(Controls.back))
        {
            dir = -dir;
            MoveToDirection(dir);
        } else if ( Input.GetKey(Controls.right))
        {
            dir = Quaternion.AngleAxis(90, groundNormal) * dir;
            MoveToDirection(dir);
        }
        else if(Input.GetKey(Controls.left))
        {
            dir = Quaternion.AngleAxis(-90, groundNormal) * dir;
            MoveToDirection(dir);
        } else if (Input.GetKeyUp(Controls.forward) || Input.GetKeyUp(Controls.back) ||
                    Input.GetKeyUp(Controls.right) || Input.GetKeyUp(Controls.left))
        {
            // Reached only when no movement key is held, so releasing one of several held keys
            // does not stop the player.
            speed = minSpeed;
            rb.velocity = new Vector3(0, 0, 0);
        }

        DecelerateAccordingToRotation(dir);
    }

    private Vector3 GetForwardDirection()
    {
        UpdateGroundNormal();

        Vector3 rawCamForward = cameraTransform.forward;

        Vector3 cameraForward = Vector3.ProjectOnPlane(rawCamForward, groundNormal);
        cameraForward = cameraForward.normalized;

        return cameraForward;
    }

    private void UpdateGroundNormal()
    {
        RaycastHit frontRay;
        Physics.Raycast(GroundChecks[0].position, -GroundChecks[0].up, out frontRay, 10, LayerMask.GetMask("Platform"));

        RaycastHit leftRay;
        Physics.Raycast(GroundChecks[1].position, -GroundChecks[1].up, out leftRay, 10, LayerMask.GetMask("Platform"));

        RaycastHit rightRay;
        Physics.Raycast(GroundChecks[2].position, -GroundChecks[2].up, out rightRay, 10, LayerMask.GetMask("Platform"));

        // Starts from the player's own up vector and adds the normal of each downward ray that
        // hits a platform within 10 units; a ray that misses leaves its hit transform null and
        // adds nothing.
        groundNormal = transform.up;

        if (frontRay.transform != null)
            groundNormal += frontRay.normal;

        if (leftRay.transform != null)
            groundNormal += leftRay.normal;

        if (rightRay.transform != null)
            groundNormal += rightRay.normal;

        Debug.DrawLine(transform.position, transform.position + groundNormal.normalized * 5, Color.red);

        groundNormal = groundNormal.normalized;
    }

    private void DecelerateAccordingToRotation(Vector3 newDirection)
    {
        float angleChange = Mathf.Abs(Vector3.SignedAngle(transform.forward, newDirection, Vector3.up));
        // A 90 degree difference between facing and new direction costs 5 speed, a 180 degree
        // reversal 10; ClampSpeed lifts the result back to at least 5 next frame.
        speed -= angleChange / 18;
    }

    private void MoveToDirection(Vector3 direction)
    {
        LookAt(direction);

        rb.velocity = direction * speed;
        speed += 0.03f;

        StickToTheGround();

    }

    private void LookAt(Vector3 direction)
    {
        // Tilts the up vector 15% of the way toward the ground normal, then turns 15% toward the
        // move direction, so both settle over several frames.
        transform.rotation = Quaternion.FromToRotation(transform.up, Vector3.Lerp(transform.up, groundNormal, 0.15f)) * transform.rotation;

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction, transform.up), 0.15f);
    }

    private void StickToTheGround()
    {
        rb.velocity += -groundNormal * stickToGroundForce;
    }

    private void GetBackOnFeet()
    {
        RaycastHit ray;
        Physics.Raycast(GroundChecks[1].position, Vector3.down, out ray, 10, LayerMask.GetMask("Platform"));

        if (ray.transform != null)
            transform.rotation = Quaternion.FromToRotation(transform.up, Vector3.Lerp(transform.up, ray.normal, 0.15f)) * transform.rotation;
    }
}
