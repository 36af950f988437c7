using UnityEngine;

/// <summary>
/// Turns its object to face the main camera every frame.
/// </summary>
public class Billboard : MonoBehaviour
{
    void Update()
    {
        if (Camera.main != null)
        {
            ApplyBillboardRotation(transform, Camera.main, false, false, false);
        }
    }

    /// <summary>
    /// Gives _target the camera's rotation; a kept axis keeps _target's own angle.
    /// </summary>
    public static void ApplyBillboardRotation(Transform _target, Camera _camera, bool _keepX, bool _keepY, bool _keepZ)
    {
        var angles = _camera.transform.rotation.eulerAngles;
        var own = _target.rotation.eulerAngles;
        _target.rotation = Quaternion.Euler(_keepX ? own.x : angles.x, _keepY ? own.y : angles.y, _keepZ ? own.z : angles.z);
    }
}
