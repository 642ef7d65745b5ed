// Small working replacement for DOTween (DG.Tweening), written from this project's calls: tweens run on the frame loop.
using System;
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

public class Tween : MonoBehaviour
{
    internal Action<float> setter;
    internal float duration;
    private int frames;
    private TweenCallback onComplete;

    public Tween OnComplete(TweenCallback action)
    {
        onComplete = action;
        return this;
    }

    private void Update()
    {
        float elapsed = ++frames * Time.fixedDeltaTime;
        // Progress here is linear at 0.02 s per frame; DOTween's default ease is OutQuad, not
        // linear.
        setter(Math.Min(elapsed / duration, 1));
        if (elapsed < duration) return;
        onComplete?.Invoke();
        Destroy(gameObject);
    }
}

public static class ShortcutExtensions
{
    private static Tween To(Action<float> setter, float duration)
    {
        Tween tween = new GameObject("Tween").AddComponent<Tween>();
        tween.setter = setter;
        tween.duration = duration;
        return tween;
    }

    public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
    {
        float start = target.alpha;
        return To(t => target.alpha = start + (endValue - start) * t, duration);
    }

    public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
    {
        Color start = target.color;
        return To(t => target.color = new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * t), duration);
    }

    public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
    {
        Vector3 start = target.position;
        return To(t => target.position = start + (endValue - start) * t, duration);
    }
}
