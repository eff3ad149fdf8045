/*
 * Holds the UI references and data for one more-games banner entry. Its click handler only logs,
 * and bundleID is kept out of the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.MoreGames { 
    public class BannerItem : MonoBehaviour
    {
        public string GameURL;
        public Text NameField;
        public RawImage Face, Icon;
        public Text MessageText;
        public Image InstallButtonImage;
        public Text InstallButtonText;

        [HideInInspector]
        public string bundleID;

        public void OnClicked()
        {
            Debug.Log("WelbeVel.MoreGames.BannerItem.OnClicked");
        }
    }
}
