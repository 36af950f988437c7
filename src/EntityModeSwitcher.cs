/*
 * Keeps one group of scene objects active: each ModeObjects entry lists the objects for one mode,
 * and Refresh enables those of the current Mode and disables all others. Setting Mode runs Refresh
 * only when the value changes.
 */
using UnityEngine;

public class EntityModeSwitcher : MonoBehaviour
{
    [SerializeField]
    [Candlelight.PropertyBackingField("Mode")]
    private int mode;
    public int Mode
    {
        get
        {
            return mode;
        }
        set
        {
            var oldMode = mode;
            mode = value;
            if (oldMode != value)
            {
                Refresh();
            }
        }
    }
    [System.Serializable]
    public class ObjectArray
    {
        public GameObject[] Objects = new GameObject[0];

        public GameObject this[int _i]
        {
            get
            {
                return Objects[_i];
            }
            set
            {
                Objects[_i] = value;
            }
        }
    }
    [SerializeField]
    public ObjectArray[] ModeObjects = new ObjectArray[0];

    public void Refresh()
    {
        // An out-of-range mode, such as 2 with two entries, logs a warning and leaves every object
        // as it was.
        if (Mode >= ModeObjects.Length || Mode < 0)
        {
            Debug.LogWarning("Mode " + Mode + " is not specified.");
            return;
        }
        for (int j = ModeObjects.Length - 1; j >= 0; j--)
        {
            for (int i = ModeObjects[j].Objects.Length - 1; i >= 0; i--)
            {
                GameObject mObject = ModeObjects[j][i];
                if (mObject != null)
                {
                    mObject.SetActive(j == Mode);
                }
            }
        }
    }
}
