using System;
using System.Linq;

namespace Sellaren
{
    /// <summary>
    /// Provides additioanl functionality that Systems.Enum doesn't normally provide. 
    /// Mostly helps with getting size and iteration of various types of enums.
    /// </summary>
    public class EnumUtils
    {
        /// <summary>
        /// Returns the size of the provided enum. The enum name count as 1 just like any other value
        /// in the enum.
        /// </summary>
        /// <typeparam name="T">Enum type. This has to be an enum.</typeparam>
        /// <returns>Number of EnumNames as int.</returns>
        public static int GetEnumSize<T>()
        {
            // Aliases count separately, so an enum with A = 1 and B = 1 has size 2. Throws if T is
            // not an enum.
            return Enum.GetNames(typeof(T)).Length;
        }

        /// <summary>
        /// Returns a value based on the index you provide. This is useful for when you want to
        /// go through a non sequentially assigned enums.
        /// </summary>
        /// <typeparam name="T">Enum value type.</typeparam>
        /// <param name="index">Index of Enum value you want to return.</param>
        /// <returns>Enum value that is at the specified index.</returns>
        public static T GetEnumByIndex<T>(int index)
        {
            var type = typeof(T);

            if (!type.IsEnum)
                throw new ArgumentException(type + " must be of an enum type.");

            // Values come back ordered by underlying value rather than by declaration, so the
            // index follows that order.
            var enums = Enum.GetValues(typeof(T));

            if (index >= enums.Length)
                throw new ArgumentOutOfRangeException("index");

            T value = (T)enums.GetValue(index);

            return value;
        }

        /// <summary>
        /// Returns the position in Enum.GetValues order, the same order GetEnumByIndex uses, or
        /// null when the value is not defined in T.
        /// </summary>
        public static int? GetIndexOfEnumValue<T>(T value)
        {
            var type = typeof(T);

            if (!type.IsEnum)
                throw new ArgumentException(type + " must be of an enum type.");

            var enums = Enum.GetValues(typeof(T));

            int currentIndex = 0;
            foreach (var enumValue in enums)
            {
                // When several names share a value, the first matching position wins.
                if (((T)enumValue).Equals(value))
                {
                    return currentIndex;
                }
                currentIndex++;
            }
            return null;
        }

        /// <summary>
        /// Executes the function for each value the enum has, until the function returns
        /// false. If the function always returns true,
        /// it will execute for all the enum values.
        /// </summary>
        /// <typeparam name="T">Enum type. This has to be an enum.</typeparam>
        /// <param name="function">Enum value parameter. The function must
        /// accept the T type parameter and return a bool.</param>
        public static void ForEachEnum<T>(Func<T, bool> function)
        {
            Array values = Enum.GetValues(typeof(T));
            foreach (var val in values)
            {
                T value = (T)val;
                // The value that returns false has already been handled when the loop stops.
                bool continueIterating = function(value);
                if (!continueIterating)
                    break;
            }
        }

        /// <summary>
        /// Returns the values of an enum in an array.
        /// Can be really useful if you want to iterate
        /// or interact over the enum array in other places
        /// like UI.
        /// </summary>
        /// <typeparam name="T">Value of the enum to get values from. 
        /// This type has to be an enum.</typeparam>
        public static T[] ToArray<T>()
        {
            // For an enum T the array holds T, so the cast succeeds. The as cast gives null
            // instead of throwing if the array is not a T[].
            return Enum.GetValues(typeof(T)) as T[];
        }

        public static T GetAllFlags<T>()
        {
            int allFlags = 0;

            Array values = Enum.GetValues(typeof(T));
            foreach (var value in values)
            {
                // Unboxing to int works only when the enum's underlying type is int, and any other
                // underlying type throws here. Example: None = 0, A = 1, B = 2, C = 4 gives 7.
                allFlags |= (int)value;
            }

            return (T)Enum.ToObject(typeof(T), allFlags);
        }

        public static bool FindEnumValueByName<T>(string name, out T value)
        {
            var names = Enum.GetNames(typeof(T));
            // The match is exact and case-sensitive, and a null name never matches.
            int nameIndex = Array.FindIndex(names, n => n.ToString() == name);
            if(nameIndex < 0)
            {
                // The name wasn't found
                value = default(T);
                return false;
            }

            // GetNames and GetValues share the same order, so the name's index picks its value.
            value = (T)Enum.GetValues(typeof(T)).GetValue(nameIndex);
            return true;
        }
    }
}
