// Stand-in for DOTween: sequences of intervals and callbacks, and linear moves and scales that run
// as the engine's frames pass.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

public enum Ease { Linear }

public enum LoopType { Yoyo }

public class Tween
{
    internal static readonly List<Tween> active = new List<Tween>();
    protected float elapsed;
    private readonly float duration;
    private readonly Action<float> apply;
    private int loops = 1;
    private TweenCallback complete;

    internal Tween(float duration, Action<float> apply)
    {
        this.duration = duration;
        this.apply = apply;
        active.Add(this);
    }

    public Tween OnComplete(TweenCallback action) { complete = action; return this; }
    public Tween SetEase(Ease ease) => this;
    public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; return this; }

    internal static void Step(float deltaTime)
    {
        foreach (Tween tween in active.ToArray())
            if (tween.Advance(deltaTime))
            {
                active.Remove(tween);
                tween.complete?.Invoke();
            }
    }

    /// <summary>Loops go there and back (the only loop type); loops of -1 never end.</summary>
    protected virtual bool Advance(float deltaTime)
    {
        elapsed += deltaTime;
        int cycle = (int)(elapsed / duration);
        bool done = loops >= 0 && cycle >= loops;
        float t = done ? 1 : elapsed / duration - cycle;
        apply(cycle % 2 == 1 && !done ? 1 - t : t);
        return done;
    }
}

public class Sequence : Tween
{
    private readonly Queue<(float interval, TweenCallback callback)> steps = new Queue<(float, TweenCallback)>();

    internal Sequence() : base(0, null) { }

    public Sequence AppendInterval(float interval) { steps.Enqueue((interval, null)); return this; }
    public Sequence AppendCallback(TweenCallback callback) { steps.Enqueue((0, callback)); return this; }

    protected override bool Advance(float deltaTime)
    {
        elapsed += deltaTime;
        while (steps.Count > 0 && steps.Peek().interval <= elapsed + 1e-4f)
        {
            var step = steps.Dequeue();
            elapsed -= step.interval;
            step.callback?.Invoke();
        }
        return steps.Count == 0;
    }
}

public static class DOTween
{
    public static Sequence Sequence() => new Sequence();
}

public static class ShortcutExtensions
{
    public static Tween DOMoveY(this Transform target, float endValue, float duration)
    {
        float start = target.position.y;
        return new Tween(duration, t => target.position = new Vector3(target.position.x, start + (endValue - start) * t, target.position.z));
    }

    public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
    {
        Vector3 start = target.localScale;
        return new Tween(duration, t => target.localScale = start + (endValue - start) * t);
    }
}
