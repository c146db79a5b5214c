// Stand-in for DG.Tweening: tweens that advance with the frame loop, plain, for running the scripts without Unity.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutQuad,
	}

	public delegate void TweenCallback();

	public static class DOTween
	{
		/// <summary>Nothing to set up: each tween drives itself from the frame loop.</summary>
		public static void Init()
		{
		}
	}

	/// <summary>Moves a value from where it is at its first frame to the end value over duration seconds of scaled time.</summary>
	public class Tweener
	{
		readonly UnityEngine.Object target;
		readonly Func<float> get;
		readonly Action<float> set;
		readonly float to;
		readonly float duration;
		float from;
		float elapsed;
		bool started;
		Ease ease = Ease.OutQuad;
		TweenCallback onComplete;

		internal Tweener(UnityEngine.Object target, Func<float> get, Action<float> set, float to, float duration)
		{
			this.target = target;
			this.get = get;
			this.set = set;
			this.to = to;
			this.duration = duration;
			Engine.Updating += Tick;
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		void Tick()
		{
			// A tween whose target was destroyed just stops.
			if (target == null)
			{
				Engine.Updating -= Tick;
				return;
			}
			if (!started)
			{
				from = get();
				started = true;
			}
			elapsed += Time.deltaTime;
			if (elapsed < duration)
			{
				float k = elapsed / duration;
				if (ease == Ease.OutQuad) k = k * (2 - k);
				set(from + (to - from) * k);
				return;
			}
			Engine.Updating -= Tick;
			set(to);
			if (onComplete != null) onComplete();
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target, () => target.alpha, v => target.alpha = v, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this RectTransform target, float endValue, float duration)
		{
			return new Tweener(target, () => target.localPosition.y, v => {
				var p = target.localPosition;
				p.y = v;
				target.localPosition = p;
			}, endValue, duration);
		}
	}
}
