// Stand-in for the Unity engine (UnityEngine): transforms, math types, time, input, screen, camera,
// assets and the plain components (animator, physics bodies, sound). Nothing is rendered or
// simulated: values are kept, and what a device would show or play is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return mParent; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }

        public Vector3 position
        {
            // Only the parents' offsets are added in this stub, so a parent's scale never moves a
            // child, while Unity's Transform.position also applies every parent's rotation and
            // scale.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            mParent?.mChildren.Remove(this);
            mParent = newParent;
            newParent?.mChildren.Add(this);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>Bottom left, top left, top right, bottom right: position ± size / 2.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 p = position, h = new Vector3(sizeDelta.x / 2, sizeDelta.y / 2, 0);
            fourCornersArray[0] = new Vector3(p.x - h.x, p.y - h.y, p.z);
            fourCornersArray[1] = new Vector3(p.x - h.x, p.y + h.y, p.z);
            fourCornersArray[2] = new Vector3(p.x + h.x, p.y + h.y, p.z);
            fourCornersArray[3] = new Vector3(p.x + h.x, p.y - h.y, p.z);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size { get { return new Vector2(width, height); } }
        public override string ToString() { return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")"; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        private static readonly System.Random sRandom = new System.Random();
        /// <summary>Integers: max exclusive. Floats: max inclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, whereas Unity reports the size of the actual screen
        /// or window.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>The touch screen: the host presses, moves and releases.</summary>
    public static class Input
    {
        private static bool sHeld, sDown, sUp;
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Only button 0 can ever read as pressed in this stub, whereas Unity also reports buttons
        /// 1 and 2 for the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && sDown; }
        public static bool GetMouseButton(int button) { return button == 0 && sHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && sUp; }

        public static void SetMouseButton(bool pressed)
        {
            sDown |= pressed && !sHeld;
            sUp |= !pressed && sHeld;
            sHeld = pressed;
        }

        internal static void EndFrame() { sDown = sUp = false; }
        internal static void Reset() { sHeld = sDown = sUp = false; mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.sObjects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>The identity: world units are screen points here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size from a PNG header; false for data that is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            // This stub reads only the size from the header and gives false for JPG data, whereas
            // Unity's LoadImage decodes PNG or JPG data into the texture's pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored in this stub, whereas in Unity they choose the area
            // of the texture the sprite shows and its pivot point.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class AudioClip : Object { }

    /// <summary>The sound device: each clip played is printed.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void Stop() { Console.WriteLine("[sound] stop"); }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("[sound] play " + (oneShot == null ? "(no clip)" : oneShot.name)); }
    }

    /// <summary>Animations are not played; each call is recorded in history.</summary>
    public class Animator : Behaviour
    {
        public List<string> history = new List<string>();
        public void Play(string stateName) { history.Add("Play " + stateName); }
        public void SetBool(string name, bool value) { history.Add("SetBool " + name + " " + value); }
        public void SetTrigger(string name) { history.Add("SetTrigger " + name); }
    }

    public class SpriteRenderer : Behaviour { }

    /// <summary>No physics runs: gravity is kept and each force recorded.</summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public List<Vector2> forces = new List<Vector2>();
        public void AddForce(Vector2 force) { forces.Add(force); }
    }

    public class TargetJoint2D : Behaviour
    {
        public Vector2 target;
    }

    public class Collider2D : Behaviour { }

    /// <summary>A contact, built by the host.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }

        public Collision2D(Collider2D collider, Vector2 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }
    }
}
