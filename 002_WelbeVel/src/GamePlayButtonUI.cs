/*
 * Multipurpose gameplay button whose behaviour is picked by Type. Awake wires the click and may
 * rewrite Type and the label from the current mission state. OnClick then dispatches on that
 * possibly adjusted Type to the EventManager, MenuManager or EndlessManager action.
 */
using UnityEngine;
using WelbeVel.UI;
using WelbeVel;

[RequireComponent(typeof(UIButton))]
public class GamePlayButtonUI : MonoBehaviour
{
  /// <summary>
  /// A serialized enum field stores its integer value. Reordering or inserting members therefore
  /// shifts choices already saved in scenes.
  /// </summary>
  public enum ButtonType { NextMission, RestartMission, UpradeMenu, LoadMenu, CompletedDifficulty, NextWave, QuitEndless, ReplayEndless, EndEndless }
  public ButtonType Type;

  protected UIButton UIButton;

  /// <summary>
  /// When true, the RestartMission and LoadMenu buttons relabel themselves in Awake for endless or
  /// normal mode.
  /// </summary>
  public bool VariableState = false;

  protected virtual void Awake()
  {
    UIButton = GetComponent<UIButton>();
    UIButton.onClick.AddListener(OnClick);

    // Type is rewritten here before any click can happen. For example, a NextMission button in a
    // daily mission becomes CompletedDifficulty.
    switch(Type)
    {
      case ButtonType.NextMission:
        {
          if(Singleton<LoadInScenes>.Instance.isDailyMission)
          {
            Type = ButtonType.CompletedDifficulty;
          }
          else if (!Singleton<LoadInScenes>.Instance.isSpecialMission)
          {
            int currentMission = Singleton<LoadInScenes>.Instance.CurrentMission;
            // In the regular campaign, a current mission of 28 also switches the button to
            // CompletedDifficulty instead of advancing.
            if (currentMission == 28)
            {
              Type = ButtonType.CompletedDifficulty;
            }
          }else{
            int currentMission = Singleton<LoadInScenes>.Instance.CurrentSpecialMission;
            // For special missions, the switch happens when the current special mission equals
            // LevelManager.LastSpecialMissionIndex.
            if(currentMission == LevelManager.LastSpecialMissionIndex){
              Type = ButtonType.CompletedDifficulty;
            }
          }

          break;
        }
      case ButtonType.RestartMission:
        {
          // Needs a Text in this object or its children. The label text comes from localisation
          // keys.
          var text = GetComponentInChildren<UnityEngine.UI.Text>();
          if (VariableState)
          {
              // A non-null EndlessManager.Instance means an endless run, so the button both
              // relabels and turns into EndEndless.
              if(EndlessManager.Instance != null)
              {
                text.text = I2.Loc.ScriptLocalization.Get("Pause Screen/End Run Button");
                Type = ButtonType.EndEndless;
              }
              else
              {
                text.text = I2.Loc.ScriptLocalization.Get("Pause Screen/Restart Mission Button");
              }
          }
          break;
        }
      case ButtonType.LoadMenu:
        {
          var text = GetComponentInChildren<UnityEngine.UI.Text>();
          if (VariableState)
          {
            // Only the label changes here. Type stays LoadMenu, so both modes load the menu on
            // click.
            if (EndlessManager.Instance != null)
            {
              text.text = I2.Loc.ScriptLocalization.Get("Pause Screen/Abort Endless Button");
            }
            else
            {
              text.text = I2.Loc.ScriptLocalization.Get("Pause Screen/Abort Mission Button");
            }
          }
          break;
        }
    }


  }

  protected virtual void OnClick()
  {
    switch (Type)
    {
      case ButtonType.NextMission:
        {
          EventManager.LoadNextMission();
          break;
        }
      case ButtonType.RestartMission:
        {
          // Each action that leaves or restarts play logs its name and stops the pause timer
          // before acting.
          Adunion4Unity.Instance.plusLog("GamePlayButtonUI.RestartMission");
          AdVedioCallBack.Instance.stopPauseTimer();
          EventManager.RestartMission();
          break;
        }
      case ButtonType.UpradeMenu:
        {
          MenuManager.OpenMenuInScene("Upgrades", "GUI", null);
          EventManager.LoadMenu();
          break;
        }
      case ButtonType.LoadMenu:
        {
            Adunion4Unity.Instance.plusLog("GamePlayButtonUI.LoadMenu");
            AdVedioCallBack.Instance.stopPauseTimer();
            EventManager.LoadMenu();
          break;
        }
      case ButtonType.CompletedDifficulty:
        {
          EventManager.DifficultyCompleted();
          break;
        }
      case ButtonType.NextWave:
        {
          // The WaveComplete menu is closed before the next wave is requested.
          MenuManager.Instance.CloseMenu("WaveComplete");
          EndlessManager.Instance.LoadNextWave();
          break;
        }
      case ButtonType.QuitEndless:
        {
            Adunion4Unity.Instance.plusLog("GamePlayButtonUI.QuitEndless");
            AdVedioCallBack.Instance.stopPauseTimer();
            MenuManager.Instance.OpenMenu("EndofEndless" , true, true);
          break;
        }
      case ButtonType.ReplayEndless:
        {
            Adunion4Unity.Instance.plusLog("GamePlayButtonUI.ReplayEndless");
            AdVedioCallBack.Instance.stopPauseTimer();
            EventManager.RestartEndless();
          break;
        }

      case ButtonType.EndEndless:
        {
            Adunion4Unity.Instance.plusLog("GamePlayButtonUI.EndEndless");
            AdVedioCallBack.Instance.stopPauseTimer();
            // Resets timeScale to 1, closes the current menu, and then reports the current wave as
            // failed to end the run.
            Time.timeScale = 1;
          MenuManager.Instance.CloseCurrentMenu(false);
          EventManager.WaveFailed(EndlessManager.Instance.CurrentWave);
          break;
        }
    }
  }
}
