/*
 * Controls a reusable dialog that MenuManager fills with a title and message and opens by index.
 * Initialize stores the confirm and cancel actions in two UnityEvents. The button listeners added
 * on the first call invoke those events, so later calls only swap the actions. A click runs the
 * stored action and closes the dialog through MenuManager, and closing clears the actions via the
 * IMenuClose handler.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WelbeVel.UI
{
	public class MessageMenu : MonoBehaviour, IMenuClose
	{
		public Text TitelText;
		public Text Text;
		public UIButton[] ConfirmButton;
		public UIButton[] CancelButton;
		public MessageType MessageType;

		protected UnityEvent OnConformClick;
		protected UnityEvent OnCancelClick;

		[HideInInspector]
		public int MenuIndex = -1;

		public virtual string Titel
		{
			get
			{
				if (TitelText == null)
					return string.Empty;
				return TitelText.text;
			}
			set
			{
				if (TitelText == null)
					return;
				
				TitelText.text = value;
			}
		}

		public void SetConfirmButtonText(string text)
		{
			foreach(UIButton b in ConfirmButton)
			{
				// Buttons without a Text keep their label.
				if(b.Text != null)
				{
					b.Text.text = text;
				}
			}
		}

		public void SetCancelButtonText(string text)
		{
			foreach(UIButton b in CancelButton)
			{
				if(b.Text != null)
				{
					b.Text.text = text;
				}
			}
		}

		public virtual string Message
		{
			get
			{
				if (Text == null)
					return string.Empty;
				return Text.text;
			}
			set
			{
				if (Text == null)
					return;
				Text.text = value;
			}
		}

		public virtual void ConfirmButtonClick()
		{
			if (OnConformClick != null) OnConformClick.Invoke();
			MenuManager.Instance.CloseMenu(MenuIndex);
		}

		public virtual void CancelButtonClick()
		{
			if (OnCancelClick != null) OnCancelClick.Invoke();
			MenuManager.Instance.CloseMenu(MenuIndex);
		}

		/// <summary>
		/// Called by the first Initialize only: the wrappers invoke the events that later calls
		/// refill, so one click runs one wrapper.
		/// </summary>
		protected virtual void ButtonCallBack(UIButton[] buttons , UnityEvent OnClick)
		{
			if(buttons == null)
				return;
			
			foreach (UIButton b in buttons)
			{
				if (b == null)
					continue;

				b.onClick.AddListener(
					delegate
					{
					if(OnClick != null) OnClick.Invoke();
					// Clearing after the invoke drops this display's callbacks.
					ClearEvents();
					MenuManager.Instance.CloseMenu(MenuIndex);
					} 
				);
			}
		}

		public void MenuClose()
		{
			ClearEvents();
		}

		protected virtual void ClearEvents()
		{
			if(OnConformClick != null)
			{
				OnConformClick.RemoveAllListeners();
			}
			if(OnCancelClick!= null)
			{
				OnCancelClick.RemoveAllListeners();
			}
		}

		public virtual void Initialize(System.Action onConformClick,System.Action onCancelClick)
		{
			// Earlier actions are dropped first, so each display runs only the callbacks passed
			// this time.
			ClearEvents();
			// The first call is detected by the event not having been created yet.
			bool firstCall = OnConformClick == null;
			OnConformClick = (OnConformClick == null) ? new UnityEvent() : OnConformClick;
			OnCancelClick = (OnCancelClick == null) ? new UnityEvent() : OnCancelClick;

			// Null actions are wrapped too, leaving a listener that does nothing.
			OnConformClick.AddListener(()=> { if(onConformClick != null) onConformClick();});
			OnCancelClick.AddListener(()=> { if(onCancelClick != null) onCancelClick();});

			if(firstCall)
			{
				ButtonCallBack(ConfirmButton, OnConformClick);
				ButtonCallBack(CancelButton, OnCancelClick);
			}
		}
	}
}
