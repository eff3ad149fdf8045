/*
 * Shows a health bar for the boss enemy. It listens for enemy registrations and keeps the Enemy
 * and Health of the latest one flagged as a boss. Each frame it fills the bar with current over
 * start health and sets the name label. The bar is hidden while no boss is known or once its fill
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class BossSliderUI : MonoBehaviour {


    public Text BossName;
    public GameObject HideObject;
    public Image BossSlider;

    protected Health _BossEnemyHealth;
    protected Enemy _BossEnemy;

    void Awake() {
        EventManager.OnRegisterEnemy += OnRegisterEnemy;
    }

    void OnDestroy() {
        EventManager.OnRegisterEnemy -= OnRegisterEnemy;
    }

    /// <summary>
    /// A later boss registration replaces the earlier one; transforms without an Enemy, or whose
    /// Enemy is not a boss, change nothing.
    /// </summary>
    void OnRegisterEnemy(Transform trans) {
        Enemy enemy = trans.GetComponent<Enemy>();
        if (enemy != null) {
            if (enemy.IsBoss) {
                _BossEnemyHealth = trans.GetComponent<Health>();
                _BossEnemy = enemy;
            }
        }
    }

    void Update() {
        if (BossSlider != null) {
            HideObject.gameObject.SetActive(_BossEnemyHealth != null);
            if ( _BossEnemyHealth != null) {
                // Clamp01 keeps the fill within 0..1; for example 40 of 200 health gives 0.2, and
                // anything above start health shows as full.
                BossSlider.fillAmount = Mathf.Clamp01(_BossEnemyHealth.CurrentHealth / _BossEnemyHealth.StartHealth);
                BossName.text = "Enemy Boss: " + _BossEnemy.Data.UIFriendlyName;
                // Hidden again once the boss is sunk.
                HideObject.SetActive(BossSlider.fillAmount != 0);
            }
        }
    }
}
