using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InsideObstacle : MonoBehaviour
{
    public GameObject Obstacle;
    public Transform rayCastPos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ReactivateObstacle()
    {
        StartCoroutine(ReactivateObstacleCoroutine());
    }

    /// <summary>
    /// After half a second, clears Jump.startingObjObstacle only if it still holds this Obstacle,
    /// so a newer value is kept.
    /// </summary>
    private IEnumerator ReactivateObstacleCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        if(Jump.startingObjObstacle == Obstacle)
            Jump.startingObjObstacle = null; 
    }
}
