using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// An element of the game's interface.
    /// </summary>
    public class GUIItem : MonoBehaviour
    {
    }
}
