// Stand-in for the Unity engine (not the engine itself): the built-in components and assets. Nothing
// is drawn or heard; each keeps the values set on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Acceleration = 5 }

    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    public enum AudioRolloffMode { Logarithmic, Linear }

    /// <summary>
    /// Moved once a frame by the host's physics step: no gravity and no collisions.
    /// </summary>
    public class Rigidbody : Component
    {
        [field: SerializeField] public Vector3 velocity { get; set; }
        [field: SerializeField] public Vector3 angularVelocity { get; set; }
        [field: SerializeField] public float maxAngularVelocity { get; set; } = 7f;
        [field: SerializeField] public float drag { get; set; }

        /// <summary>
        /// The torque is in local axes; as an acceleration it adds rotation * torque * dt.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.deltaTime;
        }

        internal void Step(float dt)
        {
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
            velocity *= Mathf.Max(0f, 1f - drag * dt);
            transform.position += velocity * dt;
            float radians = angularVelocity.magnitude * dt;
            if (radians > 0)
            {
                transform.rotation = Quaternion.AngleAxis(radians * 180f / Mathf.PI, angularVelocity) * transform.rotation;
            }
        }
    }

    public abstract class Collider : Component
    {
        [field: SerializeField] public bool isTrigger { get; set; }

        internal abstract bool Overlaps(Vector3 point, float radius);
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;

        internal override bool Overlaps(Vector3 point, float queryRadius)
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            return (transform.TransformPoint(center) - point).magnitude <= worldRadius + queryRadius;
        }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return EngineHost.Objects.OfType<Collider>().Where(c => !c._destroyed && c.gameObject.activeInHierarchy
                && (layerMask & (1 << c.gameObject.layer)) != 0
                && !(queryTriggerInteraction == QueryTriggerInteraction.Ignore && c.isTrigger)
                && c.Overlaps(position, radius)).ToArray();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return _floats.TryGetValue(nameID, out float value) ? value : 0f; }
    }

    public class Renderer : Component
    {
        private Material[] _materials;

        /// <summary>
        /// The renderer's own material instances, one unless set otherwise.
        /// </summary>
        public Material[] materials
        {
            get { return _materials ?? (_materials = new[] { new Material { name = name + " (Instance)" } }); }
            set { _materials = value; }
        }

        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// Art has no pixels here; a sprite is its name.
    /// </summary>
    public sealed class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Light : Behaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public float intensity { get; set; } = 1f;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;

        public int pixelWidth { get { return 1920; } }
        public int pixelHeight { get { return 1080; } }

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return EngineHost.Objects.OfType<Camera>().FirstOrDefault(c => !c._destroyed && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera"); }
        }

        /// <summary>
        /// A perspective projection: the point lies position.z units in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = 2f * position.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float width = height * pixelWidth / pixelHeight;
            Vector3 local = new Vector3((position.x / pixelWidth - 0.5f) * width, (position.y / pixelHeight - 0.5f) * height, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public float time { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool bypassEffects { get; set; }
        [field: SerializeField] public float panStereo { get; set; }
        [field: SerializeField] public float spread { get; set; }
        [field: SerializeField] public float spatialBlend { get; set; }
        [field: SerializeField] public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying { get; private set; }

        public void PlayDelayed(float delay)
        {
            isPlaying = true;
        }
    }
}
