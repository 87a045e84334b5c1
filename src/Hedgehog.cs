/*
 * Each physics step turns this object 0.3 degrees about the world up axis so that its back faces
 * the player in the horizontal plane, doing nothing within a 5 degree dead zone.
 */
using UnityEngine;

public class Hedgehog : MonoBehaviour
{
    private GameObject player;
    private float rotationSpeed = 0.3f;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>().gameObject;
    }

    void FixedUpdate()
    {
        //orientate towards player
        Vector3 dir = player.transform.position - transform.position;
        dir = new Vector3(dir.x, 0, dir.z);

        float ang = Vector3.SignedAngle(dir, -transform.forward, Vector3.up);
        if (ang > 5)
        {
            transform.Rotate(Vector3.up, -rotationSpeed);
            return;
        }
        if (ang < -5)
        {
            transform.Rotate(Vector3.up, rotationSpeed);
        }
    }
}
