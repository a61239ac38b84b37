// Stand-in for TinyTween's ScaleFuncs: the standard easing functions (linear, quadratic, cubic, quartic, quintic, sine).
using System;

namespace TinyTween
{
    public static class ScaleFuncs
    {
        public static readonly ScaleFunc Linear = t => t;

        public static readonly ScaleFunc QuadraticEaseIn = t => t * t;
        public static readonly ScaleFunc QuadraticEaseOut = t => 1f - Power(1f - t, 2);
        public static readonly ScaleFunc QuadraticEaseInOut = t => t < 0.5f ? 2f * Power(t, 2) : 1f - Power(2f - 2f * t, 2) / 2f;

        public static readonly ScaleFunc CubicEaseIn = t => Power(t, 3);
        public static readonly ScaleFunc CubicEaseOut = t => 1f - Power(1f - t, 3);
        public static readonly ScaleFunc CubicEaseInOut = t => t < 0.5f ? 4f * Power(t, 3) : 1f - Power(2f - 2f * t, 3) / 2f;

        public static readonly ScaleFunc QuarticEaseIn = t => Power(t, 4);
        public static readonly ScaleFunc QuarticEaseOut = t => 1f - Power(1f - t, 4);
        public static readonly ScaleFunc QuarticEaseInOut = t => t < 0.5f ? 8f * Power(t, 4) : 1f - Power(2f - 2f * t, 4) / 2f;

        public static readonly ScaleFunc QuinticEaseIn = t => Power(t, 5);
        public static readonly ScaleFunc QuinticEaseOut = t => 1f - Power(1f - t, 5);
        public static readonly ScaleFunc QuinticEaseInOut = t => t < 0.5f ? 16f * Power(t, 5) : 1f - Power(2f - 2f * t, 5) / 2f;

        public static readonly ScaleFunc SineEaseIn = t => 1f - (float)Math.Cos(t * Math.PI / 2.0);
        public static readonly ScaleFunc SineEaseOut = t => (float)Math.Sin(t * Math.PI / 2.0);
        public static readonly ScaleFunc SineEaseInOut = t => (float)(1.0 - Math.Cos(t * Math.PI)) / 2f;

        private static float Power(float value, int exponent)
        {
            float result = 1f;
            for (int i = 0; i < exponent; i++)
            {
                result *= value;
            }
            return result;
        }
    }
}
