/*
 * A UIButton that follows the pointer while it is pressed. Pointer down records the offset between
 * the press point and the target's screen position, and a coroutine then moves _parent every frame
 * to keep that offset until pointer up. Awake makes sure _parent has a BoxCollider2D sized to the
 * target rect, so 2D triggers such as UIDroppable's can detect it. Every pointer event is dropped
 * while the button is not interactable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelbeVel.UI
{
    public class UIDraggable : UIButton
    {
        private UIDroppable AssignedTo;
        private BoxCollider2D myColl;
        private Vector3 offset;
        private bool pointerDown;

        public Transform _parent;
        public Camera UICamera;
        public float _speed = 1000;

        protected override void Awake()
        {
            base.Awake();

            // _parent is what moves. It defaults to Target, which UIButton.Awake has already set
            // to this transform if it was unassigned.
            if (_parent == null)
                _parent = Target;

            if (myColl == null)
            { myColl = _parent.gameObject.GetComponent<BoxCollider2D>(); }

            if (myColl == null)
            { myColl = _parent.gameObject.AddComponent<BoxCollider2D>(); }

            // The collider takes the target's sizeDelta, which matches its drawn size when the
            // anchors coincide.
            myColl.size = (Target as RectTransform).sizeDelta;


            if (UICamera == null)
                UICamera = Camera.main;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (Interactable == false)
                return;

            base.OnPointerClick(eventData);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (Interactable == false)
                return;

            if (Target != null)
            {
                //Screen position of the target
                Vector3 Screenpos = UICamera.WorldToScreenPoint(Target.transform.position);

                //This changes the offset variables to the mouse position on the Camera viewport.
                offset.x = eventData.position.x - Screenpos.x;
                offset.y = eventData.position.y - Screenpos.y;
                // z is negated so that the 2D pointer position (z 0) minus the offset restores the
                // target's depth. For example, a press at (110, 205) on a target at screen (100,
                // 200, 10) gives an offset of (10, 5, -10), so each frame the target goes to the
                // pointer minus (10, 5) at depth 10.
                offset.z = -Screenpos.z;



            }


            base.OnPointerDown(eventData);
            // The flag is raised after the base call and keeps the coroutine looping until
            // OnPointerUp clears it.
            pointerDown = true;
            StartCoroutine(SetDraggedPosition(eventData));
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (Interactable == false)
                return;

            base.OnPointerEnter(eventData);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            if (Interactable == false)
                return;

            base.OnPointerExit(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (Interactable == false)
                return;

            base.OnPointerUp(eventData);
            pointerDown = false;
        }

        private IEnumerator SetDraggedPosition(PointerEventData eventData)
        {
            while (pointerDown == true)
            {
                if (_parent != null)
                {
                    // The position is read each frame from the event data captured at pointer
                    // down.
                    _parent.position = UICamera.ScreenToWorldPoint((Vector3)eventData.position - offset);
                }
                // Waiting for the end of the frame moves the object once per frame, after that
                // frame's input and layout.
                yield return new WaitForEndOfFrame();
            }

        }
    }
}
