/*
 * Guards method arguments by throwing ChkArgException when a condition fails. Each check builds
 * its condition and a default text and hands both to Check, which throws only on failure;
 * IsNotNull builds its text directly. ChkText.Format turns the caller's message, items and default
 * text into the exception text. This gives every check the same rules for formatting and for
 * treating a one-word message as an argument name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Talmevel.Common
{
    /// <summary>
    /// Argument checks. A failed check throws a <see cref="ChkArgException"/> (an ArgumentException). The text after the
    /// checked value names the argument or is a message; with more items it is a format string for them.
    /// </summary>
    public static class ChkArg
    {
        /// <summary>
        /// A given message is used verbatim, with no formatting. Otherwise name is passed to
        /// ChkText.Format as a bare name, so "path" gives "path: Argument must not be null." and no
        /// name gives the default text alone.
        /// </summary>
        public static void IsNotNull(object value, string name = null, string message = null)
        {
            if (value == null)
            {
                throw new ChkArgException(message ?? ChkText.Format(name, null, "Argument must not be null."));
            }
        }

        public static void IsNotNullOrEmpty(string value, string message = null, params object[] args)
        {
            Check(!string.IsNullOrEmpty(value), message, args, "Argument must not be null or empty.");
        }

        /// <summary>
        /// A null sequence fails before Any is called. Any reads at most the first element, so a
        /// lazy sequence is started but not run to its end.
        /// </summary>
        public static void IsNotNullOrEmpty<T>(IEnumerable<T> value, string message = null, params object[] args)
        {
            Check(value != null && value.Any(), message, args, "Argument must not be null or empty.");
        }

        public static void IsNullOrEmpty(string value, string message = null, params object[] args)
        {
            Check(string.IsNullOrEmpty(value), message, args, "Argument must be null or empty.");
        }

        public static void IsNotNullOrWhiteSpace(string value, string message = null, params object[] args)
        {
            Check(!string.IsNullOrWhiteSpace(value), message, args, "Argument must not be null or white space.");
        }

        public static void IsNotGuidEmpty(Guid value, string message = null, params object[] args)
        {
            Check(value != Guid.Empty, message, args, "Argument must not be Guid.Empty.");
        }

        public static void IsNotNullOrGuidEmpty(Guid? value, string message = null, params object[] args)
        {
            Check(value.HasValue && value.Value != Guid.Empty, message, args, "Argument must not be null or Guid.Empty.");
        }

        public static void IsTrue(bool condition, string message = null, params object[] args)
        {
            Check(condition, message, args, "Argument check failed.");
        }

        public static void IsFalse(bool condition, string message = null, params object[] args)
        {
            Check(!condition, message, args, "Argument check failed.");
        }

        /// <summary>
        /// The default comparer treats two nulls as equal. The default text is interpolated on
        /// every call, whether the check passes or fails.
        /// </summary>
        public static void AreEqual<T>(T expected, T actual, string message = null, params object[] args)
        {
            Check(EqualityComparer<T>.Default.Equals(expected, actual), message, args, $"Expected {expected}, found {actual}.");
        }

        public static void AreNotEqual<T>(T notExpected, T actual, string message = null, params object[] args)
        {
            Check(!EqualityComparer<T>.Default.Equals(notExpected, actual), message, args, $"Value must not be {actual}.");
        }

        public static void IsGreaterThan<T>(T value, T bound, string message = null, params object[] args) where T : IComparable<T>
        {
            Check(value.CompareTo(bound) > 0, message, args, $"{value} must be greater than {bound}.");
        }

        public static void IsGreaterThanOrEqualTo<T>(T value, T bound, string message = null, params object[] args) where T : IComparable<T>
        {
            Check(value.CompareTo(bound) >= 0, message, args, $"{value} must be greater than or equal to {bound}.");
        }

        public static void IsLessThan<T>(T value, T bound, string message = null, params object[] args) where T : IComparable<T>
        {
            Check(value.CompareTo(bound) < 0, message, args, $"{value} must be less than {bound}.");
        }

        public static void IsLessThanOrEqualTo<T>(T value, T bound, string message = null, params object[] args) where T : IComparable<T>
        {
            Check(value.CompareTo(bound) <= 0, message, args, $"{value} must be less than or equal to {bound}.");
        }

        /// <summary>
        /// Both bounds count as inside: with min 1 and max 5, the values 1 and 5 pass while 0 and 6
        /// fail.
        /// </summary>
        public static void IsInRangeInclusive<T>(T value, T min, T max, string message = null, params object[] args) where T : IComparable<T>
        {
            Check(value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0, message, args, $"{value} must be between {min} and {max}.");
        }

        /// <summary>
        /// Only DateTimeKind.Local passes; Utc and Unspecified values both fail.
        /// </summary>
        public static void IsLocalTime(DateTime value, string message = null, params object[] args)
        {
            Check(value.Kind == DateTimeKind.Local, message, args, "Argument must be a local time.");
        }

        public static void FileExists(string path, string message = null, params object[] args)
        {
            // A null or empty path fails without touching the file system. File.Exists is false
            // for a directory, so a directory path fails too.
            Check(!string.IsNullOrEmpty(path) && File.Exists(path), message, args, $"File does not exist: {path}");
        }

        public static void ParseUlong(string value, out ulong result, string message = null, params object[] args)
        {
            // NumberStyles.None accepts digits only: "42" passes, while " 42", "+42" and "4,2"
            // fail. Any value above ulong.MaxValue also fails.
            Check(ulong.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out result), message, args, $"'{value}' is not an unsigned number.");
        }

        /// <summary>
        /// Casts a non-null value to T; a null value gives null, a value of another type fails the check.
        /// </summary>
        public static T CastOrNull<T>(object value, string message = null, params object[] args) where T : class
        {
            Check(value == null || value is T, message, args, $"Argument must be a {typeof(T).Name}.");
            return value as T;
        }

        /// <summary>
        /// Every check except IsNotNull ends here, and the text is formatted only when the
        /// condition is false.
        /// </summary>
        private static void Check(bool condition, string message, object[] args, string defaultMessage)
        {
            if (!condition)
            {
                throw new ChkArgException(ChkText.Format(message, args, defaultMessage));
            }
        }
    }

    [Serializable]
    public class ChkArgException : ArgumentException
    {
        public ChkArgException(string message) : base(message)
        {
        }
    }

    internal static class ChkText
    {
        /// <summary>
        /// The caller's text, formatted with its items when it has any; a bare name gets the default text after it.
        /// </summary>
        public static string Format(string message, object[] args, string defaultMessage)
        {
            if (string.IsNullOrEmpty(message))
            {
                return defaultMessage;
            }

            if (args != null && args.Length > 0)
            {
                // With items present, the message is a composite format string. A bad format, such
                // as "{1}" with one item, falls back to the raw message followed by the items
                // joined with commas.
                try
                {
                    message = string.Format(CultureInfo.InvariantCulture, message, args);
                }
                catch (FormatException)
                {
                    message = message + " " + string.Join(", ", args);
                }
            }

            // A text without a space is taken as an argument name, so "count" becomes "count: 0
            // must be greater than 0.". This test runs after formatting, so "{0}" with item "id"
            // also gets the default appended.
            return message.IndexOf(' ') < 0 ? message + ": " + defaultMessage : message;
        }
    }
}
