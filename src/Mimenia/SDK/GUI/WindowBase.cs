using System;
using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// A window that lies inactive under GUIManager until it is opened.
    /// </summary>
    public class WindowBase : MonoBehaviour
    {
        [Flags]
        public enum WindowSettings
        {
            None = 0,
            ManualCloseOnly = 1,
            NoCloseallOnOpen = 2,
            HideDarkBack = 4,
            TransparentBack = 8,
            HideMainUI = 16,
            ForcedCloseAllWindows = 32,
        }

        public WindowSettings settings;

        /// <summary>
        /// Opens the window of type T, closing the others unless its settings say not to, and shows
        /// the backdrop behind it by its settings.
        /// </summary>
        public static T Open<T>() where T : WindowBase
        {
            var window = GUIManager.Instance.GetComponentsInChildren<T>(true).First();
            if (!window.settings.IsNoCloseallOnOpen())
            {
                GUIManager.Instance.CloseAllWindows(window.settings.ForcedCloseAllWindows());
            }
            window.gameObject.SetActive(true);
            if (window.settings.IsTransparentBack())
            {
                WindowBackground.ShowTransparent(window);
            }
            else if (!window.settings.IsHideDarkBack())
            {
                WindowBackground.Show(true, window);
            }
            return window;
        }

        public virtual void OnClose()
        {
            gameObject.SetActive(false);
            if (!GUIManager.Instance.AnyWindowsOpened(false, false))
            {
                WindowBackground.Close();
            }
        }
    }
}
