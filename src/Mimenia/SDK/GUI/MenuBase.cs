using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// A menu that shows a clear backdrop behind it.
    /// </summary>
    public class MenuBase : MonoBehaviour
    {
    }
}
