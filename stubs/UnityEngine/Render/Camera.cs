// Stand-in for UnityEngine (Unity engine core): Camera.
namespace UnityEngine
{
    /// <summary>A camera as state: a perspective projection over the whole screen, nothing drawn.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;

        /// <summary>Distance of the near clipping plane.</summary>
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>Width of the camera's view in pixels (the whole screen).</summary>
        public int pixelWidth { get { return Screen.width; } }

        /// <summary>Height of the camera's view in pixels (the whole screen).</summary>
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>Width over height of the view.</summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        /// <summary>The first enabled camera whose GameObject is active and tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>World point to viewport: x and y in 0..1 across the view, z the distance along the view direction.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = local.x / (local.z * halfHeight * aspect) * 0.5f + 0.5f;
            float y = local.y / (local.z * halfHeight) * 0.5f + 0.5f;
            return new Vector3(x, y, local.z);
        }

        /// <summary>Viewport point (z the distance along the view direction) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3(
                (position.x - 0.5f) * 2f * position.z * halfHeight * aspect,
                (position.y - 0.5f) * 2f * position.z * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>World point to screen pixels; z is the distance along the view direction.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
        }

        /// <summary>Screen pixels (z the distance along the view direction) to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewport(position));
        }

        /// <summary>The ray from the near plane through a screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewport(position);
            viewport.z = nearClipPlane;
            Vector3 origin = ViewportToWorldPoint(viewport);
            return new Ray(origin, (origin - transform.position).normalized);
        }

        Vector3 ScreenToViewport(Vector3 position)
        {
            return new Vector3(
                pixelWidth == 0 ? 0f : position.x / pixelWidth,
                pixelHeight == 0 ? 0f : position.y / pixelHeight,
                position.z);
        }
    }
}
