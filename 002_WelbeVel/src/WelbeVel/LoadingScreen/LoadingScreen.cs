/*
 * Drives a full-screen loading overlay for real scene loads and for timed fake loads that end with
 * an ad. Load starts an async load with scene activation held back. Update then fills the bar,
 * lets the scene activate once progress reaches 0.9, and closes the overlay shortly after the load
 * finishes. LoadFake instead runs a random counter in Update; when it reaches 100, a black overlay
 * appears and then an ad is shown or the load ends at once, and both paths finish in SafetyClose.
 * Delays go through UnscaledInvoke, so they still run after LoadingReady has set the time scale to
 * zero.
 */
using System.Collections;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using WelbeVel.UI;

namespace WelbeVel.LoadingScreen
{
    using UnityEngine;
    using UnityEngine.UI;

    public class LoadingScreen : Singleton<LoadingScreen>
    {
        /// <summary>
        /// Taken from this same object in Ini and may be null, in which case no ad is shown and no
        /// ad handlers are hooked.
        /// </summary>
        private IShowAd ad;

        [Header("Canvas overlay to show when loading")]
        public GameObject OverLay;

        [Header("Shows the ad when scene is loaded")]
        public bool EnableAd = true;
        public GameObject BlackOverLay;
        public bool PreloadAfterSceneLoad;

        public UnityEvent OnAdClosedEvent;
        public UnityEvent OnSafetyCloseEvent;
        public bool LoadingMenu;

        [Header("Amount of seconds before showing the scene")]
        public float SceneDelay;

        /// <summary>
        /// Set once the scene has been allowed to activate, so Update calls ShowScene only once per
        /// load.
        /// </summary>
        private bool isVirtuallyDone;

        /// <summary>
        /// Fake progress toward 100, raised each frame by a random step of 0 to 20.
        /// </summary>
        private float FakeLoad;
        private bool isFakeLoading;
        private bool forceAd;
        private System.Action fakeLoadCallback;

        [Header("Loading bar")]
        public Image loadingBar;
        public UIButton StartBattle;
        public AnimationCurve startBattleCurve;
        public float startBattleDuration = 1f;
        public float startScale;
        public float endScale = 1f;
        public Text loadingText;
        public LoadingText loadingTextClass;
        public GameObject loadingIcon;

        [SerializeField] private GameObject missionBriefing;
        [SerializeField] private GameObject missionObjectives;

        public const float AdCooldownInSeconds = 180;
        /// <summary>
        /// Real-time seconds of the last ad; since it starts at 0, an unforced ad can only show
        /// once more than 180 seconds have passed since startup.
        /// </summary>
        private float lastAd = 0;
        protected override void Ini()
        {
            ad = GetComponent(typeof(IShowAd)) as IShowAd;
            StartBattle.onClick.AddListener(StartGame);
            LoadingMenu = false;
        }
        void OnEnable()
        {
            loadingText.text = "LOADING";
            loadingIcon.SetActive(true);
        }
        /// <summary>
        /// With LoadingMenu set, the game starts straight away; otherwise the game pauses and waits
        /// for the start button. LoadingMenu is then cleared, so each menu load must set it again.
        /// </summary>
        public void LoadingReady()
        {
            loadingTextClass.StopAllCoroutines();
            loadingText.text = "READY";
            loadingIcon.SetActive(false);

            if (LoadingMenu)
            {
                StartGame();
            }
            else
            {
                // In this class, only SafetyClose sets the time scale back to 1.
                Time.timeScale = 0;
                StartBattle.gameObject.SetActive(true);
                StartCoroutine(StartScaleTween());
            }

            LoadingMenu = false;
        }

        /// <summary>
        /// Uses real time because LoadingReady has just set the time scale to zero. Example: with
        /// startScale 0, endScale 1 and a curve value of 0.8 halfway, the scale there is 0.8; the
        /// last line snaps to endScale because the loop stops before position 1.
        /// </summary>
        private IEnumerator StartScaleTween()
        {
            StartBattle.transform.localScale = new Vector3(startScale, startScale, startScale);

            float currentTweenPosition = 0;
            yield return new WaitForSecondsRealtime(0.35f);
            while (currentTweenPosition < 1)
            {
                float s = startScale + startBattleCurve.Evaluate(currentTweenPosition) * (endScale - startScale);
                StartBattle.transform.localScale = new Vector3(s, s, s);
                currentTweenPosition += Time.unscaledDeltaTime / startBattleDuration;
                yield return null;
            }
            StartBattle.transform.localScale = new Vector3(endScale, endScale, endScale);
        }

