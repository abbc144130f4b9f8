// Stand-in for the Unity engine (UnityEngine): the camera, renderer, sound, 2D physics, input,
// console and Resources parts that DiabetesEight's scripts use. Nothing is drawn, and a sound is
// a line on the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic: orthographicSize is half the screen's height in world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Runtime.Active().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * unit, eye.y + (position.y - Screen.height / 2f) * unit, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixels = Screen.height / (2 * orthographicSize);
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) * pixels + Screen.width / 2f, (position.y - eye.y) * pixels + Screen.height / 2f, position.z - eye.z);
        }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    /// <summary>
    /// Plays by printing the clip and its volume, in place of a sound device.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log($"Sound: {clip?.name} at volume 1");

        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log($"Sound: {clip?.name} at volume {volumeScale}");
    }

    /// <summary>
    /// A box of the given size around its transform's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box's lower left and upper right corners in the world.
        /// </summary>
        internal (Vector2 Min, Vector2 Max) Box()
        {
            Vector2 centre = transform.position;
            return (centre - size * 0.5f, centre + size * 0.5f);
        }

        /// <summary>
        /// Boxes that only touch at an edge overlap.
        /// </summary>
        internal static bool Overlaps((Vector2 Min, Vector2 Max) a, (Vector2 Min, Vector2 Max) b)
        {
            return a.Min.x <= b.Max.x && a.Max.x >= b.Min.x && a.Min.y <= b.Max.y && a.Max.y >= b.Min.y;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;

        /// <summary>
        /// The other object of the pair.
        /// </summary>
        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Any two opposite corners of the area; a collider touching its edge counts.
        /// </summary>
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            var min = new Vector2(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y));
            var max = new Vector2(Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
            return Runtime.Colliders().Where(c => Collider2D.Overlaps(c.Box(), (min, max))).ToArray();
        }
    }

    public enum KeyCode
    {
        E,
        G,
        R,
        Y,
    }

    /// <summary>
    /// The player sets each frame's mouse and key state with Set.
    /// </summary>
    public static class Input
    {
        private static bool _buttonDown, _button, _buttonUp;
        private static KeyCode? _keyDown;

        public static Vector3 mousePosition { get; private set; }

        public static void Set(Vector3 mouse, bool buttonDown, bool button, bool buttonUp, KeyCode? keyDown)
        {
            mousePosition = mouse;
            _buttonDown = buttonDown;
            _button = button;
            _buttonUp = buttonUp;
            _keyDown = keyDown;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && _buttonDown;
        public static bool GetMouseButton(int button) => button == 0 && _button;
        public static bool GetMouseButtonUp(int button) => button == 0 && _buttonUp;
        public static bool GetKeyDown(KeyCode key) => _keyDown == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Holds the assets the player puts in each folder. Loading a component type from a folder of
    /// prefabs gives each prefab's component of that type.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, List<Object>> _folders = new Dictionary<string, List<Object>>();

        public static void Add(string folder, Object asset)
        {
            if (!_folders.ContainsKey(folder)) _folders[folder] = new List<Object>();
            _folders[folder].Add(asset);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (!_folders.TryGetValue(path, out List<Object> assets)) return new T[0];
            return assets.Select(a => a is GameObject prefab ? prefab.GetComponent<T>() : a as T).Where(a => a != null).ToArray();
        }

        internal static void Clear() => _folders.Clear();
    }
}
