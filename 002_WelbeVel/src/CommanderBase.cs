/*
 * Base for panels that show one commander's entry from the shared Database. The panel is chosen by
 * the index field, and its optional Text, Image and GameObject widgets are filled from that entry.
 * Subclasses call SetCommanderUI to draw stats and override UnLocked to add their own
 * lock-dependent widgets.
 */
using UnityEngine;
using WelbeVel;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.Utility;

public abstract class CommanderBase : MonoBehaviour
{

  public int index;
  /// <summary>
  /// Reads Database.Commanders[index] on every access, so changing index immediately switches which
  /// entry is read.
  /// </summary>
  public CommanderDataObject CommanderData
  {
    get { return Singleton<Database>.Instance.Commanders[index]; }
  }

  [Space]
  public Text PrimaryGunText;
  public GameObject PrimaryGunObject;
  [Space]
  public Text AutomaticGunText;
  public GameObject AutomaticGunObject;
  [Space]
  public Text ArmorText;
  public GameObject ArmorObject;
  [Space]
  public Text Speed;
  public GameObject SpeedObject;
  [Space]
  public Text Name;
  public Image Avatar;
  public Text Rank;


  /// <summary>
  /// Each widget is optional, and null references are skipped. A stat row is hidden when its stat
  /// is zero. Its label shows the stat times five, rounded, so a stat of 0.6 shows "+ 3".
  /// </summary>
  protected virtual void SetCommanderUI(CommanderDataObject commanderData)
  {
    if (PrimaryGunObject != null)
    {
      PrimaryGunObject.SetActive(commanderData.PrimaryGun != 0);
    }

    if (PrimaryGunText != null)
    {
      // Mathf.Round rounds halves to the even number, so 1.5 * 5 = 7.5 shows "+ 8" and 0.5 * 5 =
      // 2.5 shows "+ 2".
      PrimaryGunText.text = "+ " + Mathf.Round(commanderData.PrimaryGun * 5).ToString();
    }

    if (AutomaticGunObject != null)
    {
      AutomaticGunObject.SetActive(commanderData.AutomaticGun != 0);
    }

    if (AutomaticGunText != null)
    {
      AutomaticGunText.text = "+ " + Mathf.Round(commanderData.AutomaticGun * 5).ToString();
    }

    if (ArmorObject != null)
    {
      ArmorObject.SetActive(commanderData.Armor != 0);
    }

    if (ArmorText != null)
    {
      ArmorText.text = "+ " + Mathf.Round(commanderData.Armor * 5).ToString();
    }

    if (SpeedObject != null)
    {
      SpeedObject.SetActive(commanderData.Speed != 0);
    }

    if (Speed != null)
    {
      Speed.text = "+ " + Mathf.Round(commanderData.Speed * 5).ToString();
    }

    if (Name != null)
    {
      Name.text = commanderData.Name;
    }

    if (Avatar != null)
    {
      Avatar.sprite = commanderData.Avatar;
    }

    if (Rank != null)
    {
      Rank.text = commanderData.Rank.ToString();
    }
  }

  /// <summary>
  /// Chooses Avatar when value is true and AvatarBW otherwise. Subclasses call this base and then
  /// gate their buttons on the same flag.
  /// </summary>
  protected virtual void UnLocked(bool value, CommanderDataObject commanderData)
  {
    if (Avatar != null)
    {
      Avatar.sprite = value ? commanderData.Avatar : commanderData.AvatarBW;
    }
  }
}
