/*
 * Turns a progress t into an eased value between start and end. Interpolation sends Clerp to the
 * angle blend and sends every other type through Ease, with t clamped to 0..1. Ease spells out the
 * ease-in curves. It builds most ease-out and in-out curves from them through Out and InOut, which
 * call back into Ease.
 */
using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// Eased value between start and end; t runs from 0 to 1.
	/// </summary>
	public class Interpolate
	{
		public static float Interpolation(float start, float end, float t, EaseType easeType)
		{
			// Clerp takes t unclamped, so a t outside 0..1 runs past the ends.
			if (easeType == EaseType.Clerp)
				return Clerp(start, end, t);
			return start + (end - start) * Ease(Mathf.Clamp01(t), easeType);
		}

		/// <summary>
		/// Angles in degrees, turning the short way round.
		/// </summary>
		static float Clerp(float start, float end, float t)
		{
			float difference = end - start;
			if (difference < -180f)
				difference += 360f;
			else if (difference > 180f)
				difference -= 360f;
			// Example: 350 to 10 gives a difference of -340, which wraps to 20. At t = 0.5 this
			// returns 360, which is not brought back into 0..360.
			return start + difference * t;
		}

		static float Ease(float t, EaseType easeType)
		{
			switch (easeType)
			{
				case EaseType.Spring:
					// At t = 0 both terms vanish, and at t = 1 the sine term's weight vanishes, so
					// the curve starts at 0 and ends at 1.
					return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
				case EaseType.EaseInQuad:
				case EaseType.EaseInQuadOpt:
					return t * t;
				case EaseType.EaseOutQuad:
				case EaseType.EaseOutQuadOpt:
					return 1 - (1 - t) * (1 - t);
				case EaseType.EaseInOutQuad:
				case EaseType.EaseInOutQuadOpt:
					return InOut(t, EaseType.EaseInQuad);
				case EaseType.EaseInCubic:
					return t * t * t;
				case EaseType.EaseOutCubic:
					return Out(t, EaseType.EaseInCubic);
				case EaseType.EaseInOutCubic:
					return InOut(t, EaseType.EaseInCubic);
				case EaseType.EaseInQuart:
					return t * t * t * t;
				case EaseType.EaseOutQuart:
					return Out(t, EaseType.EaseInQuart);
				case EaseType.EaseInOutQuart:
					return InOut(t, EaseType.EaseInQuart);
				case EaseType.EaseInQuint:
					return t * t * t * t * t;
				case EaseType.EaseOutQuint:
					return Out(t, EaseType.EaseInQuint);
				case EaseType.EaseInOutQuint:
					return InOut(t, EaseType.EaseInQuint);
				case EaseType.EaseInSine:
					return 1 - Mathf.Cos(t * Mathf.PI / 2);
				case EaseType.EaseOutSine:
					return Out(t, EaseType.EaseInSine);
				case EaseType.EaseInOutSine:
					return InOut(t, EaseType.EaseInSine);
				case EaseType.EaseInExpo:
					// Without the guard, t = 0 would give 2^-10, about 0.001, instead of 0.
					return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
				case EaseType.EaseOutExpo:
					return Out(t, EaseType.EaseInExpo);
				case EaseType.EaseInOutExpo:
					return InOut(t, EaseType.EaseInExpo);
				case EaseType.EaseInCirc:
					return 1 - Mathf.Sqrt(1 - t * t);
				case EaseType.EaseOutCirc:
					return Out(t, EaseType.EaseInCirc);
				case EaseType.EaseInOutCirc:
					return InOut(t, EaseType.EaseInCirc);
				case EaseType.EaseInBounce:
					return Out(t, EaseType.EaseOutBounce);
				case EaseType.EaseOutBounce:
					// Four parabolas meet at t = 4/11, 8/11 and 10/11. The last one reaches
					// 0.015625 + 0.984375 = 1 at t = 1.
					if (t < 1 / 2.75f)
						return 7.5625f * t * t;
					if (t < 2 / 2.75f)
						return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
					if (t < 2.5f / 2.75f)
						return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
					return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
				case EaseType.EaseInOutBounce:
					return InOut(t, EaseType.EaseInBounce);
				case EaseType.EaseInBack:
					// The curve dips below 0 early: t = 0.5 gives about -0.088.
					return t * t * (2.70158f * t - 1.70158f);
				case EaseType.EaseOutBack:
					return Out(t, EaseType.EaseInBack);
				case EaseType.EaseInOutBack:
					return InOut(t, EaseType.EaseInBack);
				case EaseType.EaseInElastic:
					return t == 0 || t == 1 ? t : -Mathf.Pow(2, 10 * (t - 1)) * Mathf.Sin((t - 1.075f) * 2 * Mathf.PI / 0.3f);
				case EaseType.EaseOutElastic:
					return Out(t, EaseType.EaseInElastic);
				case EaseType.EaseInOutElastic:
					return InOut(t, EaseType.EaseInElastic);
				default:
					return t;
			}
		}

		/// <summary>
		/// The ease-in curve played backwards.
		/// </summary>
		static float Out(float t, EaseType easeIn)
		{
			// Example: EaseOutCubic at t = 0.5 is 1 - 0.5^3 = 0.875.
			return 1 - Ease(1 - t, easeIn);
		}

		/// <summary>
		/// The ease-in curve over the first half, its mirror over the second.
		/// </summary>
		static float InOut(float t, EaseType easeIn)
		{
			// With the quad curve, t = 0.25 gives 0.125, t = 0.5 gives 0.5 from both halves, and t
			// = 0.75 gives 0.875.
			return t < 0.5f ? Ease(2 * t, easeIn) / 2 : 1 - Ease(2 - 2 * t, easeIn) / 2;
		}
	}
}
