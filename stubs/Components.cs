// Stand-in for the game engine, not the engine itself: the components, input, saved settings and
// application calls that the scripts use, doing their plain work. There is no renderer and no
// sound device: sprites, lights and sounds only hold their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The camera on the object tagged MainCamera.
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// In this stub any name can be set, and a name never set reads false; Unity only knows the
        /// parameters of the animator controller and warns on others.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Only the name and a length of lengthSamples / frequency are kept here. Channels and
        /// stream are ignored and there is no sample data, unlike Unity's clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public float spatialBlend;
        public bool isPlaying { get; private set; }
        float played;
        bool oneShot;

        public void Play() { isPlaying = true; played = 0; }
        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; played = 0; }

        // A sound that does not loop ends with its clip.
        void Update()
        {
            if (!isPlaying || loop) return;
            played += Time.deltaTime * Mathf.Abs(pitch);
            if (clip != null && played < clip.length) return;
            isPlaying = false;
            if (oneShot) Destroy(gameObject);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var source = new GameObject("One shot audio").AddComponent<AudioSource>();
            source.transform.position = position;
            source.clip = clip;
            source.spatialBlend = 1;
            source.oneShot = true;
            source.Play();
        }
    }

    /// <summary>
    /// These have no settings at all in this stub, unlike Unity's filter and reverb zone, which
    /// carry cutoff and reverb values.
    /// </summary>
    public class AudioLowPassFilter : Behaviour { }

    public class AudioReverbZone : Behaviour { }

    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public bool isKinematic;

        public Vector2 position { get => transform.position; set => MovePosition(value); }
        /// <summary>
        /// The move happens at once here; Unity's MovePosition applies it during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        internal Rigidbody2D body => GetComponentInParent<Rigidbody2D>();

        /// <summary>
        /// Every collider is read as a box, scaled by its parents but with no offset and no
        /// rotation, unlike Unity.
        /// </summary>
        internal (float minX, float minY, float maxX, float maxY) Box()
        {
            Vector3 c = transform.position, s = transform.localScale;
            for (Transform p = transform.parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
            Vector2 size = ((BoxCollider2D)this).size;
            float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
            return (c.x - hx, c.y - hy, c.x + hx, c.y + hy);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    /// <summary>
    /// Plain overlap physics: no forces. Once a frame every pair of enabled colliders on active
    /// objects that touch (within contactOffset), where one has a simulated body and neither the pair
    /// nor their layers are ignored, gets Enter on the first frame, Stay after and Exit when they
    /// part; a trigger on either side makes them the trigger messages. Between two solid colliders a
    /// simulated body that is not kinematic is first moved out along the contact normal, half each
    /// when both are.
    /// </summary>
    public static class Physics2D
    {
        const float contactOffset = 0.01f;
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) => Ignore(ignoredLayers, layer1, layer2, ignore);

        public static void IgnoreCollision(Collider2D a, Collider2D b) => IgnoreCollision(a, b, true);

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore) => Ignore(ignored, a, b, ignore);

        static void Ignore<T>(HashSet<(T, T)> pairs, T a, T b, bool ignore)
        {
            if (ignore) { pairs.Add((a, b)); pairs.Add((b, a)); }
            else { pairs.Remove((a, b)); pairs.Remove((b, a)); }
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void Simulate()
        {
            var colliders = Engine.SceneObjects().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var bodies = colliders.ToDictionary(c => c, c => c.body);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    // Any simulated body, kinematic or not, is enough here, so kinematic bodies
                    // get collision messages against static and kinematic colliders; Unity sends
                    // those only with full kinematic contacts.
                    bool simulated = (ra != null && ra.simulated) || (rb != null && rb.simulated);
                    if (!simulated || a.gameObject == b.gameObject || (ra != null && ra == rb) || ignored.Contains((a, b))
                        || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    var p = a.Box();
                    var q = b.Box();
                    if (p.minX < q.maxX + contactOffset && q.minX < p.maxX + contactOffset && p.minY < q.maxY + contactOffset && q.minY < p.maxY + contactOffset)
                    {
                        now.Add((a, b));
                        if (!a.isTrigger && !b.isTrigger) Separate(a, ra, b, rb);
                    }
                }
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "Exit");
            touching = now;
        }

        static bool Moves(Rigidbody2D body) => body != null && body.simulated && !body.isKinematic;

        static void Separate(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb)
        {
            if ((ra != null && !ra.simulated) || (rb != null && !rb.simulated) || !(Moves(ra) || Moves(rb))) return;
            var (normal, depth) = Contact(a, b);
            if (depth <= 0) return;
            float share = Moves(ra) && Moves(rb) ? depth / 2 : depth;
            if (Moves(ra)) ra.transform.position += (Vector3)(normal * share);
            if (Moves(rb)) rb.transform.position -= (Vector3)(normal * share);
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Tell(pair.a, pair.b, phase, trigger);
            Tell(pair.b, pair.a, phase, trigger);
        }

        static void Tell(Collider2D self, Collider2D other, string phase, bool trigger)
        {
            if (self.gameObject.destroyed || !self.gameObject.activeInHierarchy) return;
            object message = other;
            if (!trigger)
                message = new Collision2D { gameObject = other.gameObject, collider = other, contacts = new[] { new ContactPoint2D { normal = Contact(self, other).normal } } };
            foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>())
                Engine.Message(m, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", message);
        }

        // The normal from the other collider toward this one, on the axis of least overlap, and that overlap.
        static (Vector2 normal, float depth) Contact(Collider2D self, Collider2D other)
        {
            var p = self.Box();
            var q = other.Box();
            float overlapX = Math.Min(p.maxX, q.maxX) - Math.Max(p.minX, q.minX);
            float overlapY = Math.Min(p.maxY, q.maxY) - Math.Max(p.minY, q.minY);
            if (overlapX < overlapY) return (new Vector2(p.minX + p.maxX >= q.minX + q.maxX ? 1 : -1, 0), overlapX);
            return (new Vector2(0, p.minY + p.maxY >= q.minY + q.maxY ? 1 : -1), overlapY);
        }
    }

    /// <summary>Buttons held, axes and joystick names are set by the start for each frame.</summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joysticks = new string[0];

        /// <summary>
        /// A name never set reads as not held, or 0 for an axis, with no smoothing; Unity throws
        /// for a button or axis missing from its input settings.
        /// </summary>
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
        public static bool GetButtonUp(string name) => !held.Contains(name) && before.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static string[] GetJoystickNames() => (string[])joysticks.Clone();

        /// <summary>What the player holds during the next frame.</summary>
        public static void SetFrame(IEnumerable<string> buttons, Dictionary<string, float> axisValues)
        {
            before = held;
            held = new HashSet<string>(buttons);
            axes = new Dictionary<string, float>(axisValues);
        }

        public static void SetJoystickNames(params string[] names) => joysticks = names;
    }

    /// <summary>Kept in a plain file of key=value lines, so it lasts from one run to the next.</summary>
    public static class PlayerPrefs
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        public static string file
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Every set rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;

        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and the process goes on, whereas a Unity player closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active, pending = -1;

        /// <summary>The start hands in what builds each scene of the build list.</summary>
        public static Action<int> builder;
        public static int sceneCountInBuildSettings { get; set; }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // The scene is built at the end of the frame, the old one gone.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending < 0) return;
            Engine.Load(pending);
        }

        internal static void Build(int index)
        {
            pending = -1;
            active = index;
            builder(index);
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasRenderer : Component
    {
        Color color = Color.white;
        public void SetColor(Color c) => color = c;
        public Color GetColor() => color;
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        int fades;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        // The canvas renderer's colour reaches the target after that many seconds; a new fade ends the last.
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
            StartCoroutine(Fade(canvasRenderer.GetColor(), targetColor, duration, ++fades));

        System.Collections.IEnumerator Fade(Color from, Color to, float duration, int fade)
        {
            for (float t = Time.deltaTime; fade == fades; t += Time.deltaTime)
            {
                canvasRenderer.SetColor(t >= duration ? to : Color.Lerp(from, to, t / duration));
                if (t >= duration) yield break;
                yield return null;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Any value is kept here; Unity's Slider clamps it between minValue and maxValue, 0 and 1
        /// by default.
        /// </summary>
        public float value;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>A camera image effect; with no renderer here it only holds its values and enabled flag.</summary>
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float intensity;
    }
}
