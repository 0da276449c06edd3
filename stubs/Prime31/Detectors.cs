// Replaces Prime31's TouchKitLite: tap, double tap and swipe detectors on the first live touch.
using System;
using UnityEngine;

namespace Prime31
{
    public class TapInfo
    {
        public Vector2 Position;
    }

    [Flags]
    public enum SwipeDirection
    {
        Left = 1,
        Right = 2,
        Up = 4,
        Down = 8,
        Horizontal = Left | Right,
        Vertical = Up | Down
    }

    // Remembers where and when the first live touch began, and hands on how it ended.
    public abstract class TLKDetector : MonoBehaviour
    {
        private bool Began;
        private Vector2 StartPosition;
        private float StartTime;

        protected virtual void Update()
        {
            if (TouchKitLite.instance.liveTouches.Count > 0)
            {
                TKLTouch touch = TouchKitLite.instance.liveTouches[0];
                if (touch.phase == TouchPhase.Began)
                {
                    Began = true;
                    StartPosition = touch.position;
                    StartTime = Time.time;
                }
                else if (Began && touch.phase == TouchPhase.Ended)
                {
                    Began = false;
                    Ended(touch.position, touch.position - StartPosition, Time.time - StartTime);
                }
            }
        }

        protected abstract void Ended(Vector2 position, Vector2 move, float duration);
    }

    public class TLKTapDetector : TLKDetector
    {
        public float MaxDistance = 40;
        public float MaxTime = .5f;
        public float DoubleTapTime = .3f;
        public event Action<TapInfo> onTapDetected;
        public event Action<TapInfo> onDoubleTapDetected;
        private TapInfo HeldTap;
        private float HeldTime;

        protected override void Update()
        {
            if (HeldTap != null && Time.time - HeldTime > DoubleTapTime)
            {
                Release();
            }
            base.Update();
        }

        protected override void Ended(Vector2 position, Vector2 move, float duration)
        {
            if (move.magnitude > MaxDistance || duration > MaxTime)
            {
                return;
            }
            TapInfo tap = new TapInfo { Position = position };
            if (HeldTap != null && (position - HeldTap.Position).magnitude <= MaxDistance)
            {
                HeldTap = null;
                onDoubleTapDetected?.Invoke(tap);
                return;
            }
            Release();
            HeldTap = tap;
            HeldTime = Time.time;
        }

        private void Release()
        {
            if (HeldTap != null)
            {
                TapInfo tap = HeldTap;
                HeldTap = null;
                onTapDetected?.Invoke(tap);
            }
        }
    }

    public class TLKSwipeDetector : TLKDetector
    {
        public float MinDistance = 50;
        public float MaxTime = 1;
        public event Action<SwipeDirection> onSwipeDeteced;

        protected override void Ended(Vector2 position, Vector2 move, float duration)
        {
            if (move.magnitude > MinDistance && duration <= MaxTime)
            {
                bool horizontal = Mathf.Abs(move.x) > Mathf.Abs(move.y);
                onSwipeDeteced?.Invoke(horizontal ? (move.x > 0 ? SwipeDirection.Right : SwipeDirection.Left) : (move.y > 0 ? SwipeDirection.Up : SwipeDirection.Down));
            }
        }
    }
}
