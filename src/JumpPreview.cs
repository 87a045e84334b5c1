/*
 * While a jump preview is active, freezes the player, casts a ray along this object's forward
 * direction and turns the player toward the chosen target, storing the direction statically for
 * Jump.
 */
using UnityEngine;

public class JumpPreview : MonoBehaviour
{
    public static Vector3 jumpDirection;
    public static float maxDistance = 100;

    private GameObject player;
    private Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>().gameObject;
        rb = player.GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (Jump.isJumpPreview)
        {
            rb.velocity = Vector3.zero;
            FindClosestToCenter();
            player.transform.rotation = Quaternion.Slerp(player.transform.rotation, Quaternion.LookRotation(jumpDirection), 0.15f);
        }
    }

    private void FindClosestToCenter()
    {

        Vector3 center = transform.position + transform.forward * maxDistance;
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, maxDistance);
        // If no hit qualifies, the target stays the point maxDistance ahead; otherwise it is the
        // nearest hit not lying between this object and the player.
        float shortestDistFromCam = maxDistance;
        foreach(RaycastHit hit in hits)
        {
            if (!IsInBetween(hit.point, transform.position, player.transform.position))
            {
                float currDist = Vector3.Distance(transform.position, hit.point);
                if (currDist < shortestDistFromCam)
                {
                    center = hit.point;
                    shortestDistFromCam = currDist;
                }
            }
        }

        jumpDirection = (center - player.transform.position).normalized;
    }

    private bool IsInBetween(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // True when p1's projection onto the line p2–p3 falls strictly between p2 and p3.
        return (Vector3.Dot(p1 - p2, p3 - p2) > 0) && (Vector3.Dot(p1 - p3, p2 - p3) > 0);
    }
}
