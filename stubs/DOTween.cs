// A small replacement for DOTween: plays the scripts' tweens frame by frame from a behaviour of its own.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
	public enum Ease {
		Linear,
		OutQuad
	}

	public enum LoopType {
		Yoyo
	}

	public class Tweener {
		static readonly List<Tweener> playing = new();
		static TweenPlayer player;
		readonly float duration;
		readonly System.Action<float> apply;
		float elapsed;
		int loops = 1;
		Ease ease;

		internal Tweener(float duration, System.Action<float> apply) {
			this.duration = duration;
			this.apply = apply;
			player ??= new GameObject("Tweens").AddComponent<TweenPlayer>();
			playing.Add(this);
		}

		public Tweener SetEase(Ease ease) {
			this.ease = ease;
			return this;
		}

		public Tweener SetLoops(int loops, LoopType loopType) {
			this.loops = loops;
			return this;
		}

		class TweenPlayer : MonoBehaviour {
			void Update() {
				foreach (Tweener tweener in playing.ToList()) {
					tweener.Step(Time.deltaTime);
				}
			}
		}

		void Step(float deltaTime) {
			elapsed += deltaTime;
			int run = System.Math.Min((int)(elapsed / duration), loops - 1);
			float t = System.Math.Min(elapsed / duration - run, 1);
			t = run % 2 == 1 ? 1 - t : t;
			apply(ease == Ease.OutQuad ? t * (2 - t) : t);
			if (elapsed >= duration * loops) {
				playing.Remove(this);
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) {
			float start = target.localPosition.y;
			return new Tweener(duration, t => target.localPosition.y = start + (endValue - start) * t);
		}

		/// <summary>
		/// vibrato, randomness and snapping are ignored in this stub, which moves x and y by a
		/// random offset of up to strength each frame, unlike DOTween, which uses these arguments.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping) {
			Vector3 origin = target.localPosition;
			return new Tweener(duration, t => {
				target.localPosition = origin;
				if (t < 1) {
					target.localPosition.x += Random.Range(-strength, strength);
					target.localPosition.y += Random.Range(-strength, strength);
				}
			});
		}
	}
}
