/*
 * A virtual on-screen stick. Pointer down and drag move the knob (stickMovement) within a circle
 * around this object's position, and UpdateAxes turns the knob's offset into axis values and
 * optional highlight alpha. Outside the editor, Update sends those values to EventManager every
 * frame as throttle, brake and steering. Pointer up recenters the knob and zeroes the axes, and
 * disabling the component clears them too. Start must run before any input arrives, because it
 * sets the axis flags and the canvas that MovementRange reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI; // required when Using UI elements.

namespace UnityStandardAssets.CrossPlatformInput {
    public class CustomJoystick : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler {
        public enum AxisOption // An enum to control the axes used by the current CustomJoystick. These are used to determine which axes to create in the inspector for the virtual axis.
        {
            Both, // Use both
            OnlyHorizontal, // Only horizontal
            OnlyVertical // Only vertical
        }

        public float deadzone;
        public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the CustomJoystick will use. Leave set to both unless you intend to use one axis only.
        [SerializeField]
        protected float _movementRange = 50;

        private Vector3 startPos;
        private Vector3 initTouchPos;
        public Transform stickMovement;
        public bool useHighlights;
        public Image highlightUp;
        public Image highlightDown;
        public Image highlightLeft;
        public Image highlightRight;
        public Color highlightColor = Color.white;

        /// <summary>
        /// Scales the inspector range by the canvas's x scale so the radius is in screen units. For
        /// example, _movementRange 50 on a canvas scaled by 2 lets the knob travel 100 units. It
        /// needs _canvas, which is set in Start.
        /// </summary>
        public float MovementRange {
            get {
                float scale = _canvas.transform.localScale.x;
                return _movementRange*scale;
            }
        }

        private bool useX; // Toggle for using the x axis
        private bool useY; // Toggle for using the Y axis
        public bool invertX;
        public bool invertY;

        private CrossPlatformInputManager.VirtualAxis horizontalVirtualAxis; // Reference to the joystick in the cross platform input
        private CrossPlatformInputManager.VirtualAxis verticalVirtualAxis; // Reference to the joystick in the cross platform input

        protected float _vertical = 0;
        protected float _horizontal = 0;

        protected Canvas _canvas;

        private void Start()
        {
            startPos = transform.position;
            CreateVirtualAxes();
            _canvas = GetComponentInParent<Canvas>();
            if (Application.isEditor)
            {
                Debug.Log("touch input wont work right now in editor, however on mobile devices it will work");
            }
        }

        /// <summary>
        /// The offset is startPos minus the knob position, with y flipped, divided by
        /// MovementRange. Because callers pass clamped positions, each component lies within -1..1.
        /// For example, a knob 50 units right of start at range 100 gives x = -0.5, so _vertical
        /// becomes 0.5 unless invertX is set. Values whose size is at or below deadzone snap to
        /// zero.
        /// </summary>
        private void UpdateAxes(Vector3 value)
        {
            Vector3 diffVector = startPos - value;
            diffVector.y = -diffVector.y;
            diffVector /= MovementRange;
            
            if (useX)
            {
                if (Mathf.Abs(diffVector.x) > deadzone)
                {
                    _vertical = invertX ? diffVector.x : -diffVector.x;
                }
                else
                {
                    _vertical = 0;
                }

                // A positive x offset (knob left of start) sets the left image's alpha to the
                // offset size; the right image goes transparent, and the reverse holds for a
                // negative offset.
                if (useHighlights)
                {
                    if (highlightLeft != null)
                        highlightLeft.color = new Color(highlightColor.r, highlightColor.g, highlightColor.b,
                            diffVector.x > 0 ? System.Math.Abs(diffVector.x) : 0);
                    if (highlightRight != null)
                        highlightRight.color = new Color(highlightColor.r, highlightColor.g, highlightColor.b,
                            diffVector.x < 0 ? System.Math.Abs(diffVector.x) : 0);
                }

            }

            if (useY)
            {
                if (Mathf.Abs(diffVector.y) > deadzone)
                {
                    _horizontal = invertY ? -diffVector.y : diffVector.y;
                }
                else
                {
                    _horizontal = 0;
                }

                // A positive y offset (knob above start after the flip) lights the up image, and a
                // negative one lights the down image, with alpha equal to the offset size.
                if (useHighlights)
                {
                    if (highlightUp != null)
                        highlightUp.color = new Color(highlightColor.r, highlightColor.g, highlightColor.b,
                            diffVector.y > 0 ? System.Math.Abs(diffVector.y) : 0);
                    if (highlightDown != null)
                        highlightDown.color = new Color(highlightColor.r, highlightColor.g, highlightColor.b,
                            diffVector.y < 0 ? Mathf.Abs(diffVector.y) : 0);
                }

            }
        }

        /// <summary>
        /// A positive _horizontal is sent as throttle; zero or negative is sent as brake with its
        /// sign flipped, so one of the two goes out each frame. Steering is _vertical times a
        /// factor that falls from 0.3 at rest to 0.1 at full throttle or brake. For example,
        /// _horizontal 0.5 gives a factor of 0.2.
        /// </summary>
        protected void Update()
        {
            if (!Application.isEditor)
            {
                if (_horizontal > 0)
                    EventManager.UpdateThrottleInput(_horizontal);
                else
                    EventManager.UpdateBrakeInput(-_horizontal);
                float tempCoef = Mathf.Lerp(0.3f, 0.1f, Mathf.Abs(_horizontal));
                EventManager.UpdateSteeringInput(_vertical * tempCoef);
                
            }
        }



        /// <summary>
        /// useX and useY come from axesToUse. OnDrag leaves an unused axis at startPos, and
        /// UpdateAxes never writes its value.
        /// </summary>
        private void CreateVirtualAxes()
        {
            // set axes to use
            useX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
            useY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);
        }
        /// <summary>
        /// Takes the pointer's offset from startPos on each used axis, truncated to whole units,
        /// then clamps its length to MovementRange and places the knob relative to startPos.
        /// </summary>
        public void OnDrag(PointerEventData data)
        {
            Vector3 newDragPos = Vector3.zero;
            if (useX)
            {
                newDragPos.x = (int)(data.position.x - startPos.x);
            }

            if (useY)
            {
                newDragPos.y = (int)(data.position.y - startPos.y);
            }

            stickMovement.position = Vector3.ClampMagnitude(newDragPos,
                MovementRange) + startPos;
            UpdateAxes(stickMovement.position);
        }


        /// <summary>
        /// Returning the knob to startPos yields a zero offset, so both axes drop to 0.
        /// </summary>
        public void OnPointerUp(PointerEventData data)
        {
            stickMovement.position = startPos;
            UpdateAxes(startPos);
        }


        /// <summary>
        /// Re-reads startPos from the transform, so a moved joystick recenters, then jumps the knob
        /// toward the touch point (clamped) without waiting for a drag. Both components of the
        /// touch offset are used here, whatever axesToUse says.
        /// </summary>
        public void OnPointerDown(PointerEventData data)
        {
            startPos = transform.position;
            Vector3 initPos = new Vector2(data.position.x - startPos.x, data.position.y - startPos.y);
            stickMovement.position = Vector3.ClampMagnitude(initPos, MovementRange) + startPos;
            UpdateAxes(stickMovement.position);
        }

        /// <summary>
        /// Zeroes the axes so that the first frames after the component is re-enabled send no
        /// leftover throttle or steering.
        /// </summary>
        void OnDisable()
        {
            _horizontal = 0;
            _vertical = 0;
        }
    }
}
