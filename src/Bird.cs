/*
 * Moves a Rigidbody object back and forth, or round in a loop, through waypoints: its own start
 * position followed by the positions of the assigned transforms. Each physics step checks whether
 * the current waypoint is reached; if so it picks the next index, turns to face that point and
 * sets its velocity toward it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour
{
    public float speed = 10;

    [SerializeField] public List<Transform> transforms;
    public bool isCircle = false;

    /// <summary>
    /// Filled once in Start; index 0 is the object's own start position, so the first FixedUpdate
    /// already counts as arrived and heads for the first transform.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();

    private float posMargin = 0.2f;

    private int posIndex = 0;
    private int increment = 1;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        positions.Add(transform.position);
        for (int i = 0; i < transforms.Count; i++)
        {
            positions.Add(transforms[i].position);
        }

        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        //check if close to target
        if (IsCloseToPos())
        {
            GoToNextPos();
        }
    }

    private bool IsCloseToPos()
    {
        return (transform.position.x < positions[posIndex].x + posMargin) && (transform.position.x > positions[posIndex].x - posMargin) &&
                    (transform.position.y < positions[posIndex].y + posMargin) && (transform.position.y > positions[posIndex].y - posMargin) &&
                    (transform.position.z < positions[posIndex].z + posMargin) && (transform.position.z > positions[posIndex].z - posMargin);
    }

    private void GoToNextPos()
    {
        //und change targetIndex
        ChangeIndex();
        //change direction

        Quaternion targetRotation = Quaternion.LookRotation(positions[posIndex] - transform.position, transform.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 1);

        rb.velocity = transform.forward * speed;
    }

    //change the targetIndex
    private void ChangeIndex()
    {
        // With 3 waypoints and isCircle the order is 0,1,2,0,1...; without it the increment flips
        // at each end, giving 0,1,2,1,0,1.
        if(posIndex == positions.Count - 1)
        {
            if(isCircle)
                posIndex = -1;
            else
                increment = -increment;
        }

        if(!isCircle && increment == -1 && posIndex == 0)
        {
            increment = -increment;
        }
        posIndex += increment;
    }
}
