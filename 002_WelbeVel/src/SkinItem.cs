/*
 * One slot in a customization list. Callers set its icon, price text and currency icon, choose
 * which of three buttons is visible, and fire the BoolEvents that drive its equipped, selected and
 * locked visuals. Every setter skips a reference left unassigned. Disabling the slot also hides
 * the ad video icon when one is showing.
 */
using WelbeVel.UI;
using WelbeVel.Garage;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour {

    public Text PriceText;
    public Image SkinImage;
    public Image CurrencyIcon;

    [Space]
    public UIButton EquipButton;
    public UIButton PreviewButton;
    public UIButton SelectedButton;
    public UIButton SkinImageButton;


    [Space]
    public BoolEvent Equipped;
    public BoolEvent Selected;
    public BoolEvent Unlocked;

    public void SetIcon(Sprite icon) {
        if (SkinImage != null)
        {
            SkinImage.sprite = icon;
        }
    }

    /// <summary>
    /// Shows only the button that matches lockedType and hides the other two, so at most one state
    /// button is active at a time.
    /// </summary>
    public void SetState(ButtonLocked lockedType)
    {
        if (EquipButton != null)
        {
            EquipButton.gameObject.SetActive(lockedType == ButtonLocked.Equip);
        }
        if (PreviewButton != null)
        {            
            PreviewButton.gameObject.SetActive(lockedType == ButtonLocked.Preview);
        }
        if (SelectedButton != null)
        {
            SelectedButton.gameObject.SetActive(lockedType == ButtonLocked.Selected);
        }
    }

    public void SetPrice(int value)
    {
        if (PriceText != null)
        {
            PriceText.text = value.ToString();
        }
    }

    public void SetCurrencyIcon(Sprite sprite)
    {
        if (CurrencyIcon != null)
        {
            CurrencyIcon.sprite = sprite;
        }
    }

    void OnEnable(){
        Adunion4Unity.Instance.plusLog("SkinItem.OnEnable");
    }

    void OnDisable(){
        Adunion4Unity.Instance.plusLog("SkinItem.OnDisable");
        if (Adunion4Unity.Instance.curIconName != "") {
            Adunion4Unity.Instance.HiddenVideoIcon();
        }
    }

    public enum ButtonLocked {
        Preview,
        Equip,
        Selected
    }
}
