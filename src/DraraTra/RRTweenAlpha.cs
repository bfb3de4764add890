using UnityEngine;
using UnityEngine.UI;


namespace DraraTra
{
	/// <summary>
	/// RR tween alpha
	/// </summary>
	public class RRTweenAlpha : RRTweenBase {

		private MaskableGraphic mGraphic;
		private float alphaDelta;

		public bool changeInteractable = false;
		public bool changeRaycastTarget = false;

		public float targetAlphaForward = 1f;
		public float targetAlphaBackward = 0f;
		
		private float targetAlphaActual = 0f;


		/// <summary>
		/// Updates the tween.
		/// </summary>
		/// <returns><c>false</c> if the routine ourtine must go on. <c>true</c> otherwise</returns>
		/// <param name="_seconds">Seconds.</param>
		protected override bool UpdateTween(float _seconds)
		{
			if (mGraphic != null)
			{
				// alphaDelta is the distance measured at init, so the time stays fixed. E.g. 0 to
				// 1 over 0.5 s at 60 fps moves about 0.033 per frame.
				float deltaX = (Time.unscaledDeltaTime / _seconds) * alphaDelta;

				//probably frame rate is low: the step is held at the max
				if (deltaX > 1f * .5f)
				{
					Debug.Log("tween alpha - check max delta " + deltaX);
					deltaX = 1f * .5f;
				}
					
				var newValue = Mathf.MoveTowards(mGraphic.color.a, targetAlphaActual, deltaX);
				mGraphic.color = new Color(mGraphic.color.r,mGraphic.color.g,mGraphic.color.b,newValue);
				
				if (newValue == targetAlphaActual)
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Initializes the tween forward.
		/// </summary>
		protected override void InitializeTweenForward()
		{
			//initialize target value
			targetAlphaActual = targetAlphaForward;

			SetMGraphic();
			if (mGraphic != null)
			{
				// Measured from the current alpha, so starting part-way shortens the distance, not
				// the time.
				alphaDelta = Mathf.Abs(mGraphic.color.a - targetAlphaActual);
			}
		}


		/// <summary>
		/// Initializes the tween backward.
		/// </summary>
		protected override void InitializeTweenBackward()
		{
			targetAlphaActual = targetAlphaBackward;

			SetMGraphic();
			if (mGraphic != null)
			{
				alphaDelta = Mathf.Abs(mGraphic.color.a - targetAlphaActual);
			}
		}


		/// <summary>
		/// Ends the tween forward.
		/// </summary>
		protected override void EndTweenForward()
		{
			if (mGraphic != null)
			{
				if (changeRaycastTarget)
				{
					mGraphic.raycastTarget = true;
				}
				
				if (changeInteractable)
				{
					Selectable interactivity = GetComponent<Selectable>();
					if (interactivity != null)
					{
						interactivity.interactable = true;
					}
				}
			}
		}


		/// <summary>
		/// Ends the tween backward.
		/// </summary>
		protected override void EndTweenBackward()
		{
			if (mGraphic != null)
			{
				if (changeRaycastTarget)
				{
					mGraphic.raycastTarget = false;
				}
				
				if (changeInteractable)
				{
					Selectable interactivity = GetComponent<Selectable>();
					if (interactivity != null)
					{
						interactivity.interactable = false;
					}
				}
			}
		}


		/// <summary>
		/// Sets the mGraphic
		/// </summary>
		private void SetMGraphic()
		{
			mGraphic = GetComponent<MaskableGraphic>();
		}


	}
}
