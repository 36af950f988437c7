/*
 * A single shared backdrop image that sits directly behind whichever window or menu is shown,
 * fading in and out through a TweenAlpha component. The static entry points find the instance
 * among GUIManager's children when none is registered, then place and fade it. Clicking the
 * backdrop either closes all open windows or, while the road edit interface is active, raises
 * MapClick. Close fades it out in reverse and hides the image once the fade ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Mimenia.SDK.GUI
{
    [RequireComponent(typeof(Image))]
    public class WindowBackground : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Dark backdrop at 40% opacity; the transparent colour is used for clear backdrops and is
        /// restored after fade-out.
        /// </summary>
        private static Color shadow = new Color(0f, 0f, 0f, 0.4f);
        private static Color transparent = new Color(0f, 0f, 0f, 0f);

        private Image backImage;
        private TweenAlpha alphaTweener;

        public static WindowBackground Instance { get; private set; }

        /// <summary>
        /// Only the first instance claims Instance and caches its image, but every instance caches
        /// its tweener and sets a 0.2 second fade.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                backImage = GetComponent<Image>();
            }

            alphaTweener = GetComponent<TweenAlpha>();
            alphaTweener.duration = 0.2f;
        }

        public delegate void MapClickHandler(Vector2 worldPoint);
        public event MapClickHandler MapClick;

        /// <summary>
        /// Outside road editing, a click closes every open window and fades the backdrop out.
        /// During road editing, the click is forwarded to MapClick instead.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {         
            if (UIRoadEditInterface.Instance == null || !UIRoadEditInterface.Instance.isActiveAndEnabled)
            {
                if (GUIManager.Instance.AnyWindowsOpened(true, false))
                {
                    GUIManager.Instance.CloseAllWindows(exitGame: false);
                    Close();
                }
            }
            else
            {
                // Passes the pointer's screen position taken from the event data.
                MapClick(eventData.position);
            }
        }

        /// <summary>
        /// Показать подложку
        /// </summary>
        /// <param name="windowTransform">Перед кем показывать</param>
        /// <param name="black">Черная или обычная</param>
        public void Show(RectTransform windowTransform, bool black)
        {
            // A backdrop being reactivated restarts its tween from the beginning, so the fade
            // starts from the initial alpha.
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
                alphaTweener.ResetToBeginning();
            }

            backImage.enabled = true;
            backImage.color = black ? shadow : transparent;
            // Drops any pending Close callback; otherwise a fade-out started earlier could disable
            // the image after this fade-in.
            alphaTweener.onFinished = null;
            alphaTweener.PlayForward();

            // The backdrop must share the window's parent, because sibling order within that
            // parent decides draw order.
            Instance.transform.SetParent(windowTransform.parent);
            // The slot just before the window, so the backdrop draws directly behind it; the
            // window moves down one when the backdrop leaves a slot ahead of it.
            var index = windowTransform.GetSiblingIndex();
            // Example: backdrop at 2, window at 5. Removing the backdrop shifts the window to 4,
            // so the backdrop takes 4 and the window ends at 5.
            Instance.transform.SetSiblingIndex(Instance.transform.GetSiblingIndex() < index ? index - 1 : index);
        }

        /// <summary>
        /// Show dark background
        /// </summary>
        /// <param name="show">Show or hide</param>
        public static void Show(bool show, WindowBase window)
        {
            // Passing false fades the backdrop out. Otherwise the window gets a dark backdrop.
            if (show == false)
            {
                Close();
                return;
            }

            // Searches GUIManager's hierarchy, inactive objects included, and adopts the first
            // backdrop found. If there is none, nothing is shown.
            if (Instance == null)
            {
                var all = GUIManager.Instance.gameObject.GetComponentsInChildren<WindowBackground>(true);
                if (all != null && all.Length > 0)
                {
                    Instance = all[0];
                    Instance.backImage = Instance.gameObject.GetComponent<Image>();
                } else
                {
                    return;
                }
            }

            var rt = window.transform as RectTransform;
            Instance.Show(rt, true);
        }

        /// <summary>
        /// Same lookup as Show, but always gives a clear backdrop and has no hide option.
        /// </summary>
        public static void ShowTransparent(WindowBase window)
        {
            if (Instance == null)
            {
                var all = GUIManager.Instance.gameObject.GetComponentsInChildren<WindowBackground>(true);
                if (all != null && all.Length > 0)
                {
                    Instance = all[0];
                    Instance.backImage = Instance.gameObject.GetComponent<Image>();
                }
                else
                {
                    return;
                }
            }

            var rt = window.transform as RectTransform;
            Instance.Show(rt, false);
        }

        /// <summary>
        /// Menus always get the clear backdrop; false closes it as with windows.
        /// </summary>
        public static void Show(bool show, MenuBase menu)
        {
            if (show == false)
            {
                Close();
                return;
            }

            if (Instance == null)
            {
                var all = GUIManager.Instance.gameObject.GetComponentsInChildren<WindowBackground>(true);
                if (all != null && all.Length > 0)
                {
                    Instance = all[0];
                    Instance.backImage = Instance.gameObject.GetComponent<Image>();
                }
                else {
                    return;
                }
            }

            var rt = menu.transform as RectTransform;
            Instance.Show(rt, false);
        }

        /// <summary>
        /// This lookup also caches the tweener, which the fade-out needs. If no backdrop exists,
        /// nothing happens.
        /// </summary>
        public static void Close()
        {
            if (Instance == null)
            {
                var all = GUIManager.Instance.gameObject.GetComponentsInChildren<WindowBackground>(true);
                if (all != null && all.Length > 0)
                {
                    Instance = all[0];
                    Instance.backImage = Instance.gameObject.GetComponent<Image>();
                    Instance.alphaTweener = Instance.GetComponent<TweenAlpha>();
                } else
                {
                    return;
                }
            }

            // Replaces any earlier callback list. After the reverse fade, the image is disabled
            // and its colour reset, so the next Show starts clean.
            Instance.alphaTweener.onFinished = new List<EventDelegate>() { new EventDelegate(() => {
                Instance.backImage.enabled = false;
                Instance.backImage.color = transparent;
            }
            ) };
            Instance.alphaTweener.PlayReverse();
        }
    }
}
