using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovements : MonoBehaviour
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
    /// Moves the camera forward by distance over 50 frames, one fiftieth each frame, e.g. 10 units
    /// as 0.2 per frame.
    /// </summary>
    public IEnumerator MoveForward(float distance)
    {
        for(int i = 0; i < 50; i++)
        {
            transform.position += transform.forward * distance / 50;
            yield return null;
        }
    }
}
