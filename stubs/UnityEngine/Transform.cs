// Stand-in for Unity's Transform and value types (not Unity itself): positions and rotations are
// computed for real from the parent chain.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public Vector3 TransformPoint(Vector3 _point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, _point);
            return parentT == null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            var local = Quaternion.Inverse(localRotation) * ((parentT == null ? _point : parentT.InverseTransformPoint(_point)) - localPosition);
            var s = localScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform _parent) { SetParent(_parent, true); }
        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            if (ReferenceEquals(_parent, parentT)) return;
            var pos = position;
            var rot = rotation;
            var was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = _parent;
            _parent?.children.Add(this);
            if (_worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.ActiveChanged(gameObject, was);
        }
        /// <summary>
        /// A root transform reports sibling index 0 and ignores SetSiblingIndex in this stub,
        /// whereas Unity keeps an order among a scene's root objects too.
        /// </summary>
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }
        public void SetSiblingIndex(int _index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(System.Math.Clamp(_index, 0, parentT.children.Count), this);
        }

        public void Translate(float _x, float _y, float _z) { Translate(new Vector3(_x, _y, _z), Space.Self); }
        public void Translate(Vector3 _translation, Space _space) { position += _space == Space.World ? _translation : rotation * _translation; }
        public void Rotate(float _x, float _y, float _z) { Rotate(new Vector3(_x, _y, _z), Space.Self); }
        public void Rotate(Vector3 _euler, Space _space)
        {
            if (_space == Space.Self) localRotation = localRotation * Quaternion.Euler(_euler);
            else rotation = Quaternion.Euler(_euler) * rotation;
        }
    }

    /// <summary>
    /// RectTransform adds nothing to Transform here, unlike Unity's, which adds anchors, pivot and
    /// size members.
    /// </summary>
    public class RectTransform : Transform { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float _x, float _y) { x = _x; y = _y; }
        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float _x, float _y) : this(_x, _y, 0) { }
        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }
        public static bool operator ==(Vector3 _a, Vector3 _b) { var d = _a - _b; return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }
        public override bool Equals(object _other) { return _other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }

        public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) { return _a + (_b - _a) * System.Math.Clamp(_t, 0f, 1f); }
        public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
        N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }
        static Quaternion From(N.Quaternion _q) { return new Quaternion(_q.X, _q.Y, _q.Z, _q.W); }

        /// <summary>
        /// Unity's order: Z first, then X, then Y.
        /// </summary>
        public static Quaternion Euler(float _x, float _y, float _z)
        {
            const float rad = Mathf.PI / 180f;
            return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, _y * rad) * N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, _x * rad) * N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, _z * rad));
        }
        public static Quaternion Euler(Vector3 _euler) { return Euler(_euler.x, _euler.y, _euler.z); }
        /// <summary>
        /// This stub gives angles from -180 to 180, with x limited to -90 to 90, whereas Unity's
        /// eulerAngles reports each angle in the range 0 to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                const float deg = 180f / Mathf.PI;
                float ax = (float)System.Math.Asin(System.Math.Clamp(2 * (w * x - y * z), -1f, 1f));
                float ay = (float)System.Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float az = (float)System.Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(ax * deg, ay * deg, az * deg);
            }
        }
        public static Quaternion Inverse(Quaternion _q) { return From(N.Quaternion.Inverse(_q.n)); }
        public static Quaternion operator *(Quaternion _a, Quaternion _b) { return From(_a.n * _b.n); }
        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            var r = N.Vector3.Transform(new N.Vector3(_v.x, _v.y, _v.z), _q.n);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float _r, float _g, float _b) : this(_r, _g, _b, 1f) { }
        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color Lerp(Color _a, Color _b, float _t)
        {
            _t = System.Math.Clamp(_t, 0f, 1f);
            return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
        }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;
        public static float Max(float _a, float _b) { return System.Math.Max(_a, _b); }
        public static int Max(int _a, int _b) { return System.Math.Max(_a, _b); }
        public static float Min(float _a, float _b) { return System.Math.Min(_a, _b); }
        public static float Ceil(float _f) { return (float)System.Math.Ceiling(_f); }
        public static float Pow(float _f, float _p) { return (float)System.Math.Pow(_f, _p); }
        public static float Sin(float _f) { return (float)System.Math.Sin(_f); }
        public static float Log(float _f, float _p) { return (float)System.Math.Log(_f, _p); }
        public static float Sqrt(float _f) { return (float)System.Math.Sqrt(_f); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int _seed) { generator = new System.Random(_seed); }
        public static int Range(int _min, int _max) { return _max <= _min ? _min : generator.Next(_min, _max); }
        /// <summary>
        /// The upper bound is never returned here, whereas Unity's float Range can return max
        /// itself.
        /// </summary>
        public static float Range(float _min, float _max) { return _min + (float)generator.NextDouble() * (_max - _min); }
    }
}
