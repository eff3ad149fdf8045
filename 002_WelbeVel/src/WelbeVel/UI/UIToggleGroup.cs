using System;
using UnityEngine;

namespace WelbeVel.UI
{
	/// <summary>
	/// Buttons of which one is selected. A click on an interactable one selects it and raises
	/// OnSelected; setting SelectedIndex from code raises nothing.
	/// </summary>
	public class UIToggleGroup : MonoBehaviour
	{
		public UIButton[] Toggles = new UIButton[0];

		public event Action<int> OnSelected;

		protected int _selectedIndex;

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				_selectedIndex = value;
				for(int i = 0; i < Toggles.Length; i++)
				{
					Toggles[i].Selected = i == value;
				}
			}
		}

		protected virtual void Awake()
		{
			for(int i = 0; i < Toggles.Length; i++)
			{
				int index = i;
				Toggles[i].onClick.AddListener(() => Select(index));
			}
		}

		protected void Select(int index)
		{
			SelectedIndex = index;
			if(OnSelected != null)
			{
				OnSelected(index);
			}
		}
	}
}
