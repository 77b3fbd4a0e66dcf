// Stand-in for the Unity engine (not the engine itself): objects, game objects and components.
// The lifecycle, cloning and destroying live in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public Object()
        {
            EngineHost.Objects.Add(this);
        }

        public virtual string name { get { return _name; } set { _name = value; } }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return EngineHost.Instantiate(original, parent);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.Objects.OfType<T>().Where(o => o is Component c && !c._destroyed && c.gameObject.activeInHierarchy
                && (!(o is Behaviour b) || b.enabled)).ToArray();
        }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Equals here is plain reference equality, so through Equals a destroyed object does not
        /// equal null; Unity's Object.Equals compares the way == does and treats a destroyed object
        /// as equal to null.
        /// </summary>
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, typeof(Transform)) { }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            var transform = (Transform)EngineHost.Create(transformType);
            transform._gameObject = this;
            _components.Add(transform);
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) { EngineHost.SetActive(this, value); }

        public T AddComponent<T>() where T : Component { return (T)EngineHost.AddComponent(this, typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (component is T found) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

        /// <summary>
        /// Walks up every parent whether or not its GameObject is active; Unity's
        /// GetComponentInParent&lt;T&gt;() skips inactive GameObjects unless asked to include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        /// <summary>
        /// The stub gives enabled only a getter, unlike Unity, where setting it switches the
        /// behaviour on or off.
        /// </summary>
        public bool enabled { get { return _enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _live;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)EngineHost.CreateAsset(typeof(T), null); }
    }

    public class Transform : Component
    {
        [SerializeField] internal Vector3 _localPosition = Vector3.zero;
        [SerializeField] internal Quaternion _localRotation = Quaternion.identity;
        [SerializeField] internal Vector3 _localScale = Vector3.one;
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public int childCount { get { return _children.Count; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform GetChild(int index) { return _children[index]; }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        /// <summary>
        /// With worldPositionStays the stub restores world position and rotation but leaves local
        /// scale as it was, whereas Unity also adjusts local scale to keep the world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            EngineHost.ActivityChanged(gameObject, wasActive);
        }
    }

    public class RectTransform : Transform
    {
        [field: SerializeField] public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        [field: SerializeField] public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        [field: SerializeField] public Vector2 anchoredPosition { get; set; }
        [field: SerializeField] public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        [field: SerializeField] public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        private Rect ParentRect { get { return _parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

        /// <summary>
        /// The rectangle around the pivot, in this transform's own space.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentRect.size, anchorMax - anchorMin) + sizeDelta;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        /// <summary>
        /// Fills bottom-left, top-left, top-right, bottom-right in world space.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect parentRect = ParentRect;
            Vector2 anchor = parentRect.min + Vector2.Scale(parentRect.size, anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot));
            Vector3 pivotInParent = new Vector3(anchor.x + anchoredPosition.x, anchor.y + anchoredPosition.y, localPosition.z);
            Rect r = rect;
            Vector2[] local = { r.min, new Vector2(r.x, r.y + r.height), r.max, new Vector2(r.x + r.width, r.y) };
            for (int i = 0; i < 4; i++)
            {
                Vector3 inParent = pivotInParent + localRotation * Vector3.Scale(localScale, local[i]);
                corners[i] = _parent == null ? inParent : _parent.TransformPoint(inParent);
            }
        }
    }
}
