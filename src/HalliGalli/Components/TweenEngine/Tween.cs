using UnityEngine;

namespace HalliGalli.Components.TweenEngine
{
	/// <summary>
	/// Animates a GameObject's local x / y and its UIPanel alpha, frame by frame. Each tween is a
	/// component on its target that removes itself when done.
	/// </summary>
	public class Tween : MonoBehaviour
	{
		TweenVars vars;
		float duration;
		float elapsed;
		bool finished;

		Vector3 startPosition;
		float startAlpha;

		#region static api
		/// <summary>
		/// Starts animating pTarget to the values set in pVars over pDuration seconds, from the
		/// values it has now. An older tween on the same target ends where it is.
		/// </summary>
		public static void To(GameObject pTarget, float pDuration, TweenVars pVars)
		{
			foreach (Tween lOld in pTarget.GetComponents<Tween>())
			{
				lOld.Finish();
			}

			Tween lTween = pTarget.AddComponent<Tween>();
			lTween.vars = pVars;
			lTween.duration = pDuration;
			lTween.startPosition = pTarget.transform.localPosition;
			if (pVars.alpha.HasValue)
			{
				lTween.startAlpha = pTarget.GetComponent<UIPanel>().alpha;
			}
		}
		#endregion

		#region unity methods
		void Update()
		{
			if (finished)
			{
				return;
			}

			elapsed += Time.deltaTime;
			if (elapsed < vars.delay)
			{
				return;
			}

			float lTime = elapsed - vars.delay;
			int lRuns = vars.repeat < 0 ? int.MaxValue : vars.repeat + 1;
			int lRun = (int)Mathf.Floor(lTime / duration);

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
			Apply(vars.ease(lProgress));
		}
		#endregion

		#region methods
		void Apply(float pEased)
		{
			Vector3 lPosition = transform.localPosition;
			if (vars.x.HasValue)
			{
				lPosition.x = startPosition.x + (vars.x.Value - startPosition.x) * pEased;
			}
			if (vars.y.HasValue)
			{
				lPosition.y = startPosition.y + (vars.y.Value - startPosition.y) * pEased;
			}
			transform.localPosition = lPosition;
			if (vars.alpha.HasValue)
			{
				GetComponent<UIPanel>().alpha = startAlpha + (vars.alpha.Value - startAlpha) * pEased;
			}
		}

		void Finish()
		{
			finished = true;
			Destroy(this);
		}
		#endregion
	}
}
