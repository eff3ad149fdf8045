using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelbeVel.UI
{
	/// <summary>
	/// A behaviour added to a UIButton's list. The button hands it its references, calls Ini from its
	/// Awake, and forwards each pointer event that advancedSettings opts into.
	/// </summary>
	public abstract class ButtonBehaviour : MonoBehaviour
	{
		[Serializable]
		public class AdvancedSettings
		{
			public bool UseInteractable = true;
			public bool UsePointerClick = true;
			public bool UsePointerDown = true;
			public bool UsePointerUp = true;
			public bool UsePointerEnter = true;
			public bool UsePointerExit = true;
		}

		public AdvancedSettings advancedSettings = new AdvancedSettings();

		[HideInInspector] public UIButton UIButton;
		[HideInInspector] public Graphic Graphic;
		[HideInInspector] public Transform Target;
		[HideInInspector] public RectTransform Rect;
		[HideInInspector] public Text Text;

		public virtual void Ini()
		{
		}

		public virtual void OnSelected()
		{
		}

		public virtual void OnInteractable(bool value)
		{
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}
	}
}
