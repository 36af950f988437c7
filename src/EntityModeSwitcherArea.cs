/*
 * Sets the switcher to mode 1 when Area reports unlocked and 0 otherwise, listening only while
 * enabled.
 */
using UnityEngine;

public class EntityModeSwitcherArea : MonoBehaviour {

    public EntityModeSwitcher Switcher;
    public Area Area;

    void OnEnable()
    {
        if (Area != null)
        {
            Area.OnUnlocked += OnUnlock;
        }
    }
    void OnDisable()
    {
        if (Area != null)
        {
            Area.OnUnlocked -= OnUnlock;
        }
    }
    void OnUnlock(bool _b)
    {
        Switcher.Mode = (_b) ? 1 : 0;
    }
}
