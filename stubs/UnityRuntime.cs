// Stand-in for the Unity engine's runtime services (UnityEngine): time, input, screen, application,
// logging, shader globals, the camera, sphere physics, the animator, sprites, audio and rendering.
// The renderer draws nothing; the audio stand-in records what plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public Vector2 position; public TouchPhase phase; }

    /// <summary>The example sets the pointer and keys; down and up last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down, up;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static void SetMouse(bool pressed)
        {
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }

        internal static void EndFrame() => down = up = false;
        internal static void Clear() { held = down = up = false; keys.Clear(); mousePosition = Vector3.zero; }
        /// <summary>
        /// Only button 0 can read as pressed here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// No touch is ever present here, unlike Unity, which counts the fingers on a touch screen.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("No touch screen here.");
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1080 by 1920 here; Unity reports the real display or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;
        public static string persistentDataPath = ".";
    }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
                Console.Error.WriteLine(message);
        }
    }

    public static class Shader
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        static readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal static void Clear() { floats.Clear(); colors.Clear(); }
        public static void SetGlobalFloat(string name, float value) => floats[name] = value;
        public static float GetGlobalFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public static void SetGlobalColor(string name, Color value) => colors[name] = value;
        public static Color GetGlobalColor(string name) => colors.TryGetValue(name, out Color v) ? v : new Color(0, 0, 0, 0);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>An orthographic camera looking along +z; the main one is tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main =>
            Engine.FindAll<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Only the camera's position counts here, as if it were orthographic and unrotated; Unity
        /// also applies its rotation and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Screen.width * 2 - 1) * halfWidth, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3((d.x / halfWidth + 1) / 2 * Screen.width, (d.y / orthographicSize + 1) / 2 * Screen.height, d.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
    }

    public struct LayerMask { public int value; }

    public class SphereCollider : Behaviour
    {
        public float radius = .5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// Sweeps a sphere along the direction against the enabled sphere colliders on active
        /// objects; those it touches, the ones it starts inside included, nearest first.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (SphereCollider c in Engine.FindAll<SphereCollider>().Where(c => c.enabled))
            {
                Vector3 center = c.transform.position, m = origin - center;
                float colliderRadius = c.radius * Math.Abs(c.transform.lossyScale.x), reach = colliderRadius + radius;
                float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - reach * reach, t;
                if (q <= 0)
                    t = 0;
                else if (b > 0 || b * b - q < 0 || (t = -b - (float)Math.Sqrt(b * b - q)) > maxDistance)
                    continue;
                Vector3 at = origin + d * t;
                // For a collider the sweep starts inside, this stub gives distance 0 and a point
                // on the line from its centre to the start; Unity gives distance 0 and a zero
                // point.
                hits.Add(new RaycastHit { transform = c.transform, distance = t, point = center + (at - center) * (colliderRadius / reach) });
            }
            // Hits come sorted nearest first here; Unity leaves the order of the results
            // undefined.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>
        /// With radius 0 this still reports a collider holding the ray's origin, at distance 0;
        /// Unity's raycasts skip such a collider.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => SphereCastAll(ray.origin, 0, ray.direction, maxDistance);
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        internal string state;
        public bool IsName(string name) => name == state || name == "Base." + state;
    }

    /// <summary>
    /// Plays named states. Each lasts its entry in lengths (1 s if none) and, where next names one,
    /// goes on to that state when it ends, as the scene's controller would.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, float> lengths = new Dictionary<string, float>();
        public Dictionary<string, string> next = new Dictionary<string, string>();
        string state = "";
        float time;

        float Length(string s) => lengths.TryGetValue(s, out float l) ? l : 1;
        public void Play(string s) => Play(s, -1, 0);

        public void Play(string s, int layer, float normalizedTime)
        {
            state = s;
            time = normalizedTime * Length(s);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = state, normalizedTime = time / Length(state) };

        /// <summary>
        /// Never in a transition here; Unity reports true while it blends from one state to the
        /// next.
        /// </summary>
        public bool IsInTransition(int layer) => false;

        internal void Advance(float dt)
        {
            time += dt;
            if (time >= Length(state) && next.TryGetValue(state, out string n))
            {
                time -= Length(state);
                state = n;
            }
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class RenderTexture : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public static class Graphics
    {
        public static int blits;
        public static Material lastMaterial;

        /// <summary>Nothing is drawn; the pass and its material are counted.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            blits++;
            lastMaterial = mat;
        }
    }

    public class AudioClip : Object { }

    /// <summary>Records each clip it plays in <see cref="played"/>.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake;
        internal bool pending;

        public void Play()
        {
            pending = false;
            played.Add(clip?.name);
        }
    }

    public class AsyncOperation
    {
        readonly Action activate;
        bool allow = true;
        internal AsyncOperation(Action activate) { this.activate = activate; }
        public float progress => allow ? 1 : .9f;

        /// <summary>Loading stops at 0.9 while this is false; setting it true makes the scene.</summary>
        public bool allowSceneActivation
        {
            get => allow;
            set
            {
                if (value && !allow)
                    activate();
                allow = value;
            }
        }
    }
}
