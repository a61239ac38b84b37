namespace Sellaren.SelveNex
{
	/// <summary>
	/// Lets the inspector pick a TinyTween easing function: TinyTween's ScaleFunc is a delegate,
	/// which cannot be serialized, so components keep this enum and turn it into the function
	/// when they start a tween.
	/// </summary>
	public static class TinyTweenUtils
	{
		public enum ScaleFunc
		{
			Linear,
			QuadraticEaseIn,
			QuadraticEaseOut,
			QuadraticEaseInOut,
			CubicEaseIn,
			CubicEaseOut,
			CubicEaseInOut,
			QuarticEaseIn,
			QuarticEaseOut,
			QuarticEaseInOut,
			QuinticEaseIn,
			QuinticEaseOut,
			QuinticEaseInOut,
			SineEaseIn,
			SineEaseOut,
			SineEaseInOut,
		}

		/// <summary>
		/// The values stand in the order of QuickAnimationEvent.TinyTweenScaleEnum, whose mapping
		/// this uses.
		/// </summary>
		public static TinyTween.ScaleFunc GetScaleFunc(ScaleFunc scaleFunc)
		{
			return QuickAnimationEvent.GetTweenFunction((QuickAnimationEvent.TinyTweenScaleEnum)scaleFunc);
		}
	}
}
