/*
 * Stand-in for the DOTween tweening library: tweens on a Transform that really move over frame
 * time (linear, or easing out by default), OnComplete (a later call replaces an earlier one),
 * SetEase, SetAutoKill, Kill, KillAll, WaitForCompletion, and DOTweenAnimation.DORestart. A tween
 * whose target is destroyed is killed, as DOTween's safe mode does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Each tween moves its Transform in DOTween.Step, which the engine's frame loop calls once a
	/// frame after coroutines. The start value is read when the tween is created. Only Linear,
	/// OutQuad and InQuad easing exist, and an Unset ease runs as OutQuad.
	/// </summary>
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, OutQuad, InQuad }

	public class Tween
	{
		internal Transform target;
		internal Action<float> apply;
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool autoKill = true, complete, killed;

		public bool IsActive() { return !killed; }
		public bool IsComplete() { return complete; }

		public void Kill(bool andComplete = false)
		{
			if (killed) return;
			if (andComplete && !complete) Finish();
			killed = true;
		}

		public CustomYieldInstruction WaitForCompletion() { return new WaitTween(this); }

		internal void Advance(float dt)
		{
			if (killed || complete) return;
			if (target == null) { killed = true; return; }
			elapsed += dt;
			if (elapsed >= duration - 1e-5f) { Finish(); if (autoKill) killed = true; return; }
			float t = elapsed / duration;
			apply(ease == Ease.Linear ? t : ease == Ease.InQuad ? t * t : t * (2 - t));
		}

		void Finish()
		{
			complete = true;
			apply(1f);
			TweenCallback callback = onComplete;
			if (callback != null)
			{
				try { callback(); } catch (Exception e) { Engine.Report("tween", "OnComplete", e); }
			}
		}

		class WaitTween : CustomYieldInstruction
		{
			readonly Tween tween;
			public WaitTween(Tween tween) { this.tween = tween; }
			public override bool keepWaiting { get { return !tween.complete && !tween.killed; } }
		}
	}

	public class Tweener : Tween
	{
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tweener SetEase(Ease value) { ease = value; return this; }
		public Tweener SetAutoKill(bool value) { autoKill = value; return this; }
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		internal static Tweener Add(Transform target, float from, float to, float duration, Action<float> set)
		{
			var t = new Tweener { target = target, duration = duration, apply = k => set(from + (to - from) * k) };
			tweens.Add(t);
			return t;
		}

		public static int KillAll(bool complete = false)
		{
			List<Tween> all = tweens.ToList();
			foreach (Tween t in all) t.Kill(complete);
			return all.Count;
		}

		internal static void Step(float dt)
		{
			foreach (Tween t in tweens.ToList()) t.Advance(dt);
			tweens.RemoveAll(t => t.killed || t.target == null);
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored in this stub, unlike DOTween, where true rounds each
		/// tweened value to a whole number; the same holds for the other move shortcuts below.
		/// </summary>
		public static Tweener DOMoveX(this Transform t, float to, float duration, bool snapping = false)
		{
			return DOTween.Add(t, t.position.x, to, duration, v => { Vector3 p = t.position; p.x = v; t.position = p; });
		}

		public static Tweener DOMoveY(this Transform t, float to, float duration, bool snapping = false)
		{
			return DOTween.Add(t, t.position.y, to, duration, v => { Vector3 p = t.position; p.y = v; t.position = p; });
		}

		public static Tweener DOLocalMoveX(this Transform t, float to, float duration, bool snapping = false)
		{
			return DOTween.Add(t, t.localPosition.x, to, duration, v => t.localPosition.x = v);
		}

		public static Tweener DOLocalMoveY(this Transform t, float to, float duration, bool snapping = false)
		{
			return DOTween.Add(t, t.localPosition.y, to, duration, v => t.localPosition.y = v);
		}

		public static Tweener DOScale(this Transform t, float to, float duration)
		{
			Vector3 from = t.localScale;
			return DOTween.Add(t, 0, 1, duration, k => t.localScale = from + (new Vector3(to, to, to) - from) * k);
		}

		public static Tweener DOScaleX(this Transform t, float to, float duration)
		{
			return DOTween.Add(t, t.localScale.x, to, duration, v => t.localScale.x = v);
		}
	}

	/// <summary>An animation set up in the editor; here it only counts restarts.</summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		public int restarts;
		public void DORestart() { restarts++; }
	}
}
