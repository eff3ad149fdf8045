/*
 * Offers the player a prompt when they can afford a locked shop vehicle. On Start it builds its
 * lists from the database, and in a menu it may replay a selection saved before a scene change.
 * Until a message has been handled, Update checks soft currency first and then hard currency. Each
 * check picks the most expensive locked vehicle the player can afford and records its index. A
 * counter in PlayerPrefs lets only every third qualifying check actually open the prompt. Checking
 * out either selects the vehicle in the garage menu directly or saves the index and loads the GUI
 * scene, whose instance picks the index up in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WelbeVel.Garage;
using WelbeVel;

public class UnlockMessageManager : MonoBehaviour 
{
    const int WAIT_PER_SHOW = 3;

    [Header("Main")]
    [SerializeField]
    private GameObject shopItem;
    [SerializeField]
    private UnlockMessageLayout messageTab;

    [Header("Menu Options")]
    [SerializeField]
    private bool inMenu;
    [SerializeField]
    private GarageMenu garageMenu;

    [Header("Options")]
    [SerializeField]
    private bool useSoftCurreny;
    [SerializeField]
    private bool useHardCurreny;

    /// <summary>
    /// Once true, Update stops checking for the lifetime of this instance, whether or not the
    /// prompt was opened.
    /// </summary>
    private bool showedMessage;

    private List<PlayerShipData> garageList;
    /// <summary>
    /// Holds every shop vehicle in database order, so a position here is the index handed to the
    /// garage menu.
    /// </summary>
    private List<PlayerShipData> garageIndexList;
    private int currentIndex;

	// Use this for initialization
	void Start ()
    {
        currentIndex = 0;
        showedMessage = false;
        garageList = new List<PlayerShipData>();
        garageIndexList = new List<PlayerShipData>();


        load();

        // Consumes the flag saved by OnGoToUnlockedTank outside the menu. It is cleared first so
        // it is used only once, and showedMessage stops this instance from prompting again.
        if (inMenu && PlayerPrefs.GetInt("NEWUNLOCK_HASTOSHOW") == 1)
        {
            PlayerPrefs.SetInt("NEWUNLOCK_HASTOSHOW", 0);
            showedMessage = true;
            int index = PlayerPrefs.GetInt("NEWUNLOCK_INDEXTOSHOW");
            StartCoroutine(showUnlockedTank(index, 0.0f));
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!showedMessage)
        {
            if (useSoftCurreny)
            {
                checkSoftCurreny();
            }

            // Skips the hard currency check when the soft currency check already handled a message
            // this frame.
            if (showedMessage)
                return;

            if (useHardCurreny)
            {
                checkHardCurrency();
            }
        }
    }

    void load()
    {
        foreach (Database.Tank shop in WelbeVel.Singleton<Database>.Instance.Tanks)
        {
            if (!shop.ShopItem)
                continue;

            // Each shop entry is spawned briefly only to read its ship data and stats, then
            // destroyed at the end of the loop.
            GameObject item = Instantiate(shopItem, this.transform);
            item.name = shop.ID;
            GaragePlayer tank = item.GetComponent<GaragePlayer>();
            tank.SpawnShip(shop.ID); 
            PlayerShipData data = tank.PlayerShipData;
            ShipStats shipStats = tank.ShipStats;
            // Only locked vehicles that are neither daily rewards nor IAP-only can be offered, but
            // every shop vehicle is indexed.
            if ( !shipStats.Unlocked )
            {
                if (!data.DailyRewards && !data.IAPOnly)
                {
                    garageList.Add(data);
                }
            }
            garageIndexList.Add(data);

            Destroy(item);
        }
    }

    private void checkSoftCurreny()
    {
        List<PlayerShipData> tempList = new List<PlayerShipData>();
        int currentSoft = WelbeVel.Singleton<Account>.Instance.SoftCurrency;
        for (int i = 0; i < garageList.Count; i++)
        {
            PlayerShipData data = garageList[i];

            // A price equal to the balance counts as affordable, for example 500 against a balance
            // of 500.
            if (currentSoft >= data.SoftCurrency)
            {
                tempList.Add(data);
            }
        }

        PlayerShipData mostExpensive = null;
        for (int i = 0; i < tempList.Count; i++)
        {
            PlayerShipData data = tempList[i];
            // Keeps the most expensive vehicle the player can afford.
            if (mostExpensive == null || mostExpensive.SoftCurrency < data.SoftCurrency)
            {
                mostExpensive = data;
            }
        }

        if (mostExpensive != null)
        {
            setCurrentIndex(mostExpensive);
            acivateMessage();
            return;
        }
    }

    private void checkHardCurrency()
    {
        List<PlayerShipData> tempList = new List<PlayerShipData>();
        int currentHard = WelbeVel.Singleton<Account>.Instance.HardCurrency;
        for (int i = 0; i < garageList.Count; i++)
        {
            PlayerShipData data = garageList[i];

            if (currentHard >= data.HardCurrency)
            {
                tempList.Add(data);
            }
        }

        PlayerShipData mostExpensive = null;
        for (int i = 0; i < tempList.Count; i++)
        {
            PlayerShipData data = tempList[i];
            // The comparison is strict, so when two vehicles share the highest price, the one
            // found first in the list is kept.
            if (mostExpensive == null || mostExpensive.HardCurrency < data.HardCurrency)
            {
                mostExpensive = data;
            }
        }

        if (mostExpensive != null)
        {
            setCurrentIndex(mostExpensive);
            acivateMessage();
            return;
        }
    }

    private void acivateMessage()
    {
        // The counter advances once per qualifying check and the prompt opens when it reaches 3.
        // Stored values 0 and 1 become 1 and 2 with no prompt, and a stored 2 becomes 3, which
        // resets it to 0 and opens the prompt.
        int toWaitTimes = PlayerPrefs.GetInt("NEWUNLOCK_TIMENOTSHOWEN") + 1;
        if (toWaitTimes >= WAIT_PER_SHOW)
        {
            PlayerPrefs.SetInt("NEWUNLOCK_TIMENOTSHOWEN", 0);
            showedMessage = true;
            messageTab.open(OnGoToUnlockedTank);
        }
        else
        {
            PlayerPrefs.SetInt("NEWUNLOCK_TIMENOTSHOWEN", toWaitTimes);
            showedMessage = true;
        }
    }

    private void setCurrentIndex(PlayerShipData search)
    {
        int total = garageIndexList.Count;
        for (int i = 0; i < total; i++)
        {
            // Matches the same object by reference. If no match is found, currentIndex keeps its
            // previous value.
            if (garageIndexList[i] == search)
            {
                currentIndex = i;
                return;
            }
        }
    }

    void OnGoToUnlockedTank()
    {
        if (inMenu && garageMenu != null)
        {
            // Already in the menu: the garage menu is pointed at the vehicle directly.
            garageMenu.CurrentItemIndex = currentIndex;
        }
        else
        {
            messageTab.gameObject.SetActive(true);
            // Saved for the UnlockMessageManager in the loaded scene, whose Start reads both
            // values when inMenu is set.
            PlayerPrefs.SetInt("NEWUNLOCK_HASTOSHOW", 1);
            PlayerPrefs.SetInt("NEWUNLOCK_INDEXTOSHOW", currentIndex);
            UnityEngine.SceneManagement.SceneManager.LoadScene("GUI");
        }

    }

    IEnumerator showUnlockedTank(int index, float wait)
    {
        // The index is assigned only after the current frame has finished, not during Start
        // itself.
        yield return new WaitForEndOfFrame();
        garageMenu.CurrentItemIndex = index;
    }
}
