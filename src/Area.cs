using System;
using UnityEngine;

/// <summary>
/// A part of the map around its object, Size wide; it is unlocked when the player opens it.
/// </summary>
public class Area : MonoBehaviour
{
    public event Action<bool> OnUnlocked;
    public int Level;
    public bool IsClickable = true;
    public Vector3 Size = new Vector3(10, 0, 10);
    public int Index { get; set; }

    [SerializeField]
    bool unlocked;
    public bool Unlocked
    {
        get
        {
            return unlocked;
        }
        set
        {
            if (unlocked == value)
            {
                return;
            }
            unlocked = value;
            if (OnUnlocked != null)
            {
                OnUnlocked(value);
            }
        }
    }

    public bool Contains(Vector3 _position)
    {
        var offset = _position - transform.position;
        return Math.Abs(offset.x) <= Size.x * 0.5f && Math.Abs(offset.z) <= Size.z * 0.5f;
    }
}
