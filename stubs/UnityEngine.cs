// Stand-in for Unity's engine (UnityEngine): only the members that the game's scripts and the host
// call, each doing the plain work. It draws nothing and has no physics; the host in example/ runs
// the scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;
        bool destroyed;

        // A copy of a GameObject with a copy of each of its components, placed at position and rotation.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var source = (GameObject)original;
            var copy = new GameObject(source.name) { tag = source.tag };
            foreach (var c in source.components) {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            GameObject.clones.Add(copy);
            return copy;
        }

        public static void Destroy(Object obj) { obj.destroyed = true; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object {
        // Every copy made by Instantiate, for the host to find what a scene has spawned.
        public static List<GameObject> clones = new List<GameObject>();
        public List<Component> components = new List<Component>();
        public Transform transform = new Transform();
        public string tag = "";

        public GameObject(string name) { this.name = name; }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    }

    public class Component : Object {
        public GameObject gameObject;
        public AudioSource audio => GetComponent(typeof(AudioSource)) as AudioSource;
        public GUIText guiText => GetComponent(typeof(GUIText)) as GUIText;
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform {
        public Vector3 position;
        Quaternion _rotation = Quaternion.identity;

        // Unity keeps a transform's rotation normalized.
        public Quaternion rotation {
            get => _rotation;
            set {
                float m = MathF.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
                _rotation = new Quaternion(value.x / m, value.y / m, value.z / m, value.w / m);
            }
        }

        // Rotates by Euler angles in degrees about the object's own axes.
        public void Rotate(float xAngle, float yAngle, float zAngle) {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // Rotates the vector: q v q*.
        public static Vector3 operator *(Quaternion q, Vector3 v) {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees) {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Matrix4x4 {
        Vector3 translation, scale;
        Quaternion rotation;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { translation = pos, rotation = q, scale = s };

        public Vector3 MultiplyPoint(Vector3 p) {
            var r = rotation * new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            return new Vector3(r.x + translation.x, r.y + translation.y, r.z + translation.z);
        }
    }

    public class GUIStyle { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class Collider : Component { }

    public class GUIText : Behaviour {
        public string text = "";
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public static class GUI {
        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
        // The host's mouse click for this frame, in screen pixels from the top left, and the
        // buttons drawn, with their rects on the screen.
        public static Vector3? click;
        public static List<(string name, Rect rect)> drawn = new List<(string, Rect)>();

        public static bool Button(Rect position, Texture image, GUIStyle style) {
            Vector3 a = matrix.MultiplyPoint(new Vector3(position.x, position.y, 0));
            Vector3 b = matrix.MultiplyPoint(new Vector3(position.x + position.width, position.y + position.height, 0));
            drawn.Add((image.name, new Rect(a.x, a.y, b.x - a.x, b.y - a.y)));
            return click is Vector3 c && c.x >= a.x && c.x < b.x && c.y >= a.y && c.y < b.y;
        }
    }

    // Kept in the plain key=value text file PlayerPrefs.txt in the working directory.
    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static string Get(string key) => Prefs.TryGetValue(key, out var v) ? v : "0";

        static void Set(string key, IFormattable value) {
            Prefs[key] = value.ToString(null, CultureInfo.InvariantCulture);
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key) { int.TryParse(Get(key), CultureInfo.InvariantCulture, out int v); return v; }
        public static float GetFloat(string key) { float.TryParse(Get(key), CultureInfo.InvariantCulture, out float v); return v; }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteAll() {
            prefs = new Dictionary<string, string>();
            File.Delete(FileName);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application {
        public static int targetFrameRate;
        public static RuntimePlatform platform;
        // The scene asked for during a frame; the host loads it after the frame.
        public static string levelToLoad;
        public static void LoadLevel(string name) { levelToLoad = name; }
    }

    public static class Screen {
        public static int width, height, sleepTimeout;
    }

    public static class Input {
        // Set by the host: the Horizontal axis (arrow keys) and the device's tilt.
        public static float horizontal;
        public static Vector3 acceleration;
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    }

    public static class Time {
        public static float deltaTime => 1f / Application.targetFrameRate;
        public static float timeScale = 1;
    }

    public static class Random {
        static System.Random random = new System.Random();
        // The upper bound is excluded, as in Unity's int version.
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
