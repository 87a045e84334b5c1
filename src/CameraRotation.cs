using UnityEngine;

/// <summary>
/// Turns the parent pivot from mouse input, so the child camera orbits with it.
/// </summary>
public class CameraRotation : MonoBehaviour
{
    Vector3 _LocalRotation = Vector3.zero;
    Transform _XForm_Parent;

    void Start()
    {
        _XForm_Parent = transform.parent;
    }

    void Update()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        RotateCamera();
    }

    void RotateCamera()
    {
        // The angles accumulate, so the target rotation is absolute rather than a per-step change.
        _LocalRotation.x += Input.GetAxis("Mouse X") * Controls.sensitivity;
        _LocalRotation.y -= Input.GetAxis("Mouse Y") * Controls.sensitivity;

        // Clamp the y rotation to horizon and not flipping over at the top
        _LocalRotation.y = Mathf.Clamp(_LocalRotation.y, -89f, 89f);


        // Update the pivot and camera rotation acordingly
        Quaternion _PivotTargetRot = Quaternion.Euler(_LocalRotation.y, _LocalRotation.x, 0f);
        // Quaternion.Lerp clamps a factor of 10 to 1, so the pivot snaps straight to the target.
        _XForm_Parent.rotation = Quaternion.Lerp(_XForm_Parent.rotation, _PivotTargetRot, 10);

    }
}
