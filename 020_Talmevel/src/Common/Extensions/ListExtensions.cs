using System.Collections.Generic;

namespace Talmevel.Common.Extensions
{
    /// <summary>
    /// ListExtensions
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Adds the given nullable object to the given list if it isn't null.
        /// </summary>
        /// <typeparam name="T">The type of List.</typeparam>
        /// <param name="list">The List to modify.</param>
        /// <param name="val">The nullable value to (optionally) add.</param>
        /// <since>TalmevelApp_Heliport</since>
        public static void AddIfNotNull<T>(this List<T> list, T? val)
            where T : struct
        {
            // Overload for nullable value types: the unwrapped value is added only when it is
            // present.
            if (val.HasValue)
            {
                list.Add(val.Value);
            }
        }

        /// <summary>
        /// For value types this check is always true, so the value is always added.
        /// </summary>
        public static void AddIfNotNull<T>(this List<T> list, T val)
        {
            if (val != null)
            {
                list.Add(val);
            }
        }
    }
}
