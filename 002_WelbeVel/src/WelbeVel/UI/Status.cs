/*
 * Shows the player's health bar and speed readout from player events. Health changes set the bar
 * fill. At or below a quarter they start a looping red colour tween, and above it they restore the
 * original colour and kill the tween. Speed changes fill a bar with the absolute speed. When a
 * Player is known they show a rounded value scaled by its forward speed limit, in Kmh or Mph
 * chosen from the current region.
 */
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI {
    public class Status : MonoBehaviour {
        [Header("Health")]
        public Image HealthBar;

        [Header("Speed")]
        public Slider SpeedBar;
        public Text SpeedText;
        public Image speedBar;

        string speedUnit = "Mph";
        /// <summary>
        /// Found in Awake and replaced whenever a player registers.
        /// </summary>
        protected Player _Player;

        Tween dangerTween;

        Color startColor;

        bool isMetric;

        protected void Awake() {
            _Player = FindObjectOfType<Player>();
            startColor = HealthBar.color;
        }

        void Start() {
            // Falls back to metric when no current region is available.
            isMetric = RegionInfo.CurrentRegion != null ? RegionInfo.CurrentRegion.IsMetric : true;
            speedUnit = isMetric ? "Kmh" : "Mph";
        }
        protected virtual void OnEnable() {
            EventManager.OnRegisterPlayer += OnRegisterPlayer;
            EventManager.OnPlayerHealthChanged += EventManager_OnPlayerHealthChanged;
            EventManager.OnPlayerSpeedChanged += EventManager_OnPlayerSpeedChanged;
            // Resets the display to zero speed and full health on each enable.
            EventManager_OnPlayerSpeedChanged(0);
            EventManager_OnPlayerHealthChanged(1f);
        }

        protected virtual void OnDisable() {
            EventManager.OnRegisterPlayer -= OnRegisterPlayer;
            EventManager.OnPlayerHealthChanged -= EventManager_OnPlayerHealthChanged;
            EventManager.OnPlayerSpeedChanged -= EventManager_OnPlayerSpeedChanged;
        }

        protected void OnRegisterPlayer(Transform trans) {
            _Player = trans.GetComponent<Player>();
        }

        protected virtual void EventManager_OnPlayerHealthChanged(float health) {
            if (HealthBar != null) {
                HealthBar.fillAmount = health;
            }

            // Restores the original colour once health is back above a quarter.
            if (HealthBar.fillAmount > 0.25f && HealthBar.color != startColor)
                HealthBar.color = startColor;


            //Start flashing red if under 0.25
            if (HealthBar.fillAmount <= 0.25f) {
                // A new tween starts only when none is playing, so repeated low-health events do
                // not stack tweens; it yoyos to red every 0.5 s indefinitely.
                if (dangerTween == null || !dangerTween.IsPlaying())
                    dangerTween = HealthBar.DOColor(Color.red, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
            else {
                if (dangerTween != null) 
                    dangerTween.Kill();
            }
        }

        protected virtual void EventManager_OnPlayerSpeedChanged(float speed) {
            if (speedBar != null) {
                speedBar.fillAmount = Mathf.Abs(speed);
               
            }
            if (_Player != null) {
                // For example, speed 0.4 with a forward limit of 10 shows 20 Kmh, or 10 Mph with
                // the 0.5 factor.
                var value = Mathf.Round(Mathf.Abs(speed) * _Player.Controller.maxSpeedForward * 5 * (isMetric ? 1f : 0.5f));
                if (SpeedText != null) {
                    SpeedText.text = value.ToString() + " <size=16>" + speedUnit + "</size>";
                }

            }else if (SpeedText != null) {
                    SpeedText.text = "0 <size=16>" + speedUnit + "</size>";
                }
            
        }
    }
}
