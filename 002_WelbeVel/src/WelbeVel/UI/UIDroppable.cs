/*
 * A drop zone that ignores all pointer input. Instead, it tracks which UIDraggable is over it
 * through a kinematic 2D trigger sized to its target rect. curDragable holds the last draggable
 * that entered and is cleared on any exit. MoveToPosition animates a given transform to this
 * zone's position, then re-parents it here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelbeVel.UI
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Collider2D))]
    public class UIDroppable : UIButton
    {
        private BoxCollider2D myColl;
        bool colliderStay;


        public UIDraggable curDragable;

        protected override void Awake()
        {
            base.Awake();

            if (myColl == null)
            { myColl = GetComponent<BoxCollider2D>(); }

            if (myColl == null)
            { myColl = gameObject.AddComponent<BoxCollider2D>(); }

            // The trigger matches the target rect's sizeDelta, the same sizing the draggable uses
            // for its own collider.
            myColl.size = (Target as RectTransform).sizeDelta;


            myColl.isTrigger = true;

            Rigidbody2D myBody = GetComponent<Rigidbody2D>();
            if (myBody == null)
            {
                Debug.LogError("No rigidbody2D found on : " + gameObject.name);
            }
            else
            {
                // Kinematic, so the body lets the trigger report overlaps without physics moving
                // the zone.
                myBody.isKinematic = true;
                myBody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                myBody.constraints = RigidbodyConstraints2D.None;
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            // This holds null when the entering collider carries no UIDraggable.
            curDragable = col.GetComponent<UIDraggable>();
        }

        public void OnTriggerExit2D(Collider2D col)
        {
            // Any exit clears the reference, even if the collider leaving is not the current
            // draggable.
            curDragable = null;
        }

        public IEnumerator MoveToPosition(Transform moveTarget)
        {
            // start is this zone's position and end is where the moving object currently is; the
            // lerp runs from end toward start.
            Vector2 start = transform.position;
            Vector2 end = moveTarget.transform.position;

            float startTime = Time.time; //Time.time contains current frame time, so remember starting point
            float journeyLength = Vector3.Distance(end, start); // Find the distance to travel

            // If the object already sits on start, the loop is skipped and it is re-parented at
            // once, so journeyLength is never divided by zero.
            while (((Vector2)moveTarget.transform.position) != start)
            {
                float distCovered = (Time.time - startTime);
                // The fraction reaches 1 after journeyLength seconds, so travel runs at one world
                // unit per second; e.g. a distance of 3 takes 3 seconds. Lerp clamps at 1, which
                // lands the object exactly on start and ends the loop.
                float fracJourney = distCovered /  journeyLength;
                moveTarget.transform.position = Vector3.Lerp(end, start, fracJourney);
                yield return new WaitForEndOfFrame();
            }
            Debug.Log("transition complete");
            // The object is re-parented only after it arrives, and is made the last sibling so it
            // draws above its siblings.
            moveTarget.transform.parent = transform;
            moveTarget.SetAsLastSibling();
        }

        int Order()
        {
            return 1;
        }
    }
}
