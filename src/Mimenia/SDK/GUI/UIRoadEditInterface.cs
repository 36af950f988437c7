using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Road editing: while it is active and enabled, taps on the backdrop come here as points.
    /// </summary>
    public class UIRoadEditInterface : MonoBehaviour
    {
        public static UIRoadEditInterface Instance { get; private set; }
        public readonly List<Vector2> Points = new List<Vector2>();
        WindowBackground backdrop;

        void Awake()
        {
            Instance = this;
            backdrop = GUIManager.Instance.GetComponentsInChildren<WindowBackground>(true)[0];
        }

        void OnEnable()
        {
            backdrop.MapClick += Points.Add;
        }

        void OnDisable()
        {
            backdrop.MapClick -= Points.Add;
        }
    }
}
