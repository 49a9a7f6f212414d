// Stand-in for the engine's touch input: the host queues touches for the next frame; a touch that
// begins on a collider sends OnMouseDown to its object and its end sends OnMouseUp, as the engine
// does for the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static List<Touch> queued = new List<Touch>(), current = new List<Touch>();
        static GameObject mouseDown;

        public static int touchCount { get { return current.Count; } }
        public static Touch[] touches { get { return current.ToArray(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        internal static void Reset() { queued.Clear(); current.Clear(); mouseDown = null; }

        /// <summary>The host's touch, seen by the scripts in the next frame.</summary>
        public static void Queue(Vector2 position, TouchPhase phase)
        {
            queued.Add(new Touch { fingerId = queued.Count, position = position, phase = phase });
        }

        internal static void BeginFrame()
        {
            current = queued;
            queued = new List<Touch>();
            if (current.Count == 0) return;
            var t = current[0];
            if (t.phase == TouchPhase.Began)
            {
                mouseDown = HitObject(t.position);
                mouseDown?.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (t.phase == TouchPhase.Ended && mouseDown != null)
            {
                var down = mouseDown;
                mouseDown = null;
                down.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            }
        }

        static GameObject HitObject(Vector2 screen)
        {
            foreach (var cam in Camera.allCameras)
                if (Physics.Raycast(cam.ScreenPointToRay(screen), out RaycastHit hit, float.PositiveInfinity) && hit.collider != null)
                    return hit.collider.gameObject;
            return null;
        }
    }
}
