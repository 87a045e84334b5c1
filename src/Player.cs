using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set at Start; Respawn moves the player back here and clears every jump flag.
    /// </summary>
    public static Vector3 spawn;
    private static GameObject player;
    private static Jump jump;

    // Start is called before the first frame update
    void Start()
    {
        player = gameObject;
        spawn = transform.position;
        jump = GetComponent<Jump>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void Death()
    {
        Respawn();
    }

    private static void Respawn()
    {
        // Velocity is not reset here; KillOnContact zeroes it before calling Death.
        player.transform.position = spawn;
        Jump.isJumping = false;
        Jump.isJumpPreview = false;
        Jump.isPossessing = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Layer 7 hazards kill, except the one held in Jump.startingObjObstacle.
        if(other.gameObject.layer == 7 && other.gameObject != Jump.startingObjObstacle)
        {
            Death();
        }
    }
}
