using UnityEngine;
using WelbeVel.UI;

/// <summary>
/// The menu button that plays a special mission: it sets the mission and loads its scenes.
/// </summary>
[RequireComponent (typeof (UIButton))]
public class PlaySpecialMission : MonoBehaviour {
	/// <summary>
	/// The number of the special mission to play, as in the scene name "SpecialMission1".
	/// </summary>
	public int SpecialMissionNumber = 1;

	protected UIButton UIButton;

	protected virtual void Awake()
	{
		this.UIButton = GetComponent<UIButton>();
		this.UIButton.onClick.AddListener(OnClick);
	}

	protected virtual void OnClick()
	{
		EventManager.SetSpecialMission(SpecialMissionNumber);
		WelbeVel.Singleton<LoadInScenes>.Instance.StartScenesSpecial();
	}
}
