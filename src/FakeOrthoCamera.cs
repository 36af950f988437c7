/*
 * Sets an attached camera to orthographic transparency sorting with no depth texture, then removes
 * itself once the game is playing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FakeOrthoCamera : MonoBehaviour {

    void Awake()
    {
        var cam = GetComponent<Camera>();
        if (cam != null)
        {
            cam.transparencySortMode = TransparencySortMode.Orthographic;
            cam.depthTextureMode = DepthTextureMode.None;
        }

        if (Application.isPlaying)
            Destroy(this);
    }
}
