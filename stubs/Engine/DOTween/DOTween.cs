// Stands in for DOTween (DG.Tweening): tweens run on scaled time each frame, reach their end value, call back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate void TweenCallback<in T>(T value);

	public enum Ease { Linear, OutQuad, InOutQuad }

	public abstract class Tween
	{
		static readonly List<Tween> running = new List<Tween>();
		internal Action<float> apply;
		internal TweenCallback onComplete;
		internal Ease ease = Ease.OutQuad;
		internal float duration, elapsed;
		internal bool active = true, paused;

		static Tween() { Engine.Ticks += Tick; Engine.Cleared += running.Clear; }

		internal Tween() { running.Add(this); }

		static void Tick()
		{
			foreach (Tween t in running.ToArray())
				if (t.active && !t.paused)
					try { t.Goto(t.elapsed + Time.deltaTime); }
					catch (Exception e) { Debug.LogException(e); }
		}

		internal void Goto(float time)
		{
			elapsed = Math.Min(time, duration);
			float p = duration > 0f ? elapsed / duration : 1f;
			apply(ease == Ease.Linear ? p : ease == Ease.InOutQuad ? (p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p) : -p * (p - 2f));
			if (elapsed < duration || !active) return;
			Kill();
			onComplete?.Invoke();
		}

		internal void Kill()
		{
			active = false;
			running.Remove(this);
		}
	}

	public class Tweener : Tween { }

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete) t.Goto(t.duration);
			t.Kill();
		}

		public static void ForceInit(this Tween t) { }

		public static void Complete(this Tween t)
		{
			if (t != null && t.active) t.Goto(t.duration);
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null) t.paused = true;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null) t.paused = false;
			return t;
		}
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return new Tweener { duration = duration, apply = p => onVirtualUpdate(from + (to - from) * p) };
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = target.localPosition;
			return new Tweener { duration = duration, apply = p => { if (target != null) target.localPosition = Vector3.LerpUnclamped(from, endValue, p); } };
		}
	}
}
