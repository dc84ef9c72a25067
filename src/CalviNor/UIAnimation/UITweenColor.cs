/*
 * Fades a Graphic's color between two colors along the curve, optionally only the alpha, and keeps
 * the graphic's own RGB in that case.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalviNor.UIAnimation {
	public class UITweenColor : UITweenAnimation {
		[SerializeField]
		protected Color from = Color.white;
		[SerializeField]
		protected Color to = Color.white;
		[SerializeField]
		protected bool alphaOnly;
		private Graphic graphic;
		
		private Color fromColor;
		private Color toColor;
		
		protected override void Start() {
			graphic = GetComponent<Graphic>();
			
			// Color setting
			if(alphaOnly && graphic) {
				// alphaOnly rewrites from and to once, at Start, taking the current RGB with each
				// endpoint's own alpha.
				Color objectColor = graphic.color;
				from = new Color(objectColor.r, objectColor.g, objectColor.b, from.a);
				to = new Color(objectColor.r, objectColor.g, objectColor.b, to.a);
			}

			base.Start();
		}

		public override void PlayForward() {
			// With no Graphic on the object the tween does not start.
			if(graphic) {
				fromColor = from;
				toColor = to;
				Play();
			}
		}

		public override void PlayReverse() {
			if(graphic) {
				fromColor = to;
				toColor = from;
				Play();
			}
		}

		public override void AnimationUpdate(float deltaTime) {
			base.AnimationUpdate(deltaTime);
			// Example: 0.25 s into a 0.5 s run evaluates the curve at 0.5.
			graphic.color = Color.Lerp(fromColor, toColor, animationCurve.Evaluate(progress / duration));
		}
	}
}
