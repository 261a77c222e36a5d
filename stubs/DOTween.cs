// Stand-in for DOTween (DG.Tweening): the tweens the scripts start move the transform over the frames the engine runs,
// evenly, and call OnComplete at the end. A hidden persistent object runs them, as DOTween's own component does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();

	public class Tween {
		internal Transform target;
		internal float duration, elapsed;
		internal Action<float> apply;
		internal TweenCallback onComplete;
	}

	public class Tweener : Tween {
	}

	public static class TweenSettingsExtensions {
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions {
		/// <summary>
		/// The snapping argument is ignored here, unlike DOTween, which rounds the tweened values
		/// to whole numbers when it is true.
		/// </summary>
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
			float from = target.localPosition.x;
			return DOTweenComponent.add(target, duration, p => { Vector3 v = target.localPosition; v.x = from + (endValue - from) * p; target.localPosition = v; });
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
			float from = target.localPosition.y;
			return DOTweenComponent.add(target, duration, p => { Vector3 v = target.localPosition; v.y = from + (endValue - from) * p; target.localPosition = v; });
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			Vector3 from = target.localPosition;
			return DOTweenComponent.add(target, duration, p => target.localPosition = from + (endValue - from) * p);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			Vector3 from = target.localScale;
			return DOTweenComponent.add(target, duration, p => target.localScale = from + (endValue - from) * p);
		}
	}

	public class DOTweenComponent : MonoBehaviour {
		static DOTweenComponent runner;
		List<Tween> tweens = new List<Tween>();

		internal static Tweener add(Transform target, float duration, Action<float> apply) {
			if (!runner) {
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			Tweener t = new Tweener { target = target, duration = duration, apply = apply };
			runner.tweens.Add(t);
			return t;
		}

		// A tween whose target is destroyed is killed, as in DOTween's safe mode.
		void Update() {
			foreach (Tween t in tweens.ToArray()) {
				t.elapsed += Time.deltaTime;
				if (!t.target) {
					tweens.Remove(t);
					continue;
				}
				// Progress is linear in elapsed time here, unlike DOTween, whose tweens ease
				// (OutQuad unless set otherwise).
				t.apply(Mathf.Min(t.elapsed / t.duration, 1));
				if (t.elapsed >= t.duration) {
					tweens.Remove(t);
					if (t.onComplete != null) {
						t.onComplete();
					}
				}
			}
		}
	}
}
