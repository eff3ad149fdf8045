// Stand-in for DOTween (Demigiant DG.Tweening): enums and delegates.
namespace DG.Tweening
{
    /// <summary>Easing functions; Unset means the default (OutQuad).</summary>
    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        InSine = 2, OutSine = 3, InOutSine = 4,
        InQuad = 5, OutQuad = 6, InOutQuad = 7,
        InCubic = 8, OutCubic = 9, InOutCubic = 10,
        InQuart = 11, OutQuart = 12, InOutQuart = 13,
        InQuint = 14, OutQuint = 15, InOutQuint = 16,
        InExpo = 17, OutExpo = 18, InOutExpo = 19,
        InCirc = 20, OutCirc = 21, InOutCirc = 22,
        InElastic = 23, OutElastic = 24, InOutElastic = 25,
        InBack = 26, OutBack = 27, InOutBack = 28,
        InBounce = 29, OutBounce = 30, InOutBounce = 31
    }

    /// <summary>How a tween repeats its loops.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>How a rotation tween reaches its end angles.</summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    /// <summary>Shape of a path between its waypoints.</summary>
    public enum PathType
    {
        Linear,
        CatmullRom
    }

    /// <summary>How a path tween orients its target (only Full3D here).</summary>
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    /// <summary>A tween callback.</summary>
    public delegate void TweenCallback();

    /// <summary>A tween callback with a value.</summary>
    public delegate void TweenCallback<in T>(T value);
}

namespace DG.Tweening.Core
{
    /// <summary>Reads the value a DOTween.To tween drives.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes the value a DOTween.To tween drives.</summary>
    public delegate void DOSetter<in T>(T pNewValue);
}
