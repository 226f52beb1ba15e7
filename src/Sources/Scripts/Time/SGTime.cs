using DG.Tweening;
using UnityEngine;

/// <summary> The game's clock: its scales (debug, freeze, game speed, pause, slow motion) multiply into Unity's time scale. </summary>
public static class SGTime
{
    public const string TweenSlowMotion = "TweenSlowMotion";

    private static float baseScale = 1f;
    private static float gameFreezeScale = 1f;
    private static float gameSpeedScale = 1f;
    private static float pauseScale = 1f;
    private static float slowMotionScale = 1f;

    #region Public static properties

    /// <summary> The scaled time of the frame. </summary>
    public static float DeltaTime => Time.deltaTime;
    public static float UnscaledDeltaTime => Time.unscaledDeltaTime;
    /// <summary> The scaled, smoothed time of the frame. </summary>
    public static float DeltaSmooth => Time.smoothDeltaTime;

    /// <summary> The resulting time scale; setting it sets the base (debug) scale. </summary>
    public static float Scale
    {
        get => Time.timeScale;
        set { baseScale = value; Apply(); }
    }
    /// <summary> 0 while the game is frozen (e.g. level up screen), else 1. </summary>
    public static float GameFreezeScale
    {
        get => gameFreezeScale;
        set { gameFreezeScale = value; Apply(); }
    }
    /// <summary> The game speed of the options. </summary>
    public static float GameSpeedScale
    {
        get => gameSpeedScale;
        set { gameSpeedScale = value; Apply(); }
    }
    /// <summary> 0 while paused, else 1. </summary>
    public static float PauseScale
    {
        get => pauseScale;
        set { pauseScale = value; Apply(); }
    }
    /// <summary> Lower than 1 in slow motion. </summary>
    public static float SlowMotionScale
    {
        get => slowMotionScale;
        set { slowMotionScale = value; Apply(); }
    }

    #endregion
    #region Public static methods

    /// <summary> Starts the clock: every scale back to normal, the game speed set to the loaded slot's. </summary>
    public static void Init()
    {
        DOTween.Kill(TweenSlowMotion);
        baseScale = gameFreezeScale = pauseScale = slowMotionScale = 1f;
        gameSpeedScale = GameSettings.GameSpeed;
        Apply();
    }

    /// <summary> Goes into slow motion. </summary>
    public static Tweener SlowIn(float scale, float duration, Ease ease = Ease.OutCubic)
    {
        DOTween.Kill(TweenSlowMotion);
        return TweenSlowMotionTo(scale, duration, ease);
    }

    /// <summary> Goes back from slow motion to normal speed. </summary>
    public static Tweener SlowOut(float duration, Ease ease = Ease.InCubic, TweenCallback onComplete = null)
    {
        DOTween.Kill(TweenSlowMotion);
        return TweenSlowMotionTo(1f, duration, ease).OnComplete(onComplete);
    }

    /// <summary> Goes into slow motion, stays there, then goes back to normal speed. </summary>
    ///
    /// <param name="scale">		The slow motion scale. </param>
    /// <param name="duration"> 	How long it stays slow (real time). </param>
    /// <param name="inDuration">	Duration of the slowing. </param>
    /// <param name="outDuration">	Duration of the return to normal. </param>
    public static Sequence SlowInOut(float scale, float duration, float inDuration, float outDuration, Ease easeIn = Ease.OutCubic, Ease easeOut = Ease.InCubic)
    {
        DOTween.Kill(TweenSlowMotion);
        return DOTween.Sequence()
            .Append(TweenSlowMotionTo(scale, inDuration, easeIn))
            .AppendInterval(duration)
            .Append(TweenSlowMotionTo(1f, outDuration, easeOut))
            .SetUpdate(true)
            .SetId(TweenSlowMotion);
    }

    #endregion
    #region Private static methods

    private static Tweener TweenSlowMotionTo(float scale, float duration, Ease ease)
    {
        return DOTween.To(() => SlowMotionScale, x => SlowMotionScale = x, scale, duration)
            .SetEase(ease)
            .SetUpdate(true)
            .SetId(TweenSlowMotion);
    }

    private static void Apply()
    {
        Time.timeScale = Mathf.Max(0f, baseScale * gameFreezeScale * gameSpeedScale * pauseScale * slowMotionScale);
    }

    #endregion
}
