// Stand-in for the Unity engine: transforms, a perspective camera, box colliders and UI parts.
using System;

namespace UnityEngine
{
    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class RectTransform : Transform
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public float fieldOfView = 60;

        public Camera()
        {
            // The camera built last becomes main, unlike Unity, where Camera.main is the first
            // enabled camera tagged MainCamera.
            main = this;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * View(position, 1));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * View(position, position.z);
        }

        // The point at the given depth in front of the camera, in the camera's own axes.
        private Vector3 View(Vector3 position, float depth)
        {
            float half = MathF.Tan(fieldOfView * MathF.PI / 360) * depth;
            return new Vector3((position.x * 2 / Screen.width - 1) * half * Screen.width / Screen.height, (position.y * 2 / Screen.height - 1) * half, depth);
        }
    }

    public class Collider : Component
    {
        public Vector3 size;

        /// <summary>
        /// Tests an axis-aligned box of this size centred on the transform's position and ignores
        /// its rotation, unlike Unity's colliders, which follow the rotation.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float near = 0;
            float far = maxDistance;
            for (int axis = 0; axis < 3; axis++)
            {
                float low = transform.position[axis] - size[axis] / 2 - ray.origin[axis];
                float high = low + size[axis];
                float step = ray.direction[axis];
                if (step == 0 && (low > 0 || high < 0))
                {
                    far = -1;
                }
                else if (step != 0)
                {
                    near = Math.Max(near, Math.Min(low / step, high / step));
                    far = Math.Min(far, Math.Max(low / step, high / step));
                }
            }
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * near };
            return near <= far;
        }
    }

    public class CanvasGroup : Behaviour
    {
        private float Alpha = 1;

        public float alpha
        {
            get { return Alpha; }
            set { Alpha = Math.Clamp(value, 0, 1); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }
}
