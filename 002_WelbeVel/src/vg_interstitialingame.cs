/*
 * Shows a full-screen banner loaded from houseadslink and reports impressions and clicks back to
 * that server, each request carrying vg_interstitial.GBundleId and the device's unique identifier.
 * loadbanner reads an XML banner description, puts its image into instImage, shows instcanvas and
 * pauses the game. closenow sets timeScale back to 1, then hides the canvas and destroys this
 * object. loadbanner fills spotid, adid and bannerLink, which the impression and click requests
 * later read.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class vg_interstitialingame : MonoBehaviour
{
    private string BundleId;

    private string BundleIdIos;

    [HideInInspector]
    public string UnityId;

    [HideInInspector]
    public string UnityIdIos;

    [HideInInspector]
    public string FBAdCode;

    public static string houseadslink;

    public static string houseadslinkbanner;

    public static string[] addcomarray;

    public static int adcounter;

    private Texture2D bannerimg;

    public Image instImage;

    public GameObject instcanvas;

    private string bannerLink;

    private string spotid;

    private string adid;

    private void Awake()
    {
    }

    private void SetInit()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    private void Start()
    {
        // The object survives scene loads, but closenow runs at once, so it is destroyed about
        // 0.05 s later.
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        this.closenow();
    }

    public void clicked()
    {
        print("click");
    }

    public void closenow()
    {
        // Undoes the timeScale of 0 that loadbanner sets when it shows a banner.
        Time.timeScale = 1f;
        base.StartCoroutine(this.removenowdelay());
    }

    private IEnumerator removenowdelay()
    {
        yield return new WaitForSeconds(0.05f);
        this.instcanvas.SetActive(false);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private IEnumerator makeclick()
    {
        WWW wwwRequest = new WWW(string.Concat(new string[]
			{
				houseadslink,
				"/loadbanneringame.php?clicked=1&spotid=",
				this.spotid,
				"&adid=",
				this.adid,
				"&bid=",
				vg_interstitial.GBundleId,
				"&deviceid=",
                UnityEngine.SystemInfo.deviceUniqueIdentifier
			}));
        yield return wwwRequest;
        Debug.Log("click command " + bannerLink);
        // bannerLink is split on colons, so a value such as "IAP:x" logs x as the in-app item.
        string[] CommandText = bannerLink.Split(new char[] { ':' });
        if (CommandText[0] == "IAP")
        {
            Debug.Log("show inapp -> " + CommandText[1]);
        }
        this.closenow();
        yield break;
    }

    private IEnumerator impressionok()
    {
        WWW wwwRequest = new WWW(string.Concat(new string[]
			{
				houseadslink,
				"/loadbanneringame.php?impressieok=1&spotid=",
				this.spotid,
				"&adid=",
				this.adid,
				"&bid=",
				vg_interstitial.GBundleId,
				"&deviceid=",
				UnityEngine.SystemInfo.deviceUniqueIdentifier
			}));
        yield return wwwRequest;
        yield break;
    }

    public IEnumerator loadbanner(int start = 0)
    {
        Debug.Log(houseadslink + "/loadbanneringame.php?load=" + start + "&bid=" + vg_interstitial.GBundleId + "&deviceid=" + UnityEngine.SystemInfo.deviceUniqueIdentifier);
        WWW wwwRequest = new WWW(houseadslink + "/loadbanneringame.php?load=" + start + "&bid=" + vg_interstitial.GBundleId + "&deviceid=" + UnityEngine.SystemInfo.deviceUniqueIdentifier);
        yield return wwwRequest;
        XmlDocument adDoc = new XmlDocument();
        adDoc.XmlResolver = null;
        // The response must hold a top-level banner element, which bList[0] refers to.
        adDoc.LoadXml(wwwRequest.text);
        XmlNodeList bList = adDoc.SelectNodes("banner");
        // When packed is "zero", no banner is shown, and spotid, adid and bannerLink keep their
        // earlier values.
        if (!(bList[0].SelectSingleNode("packed").InnerText == "zero"))
        {
            WWW www = new WWW(bList[0].SelectSingleNode("image").InnerText);
            // LoadImageIntoTexture replaces this 300x250 size with the size of the downloaded
            // image.
            this.bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
            yield return www;
            www.LoadImageIntoTexture(this.bannerimg);
            // The rect spans the whole texture, and the sprite's pivot is at its centre.
            this.instImage.sprite = Sprite.Create(this.bannerimg, new Rect(0f, 0f, this.bannerimg.width, this.bannerimg.height), new Vector2(0.5f, 0.5f));
            this.instcanvas.SetActive(true);
            Time.timeScale = 0f;
            this.spotid = bList[0].SelectSingleNode("spotid").InnerText;
            this.adid = bList[0].SelectSingleNode("adid").InnerText;
            this.bannerLink = bList[0].SelectSingleNode("link").InnerText;
            System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            int timestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
            // showtimeout is given in minutes, so a value of 5 stores the current Unix time plus
            // 300 seconds.
            PlayerPrefs.SetInt("vginstshowtimeoutpromo", timestamp + int.Parse(bList[0].SelectSingleNode("showtimeout").InnerText) * 60);
            // The impression is sent only after spotid and adid are stored, because the request
            // reads both.
            base.StartCoroutine(this.impressionok());
        }
        yield break;
    }
}
