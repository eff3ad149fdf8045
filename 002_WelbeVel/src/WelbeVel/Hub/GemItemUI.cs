using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.Audio;

namespace WelbeVel.Hub
{
    /// <summary>
    /// Used to represent gems oin various section of the game's UI Such as, hub, power up screen and gem mine.
    /// </summary>
    public class GemItemUI : MonoBehaviour
    {
        /// <summary>
        /// The actual Gem image used for the UI
        /// </summary>
        [Header("Gem settings")]
        public Image GemImage;

        /// <summary>
        /// The number of token representation by this gem
        /// e.g 1 gem = x amount of token
        /// </summary>
        public int Value;

        /// <summary>
        /// Sound played after spawning this gem
        /// </summary>
        [Header("Audio")]
        public AudioClip BlinkSound;
        
        protected Tween _scaleTween;
        protected Tween _jumpTween;
        protected Vector3 _defaultScale;
        protected Vector3 _defaultPosition;

        #region Monobehaviour

        protected virtual void Awake()
        {
            // Captured once in Awake; ResetGem restores these, so moving the object later shifts
            // where a reset sends it back.
            _defaultScale = transform.localScale;
            _defaultPosition = transform.position;
        }

        #endregion

        public virtual void ResetGem()
        {
            SetActive(true);
            transform.localScale = _defaultScale;
            transform.position = _defaultPosition;
            if(_scaleTween != null)
            {
                _scaleTween.Kill();
            }
            if(_jumpTween != null)
            {
                _jumpTween.Kill();
            }
        }

        public bool IsPlaying()
        {
            // Only the jump tween counts; a running scale-in alone reports false.
            return _jumpTween != null && _jumpTween.IsPlaying();
        }

        /// <summary>
        /// Runs a spawn effect from the gem initial spawn point to the target (endpos)
        /// </summary>
        /// <param name="endPos">Target position</param>
        /// <param name="duration">Effect duration</param>
        /// <returns>Returns a tween</returns>
        public virtual Tween DoJumpFx(Transform endPos, float duration)
        {
            // Start is read from the image each time, so calling again mid-flight launches from
            // the current spot, not the original.
            Vector3 startPos = GemImage.transform.position;
            if(_jumpTween != null)
            {
                _jumpTween.Kill();
            }
            AudioManager.Instance.PlayOneShot(BlinkSound, 1F, SoundType.UI, 1F);
            // The end position is re-read every frame, so a moving target is tracked.
            _jumpTween = DOVirtual.Float(0, 1f, duration, delegate (float t)
            {
                Vector3 pos = startPos;
                pos.x = Mathf.Lerp(startPos.x, endPos.position.x, t);
                // Only y comes from the cubic with doubled endpoints, giving an eased vertical
                // path while x and z move linearly.
                pos.y = Math3D.CubicInterpolate(startPos, startPos, endPos.position, endPos.position, t).y;
                pos.z = Mathf.Lerp(startPos.z, endPos.position.z, t);
                GemImage.transform.position = pos;
            });
            // Unscaled update keeps the jump running while Time.timeScale is zero.
            _jumpTween.SetUpdate(true);
            _jumpTween.OnComplete(delegate ()
            {
                // Hides the gem when it lands; ResetGem is needed to show it again.
                SetActive(false);
            });
            return _jumpTween;
        }

        public virtual void SetActive(bool value, float delay = 0f)
        {
            // Without an image nothing changes, including the scale tween.
            if (GemImage == null)
            {
                return;
            }
            if(_scaleTween != null)
            {
                _scaleTween.Kill();
            }
            GemImage.enabled = value;
            if (value)
            {
                // Starts from zero so the bounce grows to the default scale captured in Awake.
                GemImage.transform.localScale = Vector3.zero;
                _scaleTween = GemImage.transform.DOScale(_defaultScale, 1f);
                _scaleTween.SetEase(Ease.OutBounce);
                _scaleTween.SetUpdate(true);
                _scaleTween.SetDelay(delay);
            }
        }
    }
}
