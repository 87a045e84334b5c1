using UnityEngine;

/// <summary>
/// Once the player enters this trigger, the linked KillOnContact stays disabled; this class never
/// turns it back on.
/// </summary>
public class DeactivateKillOnContact : MonoBehaviour
{
    public KillOnContact killOnContact;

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
        if (other.GetComponent<Player>() != null)
        {
            killOnContact.isDisabled = true;
        }
    }
}
