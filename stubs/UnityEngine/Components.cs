// Part of the Unity engine stand-in: the built-in components the scripts use. Animator and
// AudioSource record what they are told (no renderer or sound device is rebuilt); Camera converts
// between screen, viewport and world for an orthographic view; 2D physics knows circle colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Animator : Behaviour
    {
        readonly List<string> m_Calls = new List<string>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        // What the scripts told this animator, in order (for example "Play:Idle", "SetTrigger:Shake").
        public IReadOnlyList<string> calls => m_Calls;

        public static int StringToHash(string name)
        {
            // The id comes from string.GetHashCode, which .NET randomises per process, so ids
            // change between runs, unlike Unity's StringToHash, which gives the same id every run.
            int hash = name.GetHashCode();
            Host.s_AnimatorHashes[hash] = name;
            return hash;
        }

        static string Name(int id) => Host.s_AnimatorHashes.TryGetValue(id, out string name) ? name : id.ToString();

        public void Play(string stateName) => m_Calls.Add("Play:" + stateName);
        public void Update(float deltaTime) => m_Calls.Add("Update:" + deltaTime);
        public void SetTrigger(string name) => m_Calls.Add("SetTrigger:" + name);
        public void SetTrigger(int id) => SetTrigger(Name(id));
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) { m_Bools[name] = value; m_Calls.Add("SetBool:" + name + "=" + value); }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Mute;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        /// <summary>
        /// Play sets isPlaying even with no clip, and it stays true until Stop or Pause, unlike
        /// Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; isPaused = false; }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
    }

    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                var cameras = FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).ToList();
                // With no active camera tagged MainCamera this falls back to the first active
                // camera, unlike Unity, which returns null.
                return cameras.FirstOrDefault(c => c.gameObject.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2f * m_OrthographicSize * aspect,
                               p.y + (position.y - 0.5f) * 2f * m_OrthographicSize, p.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / (2f * m_OrthographicSize * aspect) + 0.5f,
                               (position.y - p.y) / (2f * m_OrthographicSize) + 0.5f, position.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        internal virtual float Reach => 0f;
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override float Reach => m_Radius;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only CircleCollider2D has a size here; any other Collider2D is tested as a point at its
        /// offset, unlike Unity, which uses each collider's shape.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0
                && Vector2.Distance(point, (Vector2)c.transform.position + c.offset) <= radius + c.Reach);
    }
}
