/*
 * Handles leaping and possessing through static flags that the other movement scripts read: a jump
 * preview ends when the jump key is released, launching the player along JumpPreview's direction.
 * Touching a layer 6 trigger possesses that object, hiding the deer meshes and pinning the player
 * to it each frame until the next jump; touching layer 3 stops the jump.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{
    public static bool isJumping;
    public static bool isJumpPreview;
    public static bool isPossessing;

    public static GameObject possessed;
    public static GameObject startingObjObstacle;

    public GameObject cameraObj;

    private float jumpForce = 2;

    private Rigidbody rb;

    public GameObject deerMeshs;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isJumpPreview && Input.GetKeyUp(Controls.jump))
        {
            JumpToDirection();
        }

        if (isJumping)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(rb.velocity), 0.15f);
        }

        if (isPossessing)
        {
            if(Input.GetKeyDown(Controls.jump))
                isJumpPreview = true;

            transform.position = possessed.transform.position;
            rb.velocity = Vector3.zero;
        }
    }

    private void JumpToDirection()
    {
        isJumpPreview = false;
        isJumping = true;
        // jumpDirection is normalized, so at speed 5 the launch speed is 10.
        rb.velocity = JumpPreview.jumpDirection * GroundMovements.speed * jumpForce;

        if (isPossessing)
        {
            if (possessed.GetComponent<InsideObstacle>() != null)
                possessed.GetComponent<InsideObstacle>().ReactivateObstacle();
            possessed = null;
            deerMeshs.SetActive(true);
            isPossessing = false;
        }
    }

    public void Possess(GameObject possessedObj)
    {
        transform.position = possessedObj.transform.position;
        rb.velocity = Vector3.zero;

        possessed = possessedObj;
        if (possessedObj.GetComponent<InsideObstacle>() != null)
            startingObjObstacle = possessedObj.GetComponent<InsideObstacle>().Obstacle;
        deerMeshs.SetActive(false);
        isJumping = false;
        isPossessing = true;
    }

    private void Stop()
    {
        rb.velocity = Vector3.zero;
        isJumping = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 6)
        {
            Debug.Log(other.gameObject);
            Possess(other.gameObject);
        }

        if(other.gameObject.layer == 3)
        {
            Stop();
        }

    }


}
