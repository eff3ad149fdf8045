/*
 * Turns a click on the attached UIButton into a video ad request, and when the registered callback
 * runs, logs an analytics event and adds a spin to the linked wheel.
 */
using UnityEngine;
using WelbeVel.Analytics;
using WelbeVel.Audio;
using WelbeVel.UI;

namespace WelbeVel.SpinTheWheel

{
    [RequireComponent(typeof(UIButton))]
    public class VideoAdFreeSpinButton : MonoBehaviour
    {
        public SpinTheWheelBase SpinTheWheelObject;

        protected UIButton button;

        protected virtual void Awake()
        {
            button = GetComponent<UIButton>();
            button.onClick.AddListener(OnClick);
        }
        protected virtual void OnClick()
        {
			Debug.Log("+++ Video==============> 6");
			Adunion4Unity.Instance.ShowVideoAd("18");
			// VideoCallback_Spin is registered here to grant the reward.
			AdVedioCallBack.Instance.SetCallback(VideoCallback_Spin);
        }


        public void VideoCallback_Spin()
        {
            AnalyticsManager.CreateEvent("VideoRewards", "Free Spin");
            // SpinTheWheelObject must be assigned; each callback adds one spin.
            SpinTheWheelObject.SpinCount++;
        }
    }
}
