using UnityEngine;

public class FollowObject : MonoBehaviour
{
    public GameObject obj;
    private Vector3 deviation;
    // Start is called before the first frame update
    void Start()
    {
        deviation = transform.position - obj.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // The start offset is reapplied in obj's axes: x along right, y along up, z along forward.
        Vector3 dev = deviation.x * obj.transform.right + deviation.y * obj.transform.up + deviation.z * obj.transform.forward;
        transform.position = obj.transform.position + dev;
    }
}