        private AsyncOperation async;

        /// <summary>
        /// Reads 0 while no load is running; Unity holds this at 0.9 while scene activation is held
        /// back.
        /// </summary>
        public float Progress
        {
            get
            {
                if (async == null)
                    return 0;
                else
                    return async.progress;
            }
        }

        public void ShowLoadingScreen()
        {
            StartBattle.gameObject.SetActive(false);
            OverLay.SetActive(true);

            // The mission panels appear only for a level load, not for a menu load.
            missionBriefing.SetActive(!LoadingMenu);
            missionObjectives.SetActive(!LoadingMenu);
        }

        public void HideLoadingScreen()
        {
            OverLay.SetActive(false);
        }

        private void StartGame()
        {
            if (LoadInScenes.Instance.CanStartGame)
                LoadInScenes.Instance.StartGame();

            loadingText.text = "LOADING";
        }

        public void Load(string levelName)
        {
            // A second call while a load is still running is ignored; ShowScene later removes the
            // ad handlers hooked below.
            if (async != null)
            {
                if (!async.isDone)
                    return;
            }

            isVirtuallyDone = false;

            if (ad != null)
            {
                ad.OnCloseCallBack += OnAdClosed;
                ad.OnFailCallBack += OnAdFailClosed;
            }

            OverLay.SetActive(true);
            StartCoroutine(LoadScene(levelName));
        }

        public void Load(int index)
        {
            if (async != null)
            {
                if (!async.isDone)
                    return;
            }

            isVirtuallyDone = false;

            if (ad != null)
            {
                ad.OnCloseCallBack += OnAdClosed;
                ad.OnFailCallBack += OnAdFailClosed;
            }

            OverLay.SetActive(true);
            StartCoroutine(LoadSceneByIndex(index));
        }

        IEnumerator LoadSceneByIndex(int index)
        {
            async = SceneManager.LoadSceneAsync(index);
            // Holding activation back lets Update decide when the new scene replaces the current
            // one.
            async.allowSceneActivation = false;

            yield return async;
        }

        IEnumerator LoadScene(string levelName)
        {
            async = SceneManager.LoadSceneAsync(levelName);
            async.allowSceneActivation = false;

            yield return async;
        }

        /// <summary>
        /// Both ways an ad can end show the scene after SceneDelay real seconds.
        /// </summary>
        void OnAdFailClosed()
        {
            Debug.Log(this + " - OnAdFailClosed");
            UnscaledInvoke("ShowScene", SceneDelay);
        }
        void OnAdClosed()
        {
            Debug.Log(this + " - OnAdClosed");
            UnscaledInvoke("ShowScene", SceneDelay);
        }

        void ShowScene()
        {
            Debug.Log("Showing Next Scene");
            async.allowSceneActivation = true;

            if (ad != null)
            {
                ad.OnCloseCallBack -= OnAdClosed;
                ad.OnFailCallBack -= OnAdFailClosed;
            }
        }

        void ShowAdInvoked()
        {
            // A forced ad, or one 180 seconds after the last, is shown and closes the overlay when
            // it ends; otherwise the fake load ends at once, as if its ad had closed.
            if (ad != null && (forceAd || lastAd + AdCooldownInSeconds < Time.realtimeSinceStartup))
            {
                ad.Show();
                SetAdCooldown();
            }
            else
            {
                if (fakeLoadCallback != null)
                    fakeLoadCallback();
                OnFakeLoadClose();
            }
        }

        public void SetAdCooldown()
        {
            lastAd = Time.realtimeSinceStartup;
        }

