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
        // Velocity is zeroed, the meshes shown and the possessed object and its obstacle let go,
        // so the deer respawns at rest and visible.
        player.transform.position = spawn;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        jump.deerMeshs.SetActive(true);
        Jump.isJumping = false;
        Jump.isJumpPreview = false;
        Jump.isPossessing = false;
        Jump.possessed = null;
        Jump.startingObjObstacle = null;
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
