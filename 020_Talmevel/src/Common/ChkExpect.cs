/*
 * Each public check reduces its test to one bool and hands it to Check, together with the caller's
 * message, the items for it and the check's own default text. Check throws ChkExpectException only
 * when the bool is false. The exception text comes from ChkText.Format given those three values,
 * so a caller may pass nothing, a fixed message, or a format string with items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Talmevel.Common
{
    /// <summary>
    /// State checks: what the code expects of its own state or of what it got back. A failed check throws a
    /// <see cref="ChkExpectException"/>. The text after the checked value names it or is a message; with more items it is
    /// a format string for them.
    /// </summary>
    public static class ChkExpect
    {
        /// <summary>
        /// For a non-nullable value type T this test can never fail, since such a value never
        /// equals null; a Nullable&lt;T&gt; without a value does fail.
        /// </summary>
        public static void IsNotNull<T>(T value, string message = null, params object[] args)
        {
            Check(value != null, message, args, "Value must not be null.");
        }

        public static void IsNull(object value, string message = null, params object[] args)
        {
            Check(value == null, message, args, "Value must be null.");
        }

        public static void IsNotNullOrEmpty(string value, string message = null, params object[] args)
        {
            Check(!string.IsNullOrEmpty(value), message, args, "Value must not be null or empty.");
        }

        /// <summary>
        /// The null test comes first, so Any is not reached for null; Any starts an enumeration and
        /// stops after the first item.
        /// </summary>
        public static void IsNotNullOrEmpty<T>(IEnumerable<T> value, string message = null, params object[] args)
        {
            Check(value != null && value.Any(), message, args, "Value must not be null or empty.");
        }

        /// <summary>
        /// Unlike IsNotNullOrEmpty, a text made only of spaces or tabs fails here.
        /// </summary>
        public static void IsNotNullOrWhiteSpace(string value, string message = null, params object[] args)
        {
            Check(!string.IsNullOrWhiteSpace(value), message, args, "Value must not be null or white space.");
        }

        public static void IsNotGuidEmpty(Guid value, string message = null, params object[] args)
        {
            Check(value != Guid.Empty, message, args, "Value must not be Guid.Empty.");
        }

        public static void IsNotNullOrGuidEmpty(Guid? value, string message = null, params object[] args)
        {
            Check(value.HasValue && value.Value != Guid.Empty, message, args, "Value must not be null or Guid.Empty.");
        }

        public static void IsTrue(bool condition, string message = null, params object[] args)
        {
            Check(condition, message, args, "Expectation failed.");
        }

        public static void IsFalse(bool condition, string message = null, params object[] args)
        {
            Check(!condition, message, args, "Expectation failed.");
        }

        /// <summary>
        /// Equality comes from EqualityComparer&lt;T&gt;.Default, so two nulls count as equal, and
        /// IEquatable&lt;T&gt; or an Equals override is used when T has one; AreEqual(3, 4) with no
        /// message fails with "Expected 3, found 4."
        /// </summary>
        public static void AreEqual<T>(T expected, T received, string messageFormat = null, params object[] args)
        {
            Check(EqualityComparer<T>.Default.Equals(expected, received), messageFormat, args, $"Expected {expected}, found {received}.");
        }

        public static void AreNotEqual<T>(T actual, T notExpected, string message = null, params object[] args)
        {
            Check(!EqualityComparer<T>.Default.Equals(actual, notExpected), message, args, $"Value must not be {notExpected}.");
        }

        /// <summary>
        /// CompareTo is called on value, so a null reference value throws NullReferenceException
        /// instead of ChkExpectException; IsLessThan(5, 5) fails because CompareTo gives 0.
        /// </summary>
        public static void IsLessThan<T>(T value, T bound, string message = null, params object[] args) where T : IComparable<T>
        {
            Check(value.CompareTo(bound) < 0, message, args, $"{value} must be less than {bound}.");
        }

        /// <summary>
        /// A value equal to the bound passes: IsGreaterThanOrEqualTo(5, 5) holds.
        /// </summary>
        public static void IsGreaterThanOrEqualTo<T>(T value, T bound, string message = null, params object[] args) where T : IComparable<T>
        {
            Check(value.CompareTo(bound) >= 0, message, args, $"{value} must be greater than or equal to {bound}.");
        }

        public static void FileExists(string path, string message = null, params object[] args)
        {
            // A folder path fails here even though it exists; PathExists accepts either kind. A
            // null or empty path fails before the disk is checked.
            Check(!string.IsNullOrEmpty(path) && File.Exists(path), message, args, $"File does not exist: {path}");
        }

        public static void PathExists(string path, string message = null, params object[] args)
        {
            Check(!string.IsNullOrEmpty(path) && (File.Exists(path) || Directory.Exists(path)), message, args, $"Path does not exist: {path}");
        }

        public static void Fail(string message = null, params object[] args)
        {
            Check(false, message, args, "Expectation failed.");
        }

        private static void Check(bool condition, string message, object[] args, string defaultMessage)
        {
            if (!condition)
            {
                throw new ChkExpectException(ChkText.Format(message, args, defaultMessage));
            }
        }
    }

    /// <summary>
    /// Carries only the message text, with no inner exception.
    /// </summary>
    [Serializable]
    public class ChkExpectException : Exception
    {
        public ChkExpectException(string message) : base(message)
        {
        }
    }
}
