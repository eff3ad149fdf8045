// Stand-in for UnityEngine.EventSystems (Unity UI package): ExecuteEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Sends a UI event to the handlers on an object.</summary>
    public static class ExecuteEvents
    {
        /// <summary>Calls one handler method with the event data.</summary>
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler =
            (handler, eventData) => handler.OnPointerDown(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler =
            (handler, eventData) => handler.OnPointerUp(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler =
            (handler, eventData) => handler.OnPointerClick(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IPointerEnterHandler> s_PointerEnterHandler =
            (handler, eventData) => handler.OnPointerEnter(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IPointerExitHandler> s_PointerExitHandler =
            (handler, eventData) => handler.OnPointerExit(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IDragHandler> s_DragHandler =
            (handler, eventData) => handler.OnDrag(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<ISelectHandler> s_SelectHandler =
            (handler, eventData) => handler.OnSelect(eventData);
        private static readonly EventFunction<IDeselectHandler> s_DeselectHandler =
            (handler, eventData) => handler.OnDeselect(eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler
        {
            get { return s_PointerDownHandler; }
        }

        public static EventFunction<IPointerUpHandler> pointerUpHandler
        {
            get { return s_PointerUpHandler; }
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return s_PointerClickHandler; }
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler
        {
            get { return s_PointerEnterHandler; }
        }

        public static EventFunction<IPointerExitHandler> pointerExitHandler
        {
            get { return s_PointerExitHandler; }
        }

        public static EventFunction<IDragHandler> dragHandler
        {
            get { return s_DragHandler; }
        }

        public static EventFunction<ISelectHandler> selectHandler
        {
            get { return s_SelectHandler; }
        }

        public static EventFunction<IDeselectHandler> deselectHandler
        {
            get { return s_DeselectHandler; }
        }

        /// <summary>Casts the data to the type the handler takes; throws if it is another type.</summary>
        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            if (!(data is T result))
            {
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().ToString(), typeof(T)));
            }

            return result;
        }

        /// <summary>
        /// Calls the functor on every component of the target that implements T and is active and
        /// enabled (components that are not Behaviours always count). An exception in one handler is
        /// logged and the others still run. Returns whether any handler was called.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = GetEventList<T>(target);
            foreach (T handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            return handlers.Count > 0;
        }

        /// <summary>Executes on the first object, from root upwards through its parents, that can handle T.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null)
            {
                Execute(handler, eventData, callbackFunction);
            }

            return handler;
        }

        /// <summary>Whether the object has an active, enabled component implementing T.</summary>
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return GetEventList<T>(go).Count > 0;
        }

        /// <summary>The first object, from root upwards through its parents, that can handle T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }

            Transform t = root.transform;
            while (t != null)
            {
                if (CanHandleEvent<T>(t.gameObject))
                {
                    return t.gameObject;
                }

                t = t.parent;
            }

            return null;
        }

        private static List<T> GetEventList<T>(GameObject go) where T : IEventSystemHandler
        {
            var results = new List<T>();
            if (go == null)
            {
                return results;
            }

            foreach (Component component in go.GetComponents<Component>())
            {
                if (!(component is T handler))
                {
                    continue;
                }

                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }

                results.Add(handler);
            }

            return results;
        }
    }
}
