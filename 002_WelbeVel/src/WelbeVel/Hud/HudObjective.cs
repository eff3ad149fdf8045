/*
 * Keeps screen-space UI icons over world objectives, using the main camera. Icons join through
 * RegisterIcon and leave through RemoveIcon. Each LateUpdate sorts them far to near, orders their
 * UI siblings so nearer icons draw on top, and places each one. An objective in front of the
 * camera is projected and held inside a screen margin, with an edge arrow when it had to be
 * clamped. One behind the camera is mirrored in front and then pushed to the screen edge along its
 * line from the center.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace WelbeVel.Hud
{
    public class HudObjective : MonoBehaviour
    {
        public Vector2 Offset;
        public Camera Camera;

        public float UnitScale = 1;
        public string UnitType = "M";

        protected static HudObjective _instance;
        public static HudObjective Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<HudObjective>();
                }
                return _instance;
            }
        }
        protected List<ObjectiveIcon> _objectiveIcons = new List<ObjectiveIcon>();
        protected CanvasScaler _canvasScaler;

        protected virtual void Awake()
        {
            if (_instance != null)
            {
                _instance = this;
            }
            if (Camera == null)
            {
                Camera = Camera.main;
            }
            // The parent CanvasScaler's localScale.x turns canvas-unit offsets into screen pixels;
            // SetObjective reads it every frame.
            _canvasScaler = GetComponentInParent<CanvasScaler>();
        }

        protected virtual void LateUpdate()
        {
            if (Camera == null)
            {
                Camera = Camera.main;
            }
            // All placement below uses Camera.main, so without a main camera the icons stay where
            // they are.
            if (Camera.main == null)
            {
                return;
            }
            // Sorting by squared distance, farthest first, gives the farthest icon sibling index
            // 0, so the nearest is drawn last, on top.
            _objectiveIcons = _objectiveIcons.OrderByDescending(icon => (Vector3.SqrMagnitude(Camera.main.transform.position - icon.transform.position))).ToList();
            for (int i = 0; i < _objectiveIcons.Count; i++)
            {
                ObjectiveIcon objectiveIcon = _objectiveIcons[i];
                if (objectiveIcon != null)
                {
                    objectiveIcon.UIIcon.transform.SetSiblingIndex(i);
                    SetObjective(objectiveIcon);
                }
            }
        }

        public void RegisterIcon(ObjectiveIcon objectiveIcon)
        {
            // Registering the same icon twice is ignored; an icon without a UIIcon is not tracked
            // and only logs a warning.
            if (_objectiveIcons.Contains(objectiveIcon))
            {
                return;
            }
            if (objectiveIcon.UIIcon != null)
            {
                objectiveIcon.UIIcon.transform.parent = transform;
                objectiveIcon.UIIcon.transform.position = Vector3.zero;
                objectiveIcon.UIIcon.transform.localScale = Vector3.one;
                objectiveIcon.UIIcon.transform.localRotation = Quaternion.identity;
                objectiveIcon.UIIcon.gameObject.SetActive(true);
                _objectiveIcons.Add(objectiveIcon);
            }
            else
            {
                Debug.LogWarning("UIIcon is NULL");
            }
        }

        public void RemoveIcon(ObjectiveIcon objectiveIcon)
        {
            objectiveIcon.UIIcon.gameObject.SetActive(false);
            _objectiveIcons.Remove(objectiveIcon);
        }

        protected void SetObjective(ObjectiveIcon icon)
        {
            // Offset and the icon's own ScreenOffset are in canvas units; multiplying by the
            // canvas scale gives the margin in pixels.
            Vector2 offset = (Offset * _canvasScaler.transform.localScale.x);

            // A positive dot product with the camera's forward means the objective is in front: an
            // object 10 units straight ahead gives 10, and one straight behind gives -10.
            if (Vector3.Dot(icon.transform.position - Camera.main.transform.position, Camera.main.transform.forward) > 0)
            {
                Vector3 scaledLocation;
                bool outOfCenter = ClampWorldToViewportScreen(icon.transform.position, offset + icon.ScreenOffset * _canvasScaler.transform.localScale.x, out scaledLocation);
                if (outOfCenter)
                {
                    // Only an icon pinned to the screen edge gets an arrow, aligned to its side;
                    // an on-screen objective has no arrow, and its text uses Alignment.Bottem.
                    icon.SetArrowActive(true);
                    Alignment alignment = GetPointAlignment(GetCenterRotation(scaledLocation));
                    icon.SetTextAlignment(alignment);
                    icon.SetArrowRotation(GetCornerRotation(alignment));
                }
                else
                {
                    icon.SetArrowActive(false);
                    icon.SetTextAlignment(Alignment.Bottem);
                }
                icon.SetUnit(UnitType, Vector3.Distance(Camera.main.transform.position, icon.transform.position) * UnitScale);
                icon.UIIcon.transform.position = scaledLocation;
            }
            else
            {
                // Vector3.Reflect flips the direction's component along the camera's forward, so a
                // point behind becomes its mirror in front at the same distance, keeping its
                // left-right and up-down side.
                float pathLength = Vector3.Distance(icon.transform.position, Camera.main.transform.position);
                Vector3 dir = Vector3.Normalize(icon.transform.position - Camera.main.transform.position);
                Vector3 reflectedDir = Vector3.Reflect(dir, Camera.main.transform.forward);
                Vector3 reflectedPos = Camera.main.transform.position + reflectedDir * pathLength;

                Vector3 scaledPosition;
                ClampWorldToViewportScreen(reflectedPos, offset + icon.ScreenOffset * _canvasScaler.transform.localScale.x, out scaledPosition);
                float rotation = GetCenterRotation(scaledPosition);
                // The mirrored point is then moved out to the edge along its angle from the
                // center, so an objective behind the camera always sits on an edge with an arrow.
                scaledPosition = FindClosedPointInCorner(rotation, offset + icon.ScreenOffset * _canvasScaler.transform.localScale.x);

                Alignment alignment = GetPointAlignment(GetCenterRotation(scaledPosition));

                icon.SetArrowActive(true);
                icon.UIIcon.transform.position = scaledPosition;
                icon.SetArrowRotation(GetCornerRotation(alignment));
                icon.SetTextAlignment(alignment);
                icon.SetUnit(UnitType, Vector3.Distance(Camera.main.transform.position, icon.transform.position) * UnitScale);
            }
        }

        protected bool ClampWorldToViewportScreen(Vector3 pos, Vector2 screenOffset, out Vector3 screenPoint)
        {
            screenPoint = Vector3.zero;
            Vector3 vp = Camera.WorldToViewportPoint(pos);
            bool clampX = false;
            bool clampY = false;
            clampX = Clamp(vp.x, out vp.x, 0, 1);
            clampY = Clamp(vp.y, out vp.y, 0, 1);
            // Viewport x and y are first clamped to 0..1, then the pixels are held inside [offset,
            // size - offset]. On a 1920-wide screen with offset 50, viewport x 1.3 becomes 1920
            // px, then 1870, and the method returns true. Viewport x 0.99 gives 1900.8, also
            // pulled to 1870, but returns false, because only the viewport clamp is reported.
            screenPoint.x = Mathf.Clamp(vp.x * Screen.width, screenOffset.x, Screen.width - screenOffset.x);
            screenPoint.y = Mathf.Clamp(vp.y * Screen.height, screenOffset.y, Screen.height - screenOffset.y);
            screenPoint.z = pos.z;

            return clampX || clampY ? true : false;
        }

        /// <summary>
        /// Returns the angle in degrees, in (-180, 180], of the vector from the point to the screen
        /// center: left of center gives 0, right gives 180, below gives 90 and above gives -90. The
        /// center uses integer halves of the screen size.
        /// </summary>
        protected float GetCenterRotation(Vector2 ScreenPos)
        {
            Vector2 centerScreenPos = Vector2.zero;
            centerScreenPos.x = Screen.width / 2;
            centerScreenPos.y = Screen.height / 2;
            return Mathf.Atan2((centerScreenPos.y - ScreenPos.y), (centerScreenPos.x - ScreenPos.x)) * Mathf.Rad2Deg;
        }

        protected float GetCornerRotation(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Top:
                    return 180;
                case Alignment.Bottem:
                    return 0;
                case Alignment.Right:
                    return 90;
                case Alignment.Left:
                    return -90;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// For 1920x1080, screenAngle is about 60.64 + 90 = 150.64, so 180 - screenAngle, about
        /// 29.36, is the center-to-corner angle. A value in (29.36, 150.64) gives Bottem and one in
        /// (-150.64, -29.36) gives Top. An absolute value under 29.36 gives Left and over 150.64
        /// gives Right. Exact boundary values give None.
        /// </summary>
        protected Alignment GetPointAlignment(float rotation)
        {
            Vector2 centerScreenPos = Vector2.zero;
            centerScreenPos.x = Screen.width / 2;
            centerScreenPos.y = Screen.height / 2;
            float screenAngle = (Mathf.Atan2(Screen.width, Screen.height) * Mathf.Rad2Deg) + 90;
            if (rotation < screenAngle && rotation > 180 - screenAngle)
            {
                return Alignment.Bottem;
            }
            else if (rotation > -screenAngle && rotation < -(180 - screenAngle))
            {
                return Alignment.Top;
            }
            else if (Mathf.Abs(rotation) < 180 - screenAngle)
            {
                return Alignment.Left;
            }
            else if (Mathf.Abs(rotation) > screenAngle)
            {
                return Alignment.Right;
            }
            return Alignment.None;
        }

        /// <summary>
        /// Casts a ray from the center at this angle onto the edge GetPointAlignment picks, then
        /// clamps it inside the margin. For Left at angle 0, tan 0 = 0 gives (0, center y), moved
        /// to (screenOffset.x, center y). For Bottem at 90, the tangent of 180 degrees is 0, giving
        /// (center x, 0). With None no case runs, and the result is the lower-left margin corner.
        /// </summary>
        private Vector2 FindClosedPointInCorner(float rotation, Vector2 screenOffset)
        {
            Vector2 centerScreenPos = Vector2.zero;
            centerScreenPos.x = Screen.width / 2;
            centerScreenPos.y = Screen.height / 2;

            Alignment alignment = GetPointAlignment(rotation);
            Vector2 offSet = Vector2.zero;

            switch (alignment)
            {
                case Alignment.Left:
                    {
                        offSet.y = centerScreenPos.x * Mathf.Tan(-rotation * Mathf.Deg2Rad);
                        offSet.y = Mathf.Clamp(centerScreenPos.y + offSet.y, 0, Screen.height);
                        offSet.x = 0;
                        break;
                    }
                case Alignment.Right:
                    {
                        offSet.y = centerScreenPos.x * Mathf.Tan(rotation * Mathf.Deg2Rad);
                        offSet.y = Mathf.Clamp(centerScreenPos.y + offSet.y, 0, Screen.height);
                        offSet.x = Screen.width;
                        break;
                    }
                case Alignment.Top:
                    {
                        offSet.x = centerScreenPos.y * Mathf.Tan((-rotation + 90) * Mathf.Deg2Rad);
                        offSet.x = Mathf.Clamp(centerScreenPos.x + offSet.x, 0, Screen.width);
                        offSet.y = Screen.height;
                        break;
                    }
                case Alignment.Bottem:
                    {
                        offSet.x = centerScreenPos.y * Mathf.Tan((rotation + 90) * Mathf.Deg2Rad);
                        offSet.x = Mathf.Clamp(centerScreenPos.x + offSet.x, 0, Screen.width);
                        offSet.y = 0;
                        break;
                    }
            }
            offSet.x = Mathf.Clamp(offSet.x, screenOffset.x, Screen.width - screenOffset.x);
            offSet.y = Mathf.Clamp(offSet.y, screenOffset.y, Screen.height - screenOffset.y);
            return offSet;
        }

        /// <summary>
        /// Returns the value limited to [min, max] through clampValue, and true only when it had to
        /// change; a value equal to a bound counts as inside.
        /// </summary>
        public static bool Clamp(float value, out float clampValue, float min, float max)
        {
            clampValue = value;
            if (value < min)
            {
                clampValue = min;
                return true;
            }
            else if (value > max)
            {
                clampValue = max;
                return true;
            }
            return false;
        }
    }
}
