using UnityEngine;

namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// Animates a GameObject's local x / y and its panel or widget alpha, frame by frame. Each
	/// tween is a component on its target that removes itself when done.
	/// </summary>
	public class Tween : MonoBehaviour
	{
		TweenVars vars;
		float duration;
		float elapsed;
		bool started;
		bool finished;

		// Which values this tween still animates; a newer tween on the same target takes them over.
		bool animateX;
		bool animateY;
		bool animateAlpha;

		float startX;
		float startY;
		float startAlpha;

		#region static api
		/// <summary>
		/// Starts animating pTarget to the values set in pVars over pDuration seconds. Values that
		/// an older tween on the same target animates are taken over by this one.
		/// </summary>
		public static Tween To(GameObject pTarget, float pDuration, TweenVars pVars)
		{
			foreach (Tween lOld in pTarget.GetComponents<Tween>())
			{
				lOld.TakeOver(pVars);
			}

			Tween lTween = pTarget.AddComponent<Tween>();
			lTween.vars = pVars;
			lTween.duration = pDuration;
			lTween.animateX = pVars.HasX;
			lTween.animateY = pVars.HasY;
			lTween.animateAlpha = pVars.HasAlpha;
			return lTween;
		}
		#endregion

		#region unity methods
		void Update()
		{
			if (finished || vars == null)
			{
				return;
			}

			elapsed += Time.deltaTime;
			if (elapsed < vars.delay)
			{
				return;
			}

			// Start values are read when the tween really starts, after its delay.
			if (!started)
			{
				started = true;
				startX = transform.localPosition.x;
				startY = transform.localPosition.y;
				startAlpha = GetAlpha();
			}

			float lTime = elapsed - vars.delay;
			int lRuns = vars.repeat < 0 ? int.MaxValue : vars.repeat + 1;
			int lRun = duration > 0f ? (int)Mathf.Floor(lTime / duration) : lRuns;

			if (lRun >= lRuns)
			{
				// Done: a yoyo ending on a backward run ends at the start values.
				bool lBackward = vars.yoyo && (lRuns - 1) % 2 == 1;
				Apply(lBackward ? 0f : 1f);
				Finish();
				return;
			}

			float lProgress = (lTime - lRun * duration) / duration;
			if (vars.yoyo && lRun % 2 == 1)
			{
				lProgress = 1f - lProgress;
			}
			Apply(vars.ease != null ? vars.ease.Evaluate(lProgress) : lProgress);
		}
		#endregion

		#region methods
		void Apply(float pEased)
		{
			if (animateX || animateY)
			{
				Vector3 lPosition = transform.localPosition;
				if (animateX)
				{
					lPosition.x = startX + (vars.x - startX) * pEased;
				}
				if (animateY)
				{
					lPosition.y = startY + (vars.y - startY) * pEased;
				}
				transform.localPosition = lPosition;
			}
			if (animateAlpha)
			{
				SetAlpha(startAlpha + (vars.alpha - startAlpha) * pEased);
			}
		}

		float GetAlpha()
		{
			UIPanel lPanel = GetComponent<UIPanel>();
			if (lPanel != null)
			{
				return lPanel.alpha;
			}
			UIWidget lWidget = GetComponent<UIWidget>();
			return lWidget != null ? lWidget.alpha : 1f;
		}

		void SetAlpha(float pAlpha)
		{
			UIPanel lPanel = GetComponent<UIPanel>();
			if (lPanel != null)
			{
				lPanel.alpha = pAlpha;
				return;
			}
			UIWidget lWidget = GetComponent<UIWidget>();
			if (lWidget != null)
			{
				lWidget.alpha = pAlpha;
			}
		}

		/// <summary>
		/// Stops animating what pVars animates; a tween left with nothing to animate ends.
		/// </summary>
		void TakeOver(TweenVars pVars)
		{
			if (pVars.HasX) animateX = false;
			if (pVars.HasY) animateY = false;
			if (pVars.HasAlpha) animateAlpha = false;
			if (!animateX && !animateY && !animateAlpha)
			{
				Finish();
			}
		}

		void Finish()
		{
			if (!finished)
			{
				finished = true;
				Destroy(this);
			}
		}
		#endregion
	}
}
