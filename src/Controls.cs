using UnityEngine;

/// <summary>
/// Static bindings read by the movement, jump and camera scripts; sensitivity scales both mouse
/// axes.
/// </summary>
public class Controls : MonoBehaviour
{
    public static KeyCode jump = KeyCode.Space;
    public static KeyCode forward = KeyCode.Z;
    public static KeyCode back = KeyCode.S;
    public static KeyCode left = KeyCode.Q;
    public static KeyCode right = KeyCode.D;

    public static float sensitivity = 5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
