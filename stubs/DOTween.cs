// A small working replacement for DG.Tweening (DOTween, which isn't served here): the tweens that
// the scripts start, moved by the host's frame step over their duration, linearly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tweener
	{
		internal static List<Tweener> running = new List<Tweener>();
		object target;
		float duration, elapsed;
		Action<float> apply;
		TweenCallback onComplete;
		bool playing = true;

		internal static Tweener Start(object target, float duration, Action<float> apply)
		{
			Tweener t = new Tweener { target = target, duration = duration, apply = apply };
			running.Add(t);
			return t;
		}

		public bool IsPlaying() { return playing; }

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		// With complete, it jumps to the end first, calling OnComplete.
		public void Kill(bool complete = false)
		{
			if (!playing) return;
			if (complete) {
				Finish();
				return;
			}
			playing = false;
			running.Remove(this);
		}

		void Finish()
		{
			playing = false;
			running.Remove(this);
			apply(1f);
			if (onComplete != null) onComplete();
		}

		internal static void UpdateAll(float deltaTime)
		{
			foreach (Tweener t in running.ToArray()) {
				t.elapsed += deltaTime;
				if (t.elapsed >= t.duration) t.Finish();
				else t.apply(t.elapsed / t.duration);
			}
		}

		internal static int KillTarget(object target, bool complete)
		{
			List<Tweener> found = running.FindAll(t => t.target == target);
			foreach (Tweener t in found) t.Kill(complete);
			return found.Count;
		}
	}

	public static class DOTween
	{
		public static int Kill(object targetOrId, bool complete = false)
		{
			return Tweener.KillTarget(targetOrId, complete);
		}
	}

	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false)
		{
			return Tweener.KillTarget(target, complete);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.localPosition;
			return Tweener.Start(target, duration, p => target.localPosition = from + (endValue - from) * p);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return MoveAxis(target, 0, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return MoveAxis(target, 1, endValue, duration);
		}

		// Moves one axis, x (0) or y (1), leaving the other to other tweens.
		static Tweener MoveAxis(Transform target, int axis, float endValue, float duration)
		{
			float from = axis == 0 ? target.localPosition.x : target.localPosition.y;
			return Tweener.Start(target, duration, p => {
				Vector3 v = target.localPosition;
				if (axis == 0) v.x = from + (endValue - from) * p;
				else v.y = from + (endValue - from) * p;
				target.localPosition = v;
			});
		}

		// Shakes by up to strength, fading out, and ends where it started.
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
		{
			// The vibrato, randomness and snapping arguments are ignored in this stub, unlike
			// DOTween, which uses them for how often the shake changes direction, how far its
			// directions spread and whether positions snap to whole numbers; here each frame takes
			// a fresh random x and y offset within the fading strength.
			Vector3 from = target.localPosition;
			System.Random random = new System.Random();
			return Tweener.Start(target, duration, p => {
				float s = strength * (1f - p);
				target.localPosition = p >= 1f ? from : from + new Vector3((float)(random.NextDouble() * 2 - 1) * s, (float)(random.NextDouble() * 2 - 1) * s);
			});
		}

		// Types the text out over the duration.
		public static Tweener DOText(this Text target, string endValue, float duration)
		{
			return Tweener.Start(target, duration, p => target.text = endValue.Substring(0, (int)(endValue.Length * p)));
		}
	}
}
