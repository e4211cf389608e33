// Stand-in for Unity's input, camera and screen (UnityEngine.Input, Touch, TouchPhase, Camera, Screen):
// mouse button 0 and touch 0 driven by the host through StandIn.Pointer, an orthographic (or
// perspective) camera projection on a 1080 x 1920 screen. Plain, written from how the scripts call it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        internal Vector2 pos;
        internal TouchPhase ph;
        public Vector2 position => pos;
        public TouchPhase phase => ph;
    }

    public static class Input
    {
        static Vector3 mousePos = Vector3.zero;
        static bool held, down, up;
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => mousePos;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();

        /// <summary>Called by the engine at the start of each frame: the next pointer state the host set
        /// becomes this frame's state (Down on the first frame held, Up on the frame released).</summary>
        internal static void BeginFrame()
        {
            StandIn.Pointer.State s = StandIn.Pointer.Next();
            bool wasHeld = held;
            Vector2 before = mousePos;
            held = s.held;
            mousePos = new Vector3(s.x, s.y, 0);
            down = held && !wasHeld;
            up = !held && wasHeld;
            if (!held && !up) { touchList = new Touch[0]; return; }
            Vector2 delta = down ? Vector2.zero : (Vector2)mousePos - before;
            TouchPhase phase = down ? TouchPhase.Began : up ? TouchPhase.Ended
                : delta.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
            touchList = new[] { new Touch { pos = mousePos, ph = phase } };
        }
    }

    public static class Screen
    {
        static int screenWidth = 1080, screenHeight = 1920;
        static int sleep = -2;
        public static int width => screenWidth;
        public static int height => screenHeight;
        /// <summary>SleepTimeout.NeverSleep (-1) or SleepTimeout.SystemSetting (-2).</summary>
        public static int sleepTimeout { get => sleep; set => sleep = value; }
    }

    /// <summary>A camera: orthographic by default in this stand-in (the host may switch to perspective).
    /// Screen pixels map to the view through the camera transform's position and rotation.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in StandIn.Engine.Live<Camera>())
                    if (c && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // The camera-space direction through a viewport point, scaled so that its z is 1 (perspective), or
        // the camera-space offset on the plane z = 0 (orthographic).
        Vector3 ViewDir(float vx, float vy)
        {
            float nx = vx * 2f - 1f, ny = vy * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(nx * t * aspect, ny * t, 1f);
        }

        Vector3 CameraToWorld(Vector3 local) => transform.position + transform.rotation * local;

        Vector3 ViewportToWorld(Vector3 v)
        {
            Vector3 d = ViewDir(v.x, v.y);
            return CameraToWorld(orthographic ? new Vector3(d.x, d.y, v.z) : d * v.z);
        }

        /// <summary>z of the screen point is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            ViewportToWorld(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));

        Ray ViewportRay(Vector3 v)
        {
            Vector3 d = ViewDir(v.x, v.y);
            Vector3 fwd = transform.rotation * Vector3.forward;
            if (orthographic) return new Ray(CameraToWorld(new Vector3(d.x, d.y, nearClipPlane)), fwd);
            return new Ray(CameraToWorld(d * nearClipPlane), transform.rotation * d);
        }

        public Ray ScreenPointToRay(Vector3 p) => ViewportRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));

        /// <summary>x, y from 0 to 1 across the view; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            if (orthographic)
                return new Vector3((l.x / (orthographicSize * aspect) + 1f) * 0.5f, (l.y / orthographicSize + 1f) * 0.5f, l.z);
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3((l.x / (z * t * aspect) + 1f) * 0.5f, (l.y / (z * t) + 1f) * 0.5f, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}

namespace StandIn
{
    /// <summary>Typed input from the host: mouse button 0 and touch 0 at screen pixels (origin bottom
    /// left). Each call queues one state; every frame takes the next queued state (or keeps the last),
    /// so Press then Release gives a Down frame and then an Up frame.</summary>
    public static class Pointer
    {
        internal struct State { public bool held; public float x, y; }

        // Never changed in place: every call stores a new list.
        static List<State> queue = new List<State>();
        static State last = new State();

        public static void Press(float x, float y) => Push(new State { held = true, x = x, y = y });
        public static void Move(float x, float y) => Push(new State { held = Last.held, x = x, y = y });
        public static void Release() { State l = Last; Push(new State { held = false, x = l.x, y = l.y }); }

        static State Last => queue.Count > 0 ? queue[queue.Count - 1] : last;
        static void Push(State s) => queue = new List<State>(queue) { s };

        internal static State Next()
        {
            if (queue.Count == 0) return last;
            last = queue[0];
            queue = queue.GetRange(1, queue.Count - 1);
            return last;
        }
    }
}
