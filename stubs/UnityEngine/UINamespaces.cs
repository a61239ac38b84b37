// Stand-in for UnityEngine.Rendering and UnityEngine.Assertions, which the game only imports: one small type each.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }

    // Throws AssertionException when an assertion fails.
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            IsTrue(condition, null);
        }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new AssertionException("Value was False", message);
            }
        }

        public static void IsNotNull<T>(T value) where T : class
        {
            IsNotNull(value, null);
        }

        public static void IsNotNull<T>(T value, string message) where T : class
        {
            if (value == null || (value is Object unityObject && unityObject == null))
            {
                throw new AssertionException("Value was Null", message);
            }
        }
    }
}
