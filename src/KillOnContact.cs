using UnityEngine;

public class KillOnContact : MonoBehaviour
{
    public bool isDisabled = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>() != null && !isDisabled)
        {
            // Velocity is zeroed before respawn so the player does not carry momentum to the spawn
            // point.
            other.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            Player.Death();
        }
    }
}
