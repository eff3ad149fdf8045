/*
 * Shows a floating "+amount label" text each time a pickup event fires, then slides it upward and
 * hides it. OnEnable subscribes to the event and records the text's resting Y and how far it
 * rises. Each pickup first resets any running rise, builds the text, shows it and starts a
 * three-second move whose completion calls TweenReset to hide it and put it back at the resting Y.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PickupMessage : MonoBehaviour
{
	public Text Message;

    private RectTransform rect;
    private float tweenHeight;
    private float startY;
    private Tween moveTween;

	void OnEnable()
	{
		EventManager.OnPickup += EventManager_OnPickup;

        rect = Message.GetComponent<RectTransform>();
        startY = rect.localPosition.y;
        // Integer division before conversion to float, so a 1080-pixel screen gives 108, and so
        // does 1089.
        tweenHeight = Screen.height / 10; //height of a row
        Message.gameObject.SetActive(false);
    }

    void OnDisable()
	{
		EventManager.OnPickup -= EventManager_OnPickup;
	}

	void EventManager_OnPickup(PickupType type, float amount)
	{
        // Kills a rise still in progress so a new pickup restarts from the resting Y instead of
        // from mid-air.
        TweenReset();

        // Types without a localized label keep their enum name, so a Speed pickup shows "Speed".
        string message = type.ToString();
        switch (type)
        {
            case PickupType.Repair: message = I2.Loc.ScriptLocalization.Get("Special Powers/Repair Label"); break;
            case PickupType.DamageIncrease: break;
            case PickupType.Speed: break;
            case PickupType.Gold: message = I2.Loc.ScriptLocalization.Get("Daily Spins/Gold Reward"); break;
            case PickupType.Cash: message = I2.Loc.ScriptLocalization.Get("Daily Spins/Cash Reward"); break;
            case PickupType.Torpedo: message = I2.Loc.ScriptLocalization.Get("Special Powers/Torpedo Label"); break;
            case PickupType.Missile: break;
            case PickupType.Airstrike: message = I2.Loc.ScriptLocalization.Get("Special Powers/Airstrike Label"); break;
        }
        // A Gold pickup of 50 reads "+50 " followed by the localized gold label.
        Message.text = "+" + amount + " " + message;

        Message.gameObject.SetActive(true);

        moveTween = rect.DOLocalMoveY(startY + tweenHeight, 3).OnComplete(TweenReset);
    }

    void TweenReset()
    {
        if (moveTween != null)
        {
            moveTween.Kill(false);
        }
        Message.gameObject.SetActive(false);
        rect.localPosition = new Vector3(rect.localPosition.x, startY, 0);
    }
}
