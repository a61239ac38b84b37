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

		public static TinyTween.ScaleFunc GetScaleFunc(ScaleFunc scaleFunc)
		{
			switch (scaleFunc)
			{
				case ScaleFunc.QuadraticEaseIn: return TinyTween.ScaleFuncs.QuadraticEaseIn;
				case ScaleFunc.QuadraticEaseOut: return TinyTween.ScaleFuncs.QuadraticEaseOut;
				case ScaleFunc.QuadraticEaseInOut: return TinyTween.ScaleFuncs.QuadraticEaseInOut;
				case ScaleFunc.CubicEaseIn: return TinyTween.ScaleFuncs.CubicEaseIn;
				case ScaleFunc.CubicEaseOut: return TinyTween.ScaleFuncs.CubicEaseOut;
				case ScaleFunc.CubicEaseInOut: return TinyTween.ScaleFuncs.CubicEaseInOut;
				case ScaleFunc.QuarticEaseIn: return TinyTween.ScaleFuncs.QuarticEaseIn;
				case ScaleFunc.QuarticEaseOut: return TinyTween.ScaleFuncs.QuarticEaseOut;
				case ScaleFunc.QuarticEaseInOut: return TinyTween.ScaleFuncs.QuarticEaseInOut;
				case ScaleFunc.QuinticEaseIn: return TinyTween.ScaleFuncs.QuinticEaseIn;
				case ScaleFunc.QuinticEaseOut: return TinyTween.ScaleFuncs.QuinticEaseOut;
				case ScaleFunc.QuinticEaseInOut: return TinyTween.ScaleFuncs.QuinticEaseInOut;
				case ScaleFunc.SineEaseIn: return TinyTween.ScaleFuncs.SineEaseIn;
				case ScaleFunc.SineEaseOut: return TinyTween.ScaleFuncs.SineEaseOut;
				case ScaleFunc.SineEaseInOut: return TinyTween.ScaleFuncs.SineEaseInOut;
				default: return TinyTween.ScaleFuncs.Linear;
			}
		}
	}
}
