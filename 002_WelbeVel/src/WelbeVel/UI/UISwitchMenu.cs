using UnityEngine;
using UnityEngine.Events;

namespace WelbeVel.UI
{
	/// <summary>
	/// Shows one of its menus at a time, chosen by index or by the button of the same index.
	/// </summary>
	public class UISwitchMenu : MonoBehaviour
	{
		public GameObject[] Menus = new GameObject[0];
		public UIButton[] Buttons = new UIButton[0];
		public UnityEvent<int> OnIndexChanged = new UnityEvent<int>();

		protected int selectedIndex;

		public int MaxSelection
		{
			get { return Menus.Length; }
		}

		protected virtual void Awake()
		{
			RegisterButtons();
			SetSelection(selectedIndex);
		}

		protected void RegisterButtons()
		{
			for(int i = 0; i < Buttons.Length; i++)
			{
				int index = i;
				Buttons[i].onClick.AddListener(() => SetSelection(index));
			}
		}

		public void SetButtonStateToAll(ButtonState buttonState, bool value)
		{
			foreach(UIButton button in Buttons)
			{
				button.SetButtonState(buttonState, value);
			}
		}

		public void DisableAllMenus()
		{
			foreach(GameObject menu in Menus)
			{
				menu.SetActive(false);
			}
		}

		/// <summary>
		/// Shows the menu at index, selects its button and raises OnIndexChanged.
		/// </summary>
		public void SetSelection(int index)
		{
			selectedIndex = index;
			for(int i = 0; i < Menus.Length; i++)
			{
				Menus[i].SetActive(i == index);
			}
			for(int i = 0; i < Buttons.Length; i++)
			{
				Buttons[i].Selected = i == index;
			}
			OnIndexChanged.Invoke(index);
		}

		/// <summary>
		/// Wraps from the last menu to the first.
		/// </summary>
		public virtual void Next()
		{
			SetSelection((selectedIndex + 1) % MaxSelection);
		}

		/// <summary>
		/// Wraps from the first menu to the last.
		/// </summary>
		public virtual void Previous()
		{
			SetSelection((selectedIndex + MaxSelection - 1) % MaxSelection);
		}
	}
}
