using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Holds the windows and the backdrop below it.
    /// </summary>
    public class GUIManager : MonoBehaviour
    {
        public static GUIManager Instance { get; private set; }
        public Area SelectedArea { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Whether an open window counts: _closableOnly leaves out ManualCloseOnly windows,
        /// _withHiddenBack counts windows without a backdrop too.
        /// </summary>
        public bool AnyWindowsOpened(bool _closableOnly, bool _withHiddenBack)
        {
            return GetComponentsInChildren<WindowBase>().Any(w => !(_closableOnly && w.settings.IsManualCloseOnly()) && (_withHiddenBack || !w.settings.IsHideDarkBack()));
        }

        /// <summary>
        /// Closes the open windows; ManualCloseOnly ones stay unless exitGame.
        /// </summary>
        public void CloseAllWindows(bool exitGame)
        {
            foreach (var window in GetComponentsInChildren<WindowBase>())
            {
                if (exitGame || !window.settings.IsManualCloseOnly())
                {
                    window.OnClose();
                }
            }
        }

        public void OnAreaSelect(Area _area)
        {
            SelectedArea = _area;
        }
    }
}
