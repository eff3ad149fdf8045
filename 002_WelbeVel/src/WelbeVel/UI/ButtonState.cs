namespace WelbeVel.UI
{
	/// <summary>
	/// What a button's state value drives: nothing, interactable, selected or visible.
	/// </summary>
	public enum ButtonState
	{
		AlwaysOn,
		DisableButton,
		SelectButton,
		HideButton
	}
}
