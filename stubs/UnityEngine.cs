// Stand-in for the Unity engine (UnityEngine, UnityEngine.Playables, UnityEngine.SceneManagement), which cannot run
// here: only the members that src/ calls, and what the example host needs to do the engine's and the scene file's
// part. Nothing is drawn and no sound is played: objects, transforms, rays, input, animators and audio keep plain state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using StbImageWriteSharp;

#pragma warning disable CS0660, CS0661 // Object's == and != stand for the engine's, as Equals does not
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Gone => destroyed;

        // A destroyed object compares equal to null, as in the engine.
        static bool IsNull(Object obj) => (object)obj == null || obj.Gone;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // The clone keeps the original's name, tag and components (their fields copied, each on the clone).
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned here: a component given as the original leaves
            // source null and throws, unlike Unity, which clones the component's object and
            // returns the copy of the component.
            var source = original as GameObject;
            var clone = new GameObject(source.name) { tag = source.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
                clone.Adopt(component.Copy());
            return clone as T;
        }

        public static void Destroy(Object obj)
        {
            // Destroyed at once, so the object compares equal to null on the next line, unlike
            // Unity, which destroys it only after the current Update loop.
            obj.destroyed = true;
            if (obj is GameObject gameObject) GameObject.scene.Remove(gameObject);
        }

        // For the host: a fresh world, with nothing in the scene and the engine's statics as at the app's start.
        public static void NewWorld()
        {
            GameObject.scene.Clear();
            Input.touches = new Touch[0];
            Input.keys = new KeyCode[0];
            Screen.sleepTimeout = 0;
            Application.hasQuit = false;
            AndroidJavaObject.calls.Clear();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Adopt(new T());

        internal Component Adopt(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal static List<GameObject> Live() => scene.Where(g => g.activeInHierarchy).ToList();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(g => g.tag == tag).ToArray();

        // Calls the method of that name on each script of this object, with the value where it takes one.
        public void SendMessage(string methodName, object value = null)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(s => s.Call(methodName, value)).ToList();
            if (receivers.Count == 0) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal override bool Gone => destroyed || gameObject.destroyed;
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the script's method of that name at once.
        public void Invoke(string methodName, float time) => Call(methodName, null);

        // Steps the coroutine to its end.
        public void StartCoroutine(IEnumerator routine)
        {
            // Every yielded value, waits and nested routines included, is passed over rather than
            // waited on or stepped, unlike Unity, which resumes the routine frame by frame.
            while (routine.MoveNext()) { }
        }

        internal bool Call(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null) return false;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public enum Space { World, Self }

    // World position and rotation; setting the parent keeps the world position.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) =>
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public Vector3 normalized => this * (1 / (float)Math.Sqrt(Dot(this, this)));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Turns about z, then x, then y (degrees).
        public static Quaternion Euler(float x, float y, float z) => About(0, 1, 0, y) * About(1, 0, 0, x) * About(0, 0, 1, z);

        static Quaternion About(float ax, float ay, float az, float degrees)
        {
            var sin = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(ax * sin, ay * sin, az * sin, (float)Math.Cos(degrees * Math.PI / 360));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();

        // A pinhole ray from the camera's pose through the screen point (origin bottom-left; vertical field of view).
        public Ray ScreenPointToRay(Vector3 position)
        {
            var tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            var sideways = (2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            var upwards = (2 * position.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(sideways, upwards, 1));
        }
    }

    // The collider that the scene gives an object: a sphere about its position, scaled with it.
    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        // The nearest live object whose collider the ray meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (var gameObject in GameObject.Live())
            {
                var sphere = gameObject.GetComponent<SphereCollider>();
                if (sphere == null) continue;
                var scale = gameObject.transform.localScale;
                var radius = sphere.radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
                var toCentre = gameObject.transform.position - ray.origin;
                var along = Vector3.Dot(toCentre, ray.direction);
                var apartSquared = Vector3.Dot(toCentre, toCentre) - along * along;
                if (apartSquared > radius * radius) continue;
                var distance = along - (float)Math.Sqrt(radius * radius - apartSquared);
                if (distance >= 0 && distance <= hitInfo.distance)
                    hitInfo = new RaycastHit { transform = gameObject.transform, distance = distance };
            }
            return hitInfo.transform != null;
        }
    }

    public enum TouchPhase { Began, Moved }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    // What the host set for this frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static KeyCode[] keys = new KeyCode[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    // A phone held upright.
    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        public readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // No renderer draws the screen here: what it copies from it is blank, as the pixels already are.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    public class AudioClip : Object { }

    // No sound device: a source plays from Play until Stop.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        public float length, normalizedTime;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public float length = 1; // seconds of the state's clip, as the scene gives it
        float normalizedTime;

        public void Rebind() => normalizedTime = 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = length, normalizedTime = normalizedTime };
        /// <summary>
        /// Always false here, unlike Unity, where a running transition makes it true.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        // The host calls it each frame.
        public void Update(float deltaTime)
        {
            if (enabled) normalizedTime += deltaTime * speed / length;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class AsyncOperation
    {
        public bool isDone => true;
    }

    // What a coroutine yields to go on once the frame is drawn; StartCoroutine steps past it at once.
    public class WaitForEndOfFrame { }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Stopped, Playing, Paused }

    // Plays on awake, as the scene's directors do.
    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; } = PlayState.Playing;
        public void Play() => state = PlayState.Playing;
        public void Stop() => state = PlayState.Stopped;
        public void Pause() { if (state == PlayState.Playing) state = PlayState.Paused; }
        public void Resume() { if (state == PlayState.Paused) state = PlayState.Playing; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Scene files are not written: loading one makes its name the active scene's, and is done at once.
    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            active.name = sceneName;
            return new AsyncOperation();
        }
    }
}
