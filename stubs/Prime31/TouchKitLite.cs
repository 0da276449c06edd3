// Replaces Prime31's TouchKitLite: the engine's touches, one TKLTouch kept per finger.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class TKLTouch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;

        public TKLTouch(int fingerId)
        {
            this.fingerId = fingerId;
        }
    }

    public class TouchKitLite : MonoBehaviour
    {
        public static TouchKitLite instance;
        public List<TKLTouch> liveTouches = new List<TKLTouch>();
        private Dictionary<int, TKLTouch> Fingers = new Dictionary<int, TKLTouch>();

        private void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            liveTouches.Clear();
            foreach (Touch input in Input.touches)
            {
                TKLTouch touch;
                if (!Fingers.TryGetValue(input.fingerId, out touch))
                {
                    touch = Fingers[input.fingerId] = new TKLTouch(input.fingerId);
                }
                touch.deltaPosition = input.phase == TouchPhase.Began ? Vector2.zero : input.position - touch.position;
                touch.position = input.position;
                touch.phase = input.phase;
                liveTouches.Add(touch);
            }
        }
    }
}
