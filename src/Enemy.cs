using UnityEngine;

public class Enemy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hides this enemy when the player leaves its trigger while this enemy is the possessed
    /// object.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        //if an enemy still touches the ground after the player left the possessed object, hides it
        if (other.GetComponent<Player>() != null && Jump.possessed == gameObject)
        {
            gameObject.SetActive(false);
        }
    }
}
