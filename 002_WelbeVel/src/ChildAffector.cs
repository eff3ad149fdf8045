/*
 * Plays a staggered scale-and-colour flash across the direct children of this object. Awake caches
 * one Image per child and paints each StartingColor. Play, which Awake calls only when PlayOnAwake
 * is set, resets the colours and starts the per-child DOTween animations after Delay seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using WelbeVel.UI;

public class ChildAffector : MonoBehaviour
{
    public float ChildDelay = 1f;
    public float EndDelay = 1f;
    public float ScaleFrom = 1f;
    public bool PlayOnAwake = false;
    public float Delay = 0f;
    public float FlashToDuration = 1f;
    public float ToEndDuration = 1f;

    public Color StartingColor;
    public Color FlashToColor;
    public Color EndColor;

    Image[] images;

    void Awake()
    {
        Init();

        if (PlayOnAwake)
        {
            Play();
        }
    }

    void Init()
    {
        // The array is sized from the child count at Awake. Children added later are not animated.
        images = new Image[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every direct child must carry an Image. GetComponent returns null otherwise, and the
            // next line would then throw.
            images[i] = transform.GetChild(i).GetComponent<Image>();
            images[i].color = StartingColor;
        }
    }

    void SetInitColors()
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].color = StartingColor;
        }
    }

    void Play()
    {
        SetInitColors();
        DOVirtual.DelayedCall(Delay, Animate);
    }

    void Animate()
    {
        for (int i = 0; i < images.Length; i++)
        {
            var rect = images[i].transform as RectTransform;
            rect.localScale = new Vector3(ScaleFrom, ScaleFrom, 1);
            // Child i grows from ScaleFrom to 1 and flashes starting at i * ChildDelay. For
            // example, ChildDelay 0.5 gives child 2 a 1 second offset.
            rect.DOScale(1, FlashToDuration).SetDelay(i * ChildDelay).SetEase(Ease.Linear);
            images[i].DOColor(FlashToColor, FlashToDuration).SetDelay(i * ChildDelay);
            // The fade to EndColor starts at FlashToDuration + EndDelay * i and does not depend on
            // ChildDelay. With both at 1, child 2 begins fading at 3 seconds.
            images[i].DOColor(EndColor, ToEndDuration).SetDelay(FlashToDuration + (EndDelay * i));
        }
    }

    void Update()
    {

    }
}