        void Update()
        {
            if (isFakeLoading)
            {
                // Example: steps averaging 10 reach 100 in about ten frames, and never in fewer
                // than five.
                FakeLoad += Random.value * 20;

                if (FakeLoad >= 100)
                {
                    Debug.Log("Show black overlay!");
                    isFakeLoading = false;
                    BlackOverLay.SetActive(true);
                    // Runs after 0.2 real seconds, with the black overlay already covering the
                    // screen.
                    UnscaledInvoke("ShowAdInvoked", 0.2f);
                }
            }
            else
            {
                if (async != null)
                    loadingBar.fillAmount = async.progress;

                if (!isVirtuallyDone)
                {
                    if (async != null)
                    {
                        // Progress stops at 0.9 while activation is held back, so this is when the
                        // scene may activate.
                        if (async.progress >= 0.9f)
                        {
                            ShowScene();
                            isVirtuallyDone = true;
                        }
                    }
                }

                // Clearing async lets the next Load start and puts Progress back to 0; the overlay
                // closes 0.4 real seconds later.
                if (async != null && async.isDone)
                {
                    UnscaledInvoke("SafetyClose", 0.4f);
                    if (PreloadAfterSceneLoad)
                    {
                        if (ad != null)
                            ad.Preload();
                    }
                    async = null;
                }
            }
        }

        /// <summary>
        /// The caller's callback is added to both the close and the fail events, so it runs
        /// whichever way the ad ends, or at the end of the fake load when no ad is shown.
        /// </summary>
        public void LoadFake(System.Action cb, bool forceAd = false)
        {
            FakeLoad = 0;
            this.forceAd = forceAd;
            fakeLoadCallback = cb;

            if (ad != null)
            {
                if (cb != null)
                {
                    ad.OnCloseCallBack += cb;
                    ad.OnFailCallBack += cb;
                }

                // OnFakeLoadClose ends the fake load whichever way the ad ends; SafetyClose later
                // clears all these handlers.
                ad.OnCloseCallBack += OnFakeLoadClose;
                ad.OnFailCallBack += OnFakeLoadClose;

            }

            if (ChiefMediationHandler.Instance != null)
            {
                ChiefMediationHandler.Instance.RequestBanner();
            }

            OverLay.SetActive(true);
            isFakeLoading = true;
        }

        /// <summary>
        /// Ends a fake load by closing the overlay after SceneDelay real seconds and clearing every
        /// ad handler at once.
        /// </summary>
        void OnFakeLoadAndFailed()
        {
            Debug.Log("FAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAIL");
            UnscaledInvoke("SafetyClose", SceneDelay);
            ad.ClearCloseCallBack();
            ad.ClearFailCallBack();
            isFakeLoading = false;
            if (OnAdClosedEvent != null)
                OnAdClosedEvent.Invoke();
        }

        /// <summary>
        /// Raises OnAdClosedEvent even when no ad was shown, then closes 0.1 real seconds later.
        /// </summary>
        void OnFakeLoadClose()
        {
            isFakeLoading = false;
            if (OnAdClosedEvent != null)
                OnAdClosedEvent.Invoke();

            UnscaledInvoke("SafetyClose", 0.1f);
        }

        /// <summary>
        /// Resets what a load set up: it hides both overlays, restores the time scale and drops
        /// every ad handler, so hooks from Load or LoadFake do not fire for a later ad.
        /// </summary>
        public void SafetyClose()
        {
            Debug.Log("SafetyClose");
            OverLay.SetActive(false);
            BlackOverLay.SetActive(false);
            Time.timeScale = 1;

            if (ad != null)
            {
                ad.ClearCloseCallBack();
                ad.ClearFailCallBack();
            }
            if (OnSafetyCloseEvent != null)
                OnSafetyCloseEvent.Invoke();
        }

        /// <summary>
        /// Unlike MonoBehaviour.Invoke, this counts unscaled time, so delays still elapse while the
        /// time scale is zero.
        /// </summary>
        public void UnscaledInvoke(string functionName, float delay)
        {
            StartCoroutine(InvokeRealTimeHelper(functionName, delay));
        }

        private IEnumerator InvokeRealTimeHelper(string functionName, float delay)
        {
            float timeElapsed = 0;
            while (timeElapsed < delay)
            {
                timeElapsed += Time.unscaledDeltaTime;// increase in realtime
                yield return null;// skip one frame
            }
            // SendMessage calls the named method on every component of this object, private ones
            // included; a delay of 0 runs it within the calling frame without waiting.
            SendMessage(functionName);
        }
    }
}
