/*
 * A pointer-driven button that passes every pointer event, selection change and interactable
 * change on to a list of ButtonBehaviour components, then raises its own UnityEvents. Awake fills
 * in the target and graphic, copies the shared references into each behaviour, calls Ini and then
 * forces the interactable state through, so behaviours start in sync. Each behaviour's
 * advancedSettings decide which events it receives. Behaviours get pointer events even while the
 * button is not interactable, but the UnityEvents fire only when it is. In toggle mode a click
 * flips Selected.
 */
using BehaviorDesigner.Runtime.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    [DisallowMultipleComponent]
    [AddComponentMenu("WelbeVel/UI/Button", 30)]
    public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Gates only the UnityEvents; behaviours still receive pointer calls while it is false.
        /// </summary>
        [SerializeField] protected bool _interactable = true;
        /// <summary>
        /// When true, every click flips Selected before anything else runs.
        /// </summary>
        [SerializeField] protected bool _toggle = false;
        [SerializeField] protected bool _selected = false;

        [SerializeField] protected Graphic _graphic;
        [SerializeField] protected Transform _target;
        [SerializeField] protected RectTransform rect;
        [SerializeField] protected Text text;

        /// <summary>
        /// The button owns these behaviours: they are destroyed in OnDestroy, and destroyed
        /// immediately in Reset. Null entries are skipped everywhere.
        /// </summary>
        public List<ButtonBehaviour> buttonBehaviours = new List<ButtonBehaviour>();

        public UnityEngine.Events.UnityEvent onClick;
        public UnityEngine.Events.UnityEvent onDown;
        public UnityEngine.Events.UnityEvent onUp;
        public UnityEngine.Events.UnityEvent onEnter;
        public UnityEngine.Events.UnityEvent onExit;
        public UnityEngine.Events.UnityEvent onBeginDrag;
        public UnityEngine.Events.UnityEvent onDrag;
        public UnityEngine.Events.UnityEvent onEndDrag;

        public bool Interactable { get => _interactable; set => SetInteractable(value); }
        /// <summary>
        /// Graphic, Target, Rect and Text all work the same way: a new value is pushed to every
        /// non-null behaviour before it is stored, and assigning the current value skips the push.
        /// </summary>
        public Graphic Graphic
        {
            get => _graphic;
            set
            {
                if (_graphic != value)
                    foreach (ButtonBehaviour behaviour in buttonBehaviours)
                    {
                        if (behaviour == null)
                            continue;
                        behaviour.Graphic = value;
                    }
                _graphic = value;
            }
        }
        public Transform Target
        {
            get => _target;
            set
            {
                if (_target != value)
                    foreach (ButtonBehaviour behaviour in buttonBehaviours)
                    {
                        if (behaviour == null)
                            continue;
                        behaviour.Target = value;
                    }
                _target = value;
            }
        }
        public RectTransform Rect
        {
            get => rect;
            set
            {
                if (rect != value)
                    foreach (ButtonBehaviour behaviour in buttonBehaviours)
                    {
                        if (behaviour == null)
                            continue;
                        behaviour.Rect = value;
                    }
                rect = value;
            }
        }
        public Text Text
        {
            get => text;
            set
            {
                if (text != value)
                    foreach (ButtonBehaviour behaviour in buttonBehaviours)
                    {
                        if (behaviour == null)
                            continue;
                        behaviour.Text = value;
                    }
                text = value;
            }
        }
        /// <summary>
        /// OnSelected runs only on a real change, so setting the same value twice notifies
        /// behaviours once.
        /// </summary>
        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    OnSelected();
                }
            }
        }

        public bool Toggle
        {
            get => _toggle;
            set
            {
                _toggle = value;
            }
        }

        protected virtual void Awake()
        {
            // Fallback order: the assigned target, then this transform; the graphic comes from the
            // target, then from this object.
            if (Target == null)
                Target = transform;
            if (Graphic == null)
                Graphic = Target.GetComponent<Graphic>();
            if (Graphic == null)
                Graphic = GetComponent<Graphic>();

            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour == null)
                    continue;

                // A behaviour already bound to another button keeps that owner, but still receives
                // this button's references.
                if (behaviour.UIButton == null)
                    behaviour.UIButton = this;

                behaviour.Graphic = _graphic;
                behaviour.Target = _target;
                behaviour.Rect = rect;
                behaviour.Text = text;
                // Ini is called only after all four references have been copied in.
                behaviour.Ini();
            }

            // Forced so that behaviours using interactable receive the starting state even when it
            // equals the serialized value.
            SetInteractable(_interactable, true);
        }

        protected virtual void OnDestroy()
        {
            if (buttonBehaviours == null) return;
            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour != null)
                {
                    Destroy(behaviour);
                }
            }
        }

        protected virtual void OnSelected()
        {
            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour == null)
                    continue;
                behaviour.OnSelected();
            }
        }

        /// <summary>
        /// Set button interactable if it different for current value.
        /// Cascade by all associated button behaviours.
        /// </summary>
        public virtual void SetInteractable(bool value)
        {
            SetInteractable(value, false);
        }

        /// <summary>
        /// Set button interactable. If "force" is true - event is fired regardless of the current value.
        /// Cascade by all associated button behaviours.
        /// </summary>
        public virtual void SetInteractable(bool value, bool force = false)
        {
            // Without force, a repeated value returns here without notifying anyone.
            if (force || _interactable != value)
            {
                _interactable = value;
                foreach (ButtonBehaviour behaviour in buttonBehaviours)
                {
                    if (behaviour == null)
                        continue;


                    // Behaviours without UseInteractable are not told, although _interactable has
                    // already changed.
                    if (behaviour.advancedSettings.UseInteractable)
                    {
                        behaviour.OnInteractable(value);
                    }
                }
            }
        }

        /// <summary>
        /// Order: Selected flips first in toggle mode, then behaviours react, then onClick runs, so
        /// both behaviours and listeners see the new selection.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (_toggle)
                Selected = !Selected;

            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour == null)
                    continue;

                if (behaviour.advancedSettings.UsePointerClick)
                {
                    behaviour.OnPointerClick(eventData);
                }
            }

            // A non-interactable button still toggles and still feeds its behaviours; only onClick
            // is held back.
            if (onClick != null && Interactable)
                onClick.Invoke();
        }

        /// <summary>
        /// eventData defaults to null, so code can simulate a press; behaviours then receive null.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData = null)
        {

            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour == null)
                    continue;
                if (behaviour.advancedSettings.UsePointerDown)
                {
                    behaviour.OnPointerDown(eventData);
                }
            }

            if (onDown != null && Interactable)
                onDown.Invoke();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {

            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour == null)
                    continue;
                if (behaviour.advancedSettings.UsePointerEnter)
                {
                    behaviour.OnPointerEnter(eventData);
                }
            }

            if (onEnter != null && Interactable)
                onEnter.Invoke();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour == null)
                    continue;
                if (behaviour.advancedSettings.UsePointerExit)
                {
                    behaviour.OnPointerExit(eventData);
                }
            }
            if (onExit != null && Interactable)
                onExit.Invoke();
        }

        public virtual void OnPointerUp(PointerEventData eventData = null)
        {
            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour == null)
                    continue;
                if (behaviour.advancedSettings.UsePointerUp)
                {
                    behaviour.OnPointerUp(eventData);
                }
            }
            if (onUp != null && Interactable)
                onUp.Invoke();
        }

        /// <summary>
        /// Reset is Unity's editor callback for resetting a component, and Destroy cannot be used
        /// in edit mode, so DestroyImmediate is used here.
        /// </summary>
        public virtual void Reset()
        {
            if (buttonBehaviours == null) return;
            foreach (ButtonBehaviour behaviour in buttonBehaviours)
            {
                if (behaviour != null)
                {
                    DestroyImmediate(behaviour);
                }
            }
        }

        public void ToggleSelected()
        {
            Selected = !Selected;
        }

        /// <summary>
        /// value applies to whichever aspect buttonState names. For example, HideButton with false
        /// deactivates the GameObject, which also stops its pointer events. Any other enum value is
        /// ignored.
        /// </summary>
        public void SetButtonState(ButtonState buttonState, bool value)
        {
            switch (buttonState)
            {
                case ButtonState.DisableButton:
                    Interactable = value;
                    break;
                case ButtonState.SelectButton:
                    Selected = value;
                    break;
                case ButtonState.HideButton:
                    gameObject.SetActive(value);
                    break;
            }
        }
    }
}
