using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number shown over the map, such as the level a tap needs.
/// </summary>
public class SoaringText : MonoBehaviour
{
    public static SoaringText instance;
    public Text Label;

    void Awake()
    {
        instance = this;
    }

    public void Init(int _value)
    {
        Label.text = _value.ToString();
        Label.enabled = true;
    }
}
