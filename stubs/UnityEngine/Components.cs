// Stand-in for Unity's built-in components and services that the scripts use: physics (colliders,
// raycasts, layers), the camera, the animator with hand IK, audio, rendering data, time, input,
// screen, player prefs, logging, scene loading and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Unity's built-in layers, then the game's own Camera1 and Camera2.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Camera1", "Camera2" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// Only BoxCollider overrides these two, so any other collider takes part in triggers as a
        /// single point at its position and is never hit by Physics.Raycast. Unity uses the real
        /// shape of every collider type.
        /// </summary>
        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
        internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        IEnumerable<Vector3> Corners()
        {
            for (int i = 0; i < 8; i++)
                yield return transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
        }

        internal override (Vector3 min, Vector3 max) Bounds()
        {
            var c = Corners().ToList();
            return (new Vector3(c.Min(p => p.x), c.Min(p => p.y), c.Min(p => p.z)),
                    new Vector3(c.Max(p => p.x), c.Max(p => p.y), c.Max(p => p.z)));
        }

        /// <summary>Slab test in the box's own space; a ray that starts inside the box does not hit it.</summary>
        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float near = 0f, far = float.MaxValue;
            distance = 0;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= os[i] > mins[i] && os[i] < maxs[i];
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return !inside && near <= far;
        }
    }

    public enum CollisionDetectionMode { Discrete, Continuous }

    /// <summary>Holds its settings; there is no gravity here.</summary>
    public class Rigidbody : Component
    {
        public CollisionDetectionMode collisionDetectionMode;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>The layer collision matrix: colliders on ignored layer pairs never meet.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }

        internal static bool Meet(int layer1, int layer2) => !ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        /// <summary>The nearest box on the mask's layers that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in Engine.SceneObjects().Where(g => g.Live && (layerMask & (1 << g.layer)) != 0)
                         .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled))
                if (c.Raycast(ray, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * d };
                }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public int cullingMask = -1;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        Vector3 ViewDirection(float sx, float sy)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            return new Vector3((2 * sx / Screen.width - 1) * tan * aspect, (2 * sy / Screen.height - 1) * tan, 1f);
        }

        /// <summary>Starts on the near plane and goes through the pixel.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 view = ViewDirection(pos.x, pos.y);
            return new Ray(transform.position + transform.rotation * (view * nearClipPlane), transform.rotation * view);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector3 edge = ViewDirection(Screen.width, Screen.height);
            return new Vector3((v.x / (v.z * edge.x) + 1) / 2 * Screen.width, (v.y / (v.z * edge.y) + 1) / 2 * Screen.height, v.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored: the screen point goes into the rect's local space as if it
            // were a world point, and the method always returns true. Unity casts the point
            // through the camera onto the rect's plane and returns false when it misses that
            // plane.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    /// <summary>Keeps its parameters; each frame it asks OnAnimatorIK for the hand goals, then moves the
    /// bones named RightHand and LeftHand from their rest pose toward the goals by the weights.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Vector3[] ikPosition = new Vector3[4];
        readonly Quaternion[] ikRotation = new Quaternion[4];
        readonly float[] positionWeight = new float[4], rotationWeight = new float[4];
        readonly Dictionary<Transform, (Vector3, Quaternion)> rest = new Dictionary<Transform, (Vector3, Quaternion)>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { ikPosition[(int)goal] = position; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { ikRotation[(int)goal] = rotation; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float weight) { positionWeight[(int)goal] = Mathf.Clamp01(weight); }
        public void SetIKRotationWeight(AvatarIKGoal goal, float weight) { rotationWeight[(int)goal] = Mathf.Clamp01(weight); }

        internal void IKPass()
        {
            Array.Clear(positionWeight, 0, 4);
            Array.Clear(rotationWeight, 0, 4);
            foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled && mb.started) Engine.Send(mb, "OnAnimatorIK", 0);
            Reach(Bone(transform, "RightHand"), AvatarIKGoal.RightHand);
            Reach(Bone(transform, "LeftHand"), AvatarIKGoal.LeftHand);
        }

        static Transform Bone(Transform t, string name)
        {
            foreach (Transform child in t.children)
            {
                Transform found = child.name == name ? child : Bone(child, name);
                if (found != null) return found;
            }
            return null;
        }

        void Reach(Transform bone, AvatarIKGoal goal)
        {
            if (bone == null) return;
            if (!rest.TryGetValue(bone, out var pose)) rest[bone] = pose = (bone.localPosition, bone.localRotation);
            bone.localPosition = pose.Item1;
            bone.localRotation = pose.Item2;
            int g = (int)goal;
            // Only the hand bone itself moves, straight toward the goal, and the arm stays where
            // it was. Unity's humanoid IK bends the whole arm so the hand reaches the goal.
            if (positionWeight[g] > 0) bone.position = Vector3.Lerp(bone.position, ikPosition[g], positionWeight[g]);
            if (rotationWeight[g] > 0) bone.rotation = Quaternion.Slerp(bone.rotation, ikRotation[g], rotationWeight[g]);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>Stand-in only: every clip started with PlayOneShot.</summary>
        public List<AudioClip> OneShots = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop, because no clip ever ends here. In Unity it turns false
        /// once a non-looping clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void SetTexture(string name, Texture value) { textures[name] = value; }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class ScriptableObject : Object { }

    public static class Time
    {
        /// <summary>
        /// This is always 1/60, whatever timeScale holds. In Unity deltaTime is scaled by
        /// timeScale, so a scale of 0 gives 0.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float time => (float)Engine.time;
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static bool anyKeyDown => Engine.keysDown.Count > 0;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in";
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Debug
    {
        /// <summary>Stand-in only: every message logged.</summary>
        public static List<string> Logged = new List<string>();
        public static void Log(object message)
        {
            Logged.Add(message?.ToString());
            Console.WriteLine(message);
        }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() { ints.Clear(); }
    }

    /// <summary>Its progress rises to done over four frames.</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly int startFrame = Engine.frame;
        public float progress => Math.Min(1f, (Engine.frame - startFrame) / 4f);
        public bool isDone => progress >= 1f;
    }

    public static class Application
    {
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string name)
        {
            // Only the name is recorded. Nothing is loaded, and the current scene keeps running
            // while the operation counts its four frames, unlike Unity, which replaces the scene
            // once loading is done.
            Engine.SceneRequested = name;
            return new AsyncOperation();
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are not written here: it records the scene asked for.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.SceneRequested = sceneName; }
    }
}
