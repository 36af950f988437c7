/*
 * Extension methods that each test one flag of a WindowBase.WindowSettings value. Each ANDs the
 * value with its flag and reports whether the result is positive, so other flags set alongside do
 * not affect the answer.
 */
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    public static class WindowSettingsHelper
    {
        public static bool IsManualCloseOnly(this WindowBase.WindowSettings _settings) { return (_settings & WindowBase.WindowSettings.ManualCloseOnly) > 0; }
        public static bool IsNoCloseallOnOpen(this WindowBase.WindowSettings _settings) { return (_settings & WindowBase.WindowSettings.NoCloseallOnOpen) > 0; }
        public static bool IsHideDarkBack(this WindowBase.WindowSettings _settings) { return (_settings & WindowBase.WindowSettings.HideDarkBack) > 0; }
        public static bool IsTransparentBack(this WindowBase.WindowSettings _settings) { return (_settings & WindowBase.WindowSettings.TransparentBack) > 0; }        
        public static bool IsHideMainUI(this WindowBase.WindowSettings _settings) { return (_settings & WindowBase.WindowSettings.HideMainUI) > 0; }
        /// <summary>
        /// Tests its flag the same way as the Is methods above, despite the different name.
        /// </summary>
        public static bool ForcedCloseAllWindows(this WindowBase.WindowSettings _settings) { return (_settings & WindowBase.WindowSettings.ForcedCloseAllWindows) > 0; }

    }
}
