// Stand-in for the Unity engine's services, assets, rendering and physics components, written from this
// project's callers: there is no renderer, sound or physics simulation here. Not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, timeScale = 1;
        internal const float fixedDeltaTime = 0.02f;
    }

    // The host sets the input; a button's release reads as GetMouseButtonUp in the next frame run.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool[] held = new bool[3], heldBefore = new bool[3], released = new bool[3];

        public static float GetAxis(string axisName_)
        {
            float value;
            return axes.TryGetValue(axisName_, out value) ? value : 0;
        }
        public static bool GetMouseButton(int button_)
        {
            return held[button_];
        }
        public static bool GetMouseButtonUp(int button_)
        {
            return released[button_];
        }
        public static void setAxis(string axisName_, float value_)
        {
            axes[axisName_] = value_;
        }
        public static void setMouseButton(int button_, bool down_)
        {
            held[button_] = down_;
        }
        internal static void nextFrame()
        {
            for (int i = 0; i < held.Length; i++)
            {
                released[i] = heldBefore[i] && !held[i];
                heldBefore[i] = held[i];
            }
        }
        internal static void reset()
        {
            axes.Clear();
            held = new bool[3];
            heldBefore = new bool[3];
            released = new bool[3];
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public static class Application
    {
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static bool isWebPlayer;
        public static bool hasQuit;     // read by the host, which then stops running frames

        public static void Quit()
        {
            hasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message_)
        {
            Console.WriteLine(message_);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity;
    }

    // This stand-in keeps no preferences of its own.
    public static class PlayerPrefs
    {
        public static void Save()
        {
        }
    }

    public enum CursorMode { Auto }

    // There is no pointer to draw here.
    public static class Cursor
    {
        public static void SetCursor(Texture2D texture_, Vector2 hotspot_, CursorMode cursorMode_)
        {
        }
    }

    // Bilinear is the default, so a point filter shows where it was set.
    public enum FilterMode { Bilinear, Point }

    public class Texture2D : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;

        public Texture2D(int width_, int height_)
        {
            width = width_;
            height = height_;
        }
        // Reads the size from a PNG's header; the pixels are not decoded.
        public bool LoadImage(byte[] data_)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data_.Length < 24 || !data_.Take(8).SequenceEqual(signature)) return false;
            width = data_[16] << 24 | data_[17] << 16 | data_[18] << 8 | data_[19];
            height = data_[20] << 24 | data_[21] << 16 | data_[22] << 8 | data_[23];
            return true;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled); }
        }
        // Orthographic: the screen's height spans twice orthographicSize around the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position_)
        {
            float unit = orthographicSize * 2 / Screen.height;
            return transform.position + new Vector3((position_.x - Screen.width / 2f) * unit, (position_.y - Screen.height / 2f) * unit, position_.z);
        }
    }

    public class Canvas : Behaviour
    {
        // Nothing is laid out here.
        public static void ForceUpdateCanvases()
        {
        }
    }

    // A screen point in pixels is the world point (x, y) in the canvas plane.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect_, Vector2 screenPoint_, Camera cam_, out Vector3 worldPoint_)
        {
            worldPoint_ = new Vector3(screenPoint_.x, screenPoint_.y, rect_.position.z);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect_, Vector2 screenPoint_, Camera cam_, out Vector2 localPoint_)
        {
            localPoint_ = screenPoint_ - (Vector2)rect_.position;
            return true;
        }
    }

    // Only AddForce acts: velocity changes by force times the fixed step over mass; nothing moves on its own.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force_)
        {
            velocity = (Vector3)velocity + (Vector3)force_ * (Time.fixedDeltaTime / mass);
        }
    }

    public class BoxCollider2D : Behaviour
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    // Made by the host when it reports a collision (Host.reportCollision).
    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public class HideInInspector : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header_)
        {
        }
    }
}
