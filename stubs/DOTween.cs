// Stand-in for DOTween: tweens advance with the stand-in's game time and end on their end values;
// easing is linear, punches and shakes come back to where they started.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, OutQuad, OutQuart }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }

	public class Tween
	{
		static List<Tween> running = new List<Tween>();
		static Tween() { Player.OnFrame += UpdateAll; }

		internal object target;
		Func<object> getStart;
		Action<object, object, float> apply;
		object from, to;
		float duration, delay, elapsed;
		int loops = 1;
		LoopType loopType;
		bool begun;
		TweenCallback onComplete;

		internal static Tween Make<T>(object target, float duration, Func<T> get, T end, Action<T, T, float> set)
		{
			var t = new Tween { target = target, duration = duration, getStart = () => get(), to = end };
			t.apply = (a, b, k) => set((T)a, (T)b, k);
			running.Add(t);
			return t;
		}

		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tween SetDelay(float delay) { this.delay = delay; return this; }
		public Tween SetEase(Ease ease) { return this; }
		public Tween SetLoops(int loops) { return SetLoops(loops, LoopType.Restart); }
		public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }

		static void UpdateAll()
		{
			foreach (var t in running.ToArray()) if (running.Contains(t)) t.Advance(Time.deltaTime);
		}

		bool Dead { get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && !o; } }

		void Advance(float dt)
		{
			if (Dead) { running.Remove(this); return; }
			elapsed += dt;
			if (elapsed < delay) return;
			if (!begun) { begun = true; from = getStart(); }
			float k = duration <= 0 ? 1 : (elapsed - delay) / duration;
			if (k < 1) { Set(k); return; }
			if (loops == -1 || --loops > 0)
			{
				if (loopType == LoopType.Yoyo) { object f = from; from = to; to = f; }
				Set(1);
				elapsed = delay;
				return;
			}
			Finish();
		}

		void Set(float k) { apply(from, to, Math.Min(k, 1)); }

		internal void Finish()
		{
			running.Remove(this);
			if (!begun) from = getStart();
			Set(1);
			if (onComplete != null)
				try { onComplete(); }
				catch (Exception e) { UnityEngine.Debug.LogException(e); }
		}

		internal static int Kill(object target, bool complete)
		{
			var list = running.Where(t => t.target == target).ToArray();
			foreach (var t in list)
				if (complete && t.loops != -1) t.Finish();
				else running.Remove(t);
			return list.Length;
		}
	}

	public static class ShortcutExtensions
	{
		static Tween Move(Transform t, Vector3 end, float d, bool x, bool y, bool z)
		{
			return Tween.Make(t, d, () => t.localPosition, end, (a, b, k) =>
			{
				Vector3 v = Vector3.Lerp(a, b, k);
				t.localPosition = new Vector3(x ? v.x : t.localPosition.x, y ? v.y : t.localPosition.y, z ? v.z : t.localPosition.z);
			});
		}

		/// <summary>
		/// snapping is ignored here, whereas DOTween rounds the moved values to whole numbers when
		/// it is true.
		/// </summary>
		public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return Move(t, endValue, duration, true, true, true); }
		public static Tween DOLocalMoveX(this Transform t, float endValue, float duration) { return Move(t, new Vector3(endValue, 0, 0), duration, true, false, false); }
		public static Tween DOLocalMoveY(this Transform t, float endValue, float duration) { return Move(t, new Vector3(0, endValue, 0), duration, false, true, false); }

		public static Tween DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }
		public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return Tween.Make(t, duration, () => t.localScale, endValue, (a, b, k) => t.localScale = Vector3.Lerp(a, b, k));
		}

		public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// The rotation always starts from zero Euler angles here, not from the transform's
			// current rotation as in DOTween, and the rotate mode is ignored.
			return Tween.Make(t, duration, () => Vector3.zero, endValue, (a, b, k) => t.localRotation = Quaternion.Euler(Vector3.Lerp(a, b, k)));
		}

		/// <summary>
		/// elasticity is ignored here; in DOTween it sets how far the punch swings back past the
		/// starting value.
		/// </summary>
		public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return Tween.Make(t, duration, () => t.localScale, punch, (a, b, k) => t.localScale = a + punch * ((float)Math.Sin(k * Math.PI * vibrato) * (1 - k)));
		}

		public static Tween DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return Tween.Make(t, duration, () => t.localRotation, t.localRotation, (a, b, k) => t.localRotation = a * Quaternion.Euler(punch * ((float)Math.Sin(k * Math.PI * vibrato) * (1 - k))));
		}

		public static Tween DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10)
		{
			return Tween.Make(t, duration, () => t.localScale, t.localScale, (a, b, k) => t.localScale = a + Vector3.one * (strength * (float)Math.Sin(k * Math.PI * vibrato) * (1 - k)));
		}

		public static Tween DOFade(this Graphic g, float endValue, float duration)
		{
			return Tween.Make(g, duration, () => g.color.a, endValue, (a, b, k) => { Color c = g.color; c.a = a + (b - a) * k; g.color = c; });
		}

		public static int DOKill(this Component target) { return Tween.Kill(target, false); }
		public static int DOComplete(this Component target) { return Tween.Kill(target, true); }
	}
}
