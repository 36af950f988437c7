using UnityEngine;

public class ClickerObjectBase : MonoBehaviour
{
    /// <summary>
    /// Plays the named effect at _position; the effect object removes itself after a second.
    /// </summary>
    public static void PlayPuff(Vector3 _position, string _effect)
    {
        var puff = new GameObject(_effect);
        puff.transform.position = _position;
        puff.AddComponent<ParticleSystem>().Play();
        Destroy(puff, 1f);
    }
}
