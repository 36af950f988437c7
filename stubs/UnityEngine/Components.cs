// Stand-in for Unity's built-in components, services and attributes (not Unity itself). Rendering,
// animation and particles are not rebuilt: they keep the state that the scripts set and read.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static bool isPlaying { get { return Engine.IsPlaying; } }
        internal static void Log(object _message, LogType _type)
        {
            if (_type != LogType.Log) Console.Error.WriteLine(_type + ": " + _message);
            logMessageReceived?.Invoke(Convert.ToString(_message), "", _type);
        }
    }

    public static class Debug
    {
        public static void Log(object _message) { Application.Log(_message, LogType.Log); }
        public static void LogWarning(object _message) { Application.Log(_message, LogType.Warning); }
        public static void LogError(object _message) { Application.Log(_message, LogType.Error); }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Here the first active and enabled camera is returned whatever its tag; Unity returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Engine.behaviours.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); } }
        public TransparencySortMode transparencySortMode;
        public DepthTextureMode depthTextureMode = DepthTextureMode.Depth;
    }

    public class Animator : Behaviour
    {
        public void CrossFade(string _stateName, float _transitionDuration) { }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true here, and nothing plays; Unity returns false when the component has no clip
        /// of that name.
        /// </summary>
        public bool Play(string _animation) { return true; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// A shader of any name is made here; Unity returns null when no shader of that name is
        /// found.
        /// </summary>
        public static Shader Find(string _name) { return new Shader { name = _name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(Shader _shader) { name = _shader.name; }
    }

    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    /// <summary>
    /// A play lasts one second; no particles are drawn.
    /// </summary>
    public class ParticleSystem : Component
    {
        float endTime = -1;
        public bool isPlaying { get { return Time.time < endTime; } }
        public void Play() { endTime = Time.time + 1f; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string _tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string _header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type _requiredComponent) { m_Type0 = _requiredComponent; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
