// Stand-in for UnityEngine's built-in components and engine services that the game's scripts call:
// 2D bodies and colliders, camera, renderers and materials, particles, Animator, audio, Time,
// Screen, Application, PlayerPrefs, Resources, JsonUtility, GUILayout and the inspector attributes.
// Visual and audio values are only kept; bodies move by velocity and gravity (no collision
// detection: StandIn.Host delivers contacts), Animator states advance in time, PlayerPrefs and
// persistentDataPath live in the folder named by the GAME_DATA_DIR environment variable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        public Vector2 velocity { get; set; }
        public float gravityScale = 1;
        public bool isKinematic;
        [NonSerialized] int contacts;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        /// <summary>
        /// The body jumps to the target at once here, whereas Unity moves it there during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 target) => position = target;

        /// <summary>A delivered collision stops the body like a contact; while a contact lasts it
        /// does not sink.</summary>
        internal void Contact(string phase)
        {
            // Every entering contact zeroes the whole velocity here, unlike Unity, where a contact
            // removes only the motion into the surface and the body can slide along it.
            if (phase == "Enter") { contacts++; velocity = Vector2.zero; }
            else if (phase == "Exit" && contacts > 0) contacts--;
        }

        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            // Gravity is a fixed (0, -9.81) times gravityScale here, not read from the project's
            // physics settings as in Unity.
            velocity += gravity * gravityScale * dt;
            if (contacts > 0 && velocity.y < 0) velocity = new Vector2(velocity.x, 0);
            position += velocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.SceneObjects())
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>Orthographic projection looking along +z.</summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;

        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
        public void SetVector(string property, Vector4 value) => vectors[property] = value;
        public Vector4 GetVector(string property) => vectors.TryGetValue(property, out Vector4 v) ? v : default;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Renderers keep what the game sets; material is this renderer's own copy, made on
    /// first use, as in Unity.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    /// <summary>Plays for duration seconds of game time, or until Stop when it loops.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; } = 10;
        public float duration = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public bool isPlaying => playing && (loop || Time.time - startTime < duration);
        public bool isStopped => !isPlaying;
        /// <summary>
        /// Play starts here even when the object is inactive, unlike Unity, where a particle system
        /// on an inactive object does not play.
        /// </summary>
        public void Play() { playing = true; startTime = Time.time; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state == name;
    }

    /// <summary>Every state is a placeholder clip of one second; normalizedTime counts the plays.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;
        string state;
        float normalizedTime;

        /// <summary>Switches to the state; playing the state already playing goes on with it.</summary>
        public void Play(string stateName)
        {
            if (state == stateName) return;
            state = stateName;
            normalizedTime = 0;
        }
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };

        void Update()
        {
            if (state != null) normalizedTime += Time.deltaTime * speed;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true here until Stop or Pause, even after a non-looping clip would
            // have ended, unlike Unity, where it turns false when such a clip finishes.
            isPlaying = true;
            Host.Played.Add((this, clip, volume));
        }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) => Host.Played.Add((this, oneShot, volume * volumeScale));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 here, unlike Unity, which reports the real window or
        /// display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The folder named by GAME_DATA_DIR, else one under the user's local data.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string dir && dir != string.Empty
                ? dir
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath and written on every change.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, float> floats = new Dictionary<string, float>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, float> Floats
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    floats = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, float>();
                }
                return floats;
            }
        }

        public static bool HasKey(string key) => Floats.ContainsKey(key);
        public static float GetFloat(string key, float defaultValue = 0) => Floats.TryGetValue(key, out float v) ? v : defaultValue;
        /// <summary>
        /// Each SetFloat writes the file at once here, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Floats[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(floats));
        }
    }

    /// <summary>Returns what the host registered under the path (StandIn.Host.AddResource).</summary>
    public static class Resources
    {
        public static Object Load(string path) => Host.LoadResource(path);
    }

    /// <summary>Public fields, as Unity's serializer writes them, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Public read-write properties are written here too and private SerializeField fields are
        /// not, unlike Unity's JsonUtility, which writes serializable fields only, including
        /// private ones marked SerializeField.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>Labels drawn in OnGUI are kept in StandIn.Host.GuiLabels for the frame.</summary>
    public static class GUILayout
    {
        public static void Label(string text) => Host.GuiLabels.Add(text);
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam.WorldToScreenPoint(worldPoint);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
