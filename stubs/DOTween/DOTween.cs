// Stand-in for DOTween (DG.Tweening), which no registry serves: tweens of a Transform's position,
// rotation and scale, sequences that join them, and killing the tweens of a target. As in DOTween,
// the tweens play on a hidden "[DOTween]" object whose Update advances them each frame, eased out
// (DOTween's OutQuad).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		private readonly float duration;
		private readonly Action begin;
		private readonly Action<float> apply;
		private float elapsed = -1;
		internal object target;

		internal Tween(float duration, Action begin, Action<float> apply)
		{
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
		}

		// The start value is read on the first step; false once the end value is reached.
		internal virtual bool Advance(float deltaTime)
		{
			if (elapsed < 0)
			{
				begin();
				elapsed = 0;
			}
			elapsed += deltaTime;
			float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
			apply(1 - (1 - t) * (1 - t));
			return t < 1;
		}
	}

	public class Sequence : Tween
	{
		private readonly List<Tween> joined = new List<Tween>();

		internal Sequence() : base(0, null, null)
		{
		}

		public Sequence Join(Tween tween)
		{
			DOTween.playing.Remove(tween);
			joined.Add(tween);
			return this;
		}

		internal override bool Advance(float deltaTime)
		{
			joined.RemoveAll(tween => !tween.Advance(deltaTime));
			return joined.Count > 0;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> playing = new List<Tween>();
		private static TweenRunner runner;

		public static Sequence Sequence() => Play(new Sequence());

		internal static T Play<T>(T tween) where T : Tween
		{
			if (runner == null || !Player.Roots.Contains(runner.gameObject))
			{
				playing.Clear();
				runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			}
			playing.Add(tween);
			return tween;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetTarget<T>(this T tween, object target) where T : Tween
		{
			tween.target = target;
			return tween;
		}
	}

	internal class TweenRunner : MonoBehaviour
	{
		private void Update()
		{
			DOTween.playing.RemoveAll(tween => !tween.Advance(Time.deltaTime));
		}
	}

	public static class ShortcutExtensions
	{
		// As in DOTween, a tween joined to a sequence is not killed by its own target.
		public static void DOKill(this Component target)
		{
			DOTween.playing.RemoveAll(tween => tween.target == target);
		}

		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = default;
			return DOTween.Play(new Tween(duration, () => start = target.position, t => target.position = Vector3.Lerp(start, endValue, t)).SetTarget(target));
		}

		public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
		{
			Quaternion start = default;
			return DOTween.Play(new Tween(duration, () => start = target.rotation, t => target.rotation = Quaternion.Slerp(start, Quaternion.Euler(endValue), t)).SetTarget(target));
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = default;
			return DOTween.Play(new Tween(duration, () => start = target.localScale, t => target.localScale = Vector3.Lerp(start, endValue, t)).SetTarget(target));
		}
	}
}
