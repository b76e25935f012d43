// PENDING: placeholders for the tree-wide helpers that branches s2 (ChkArg/ChkExpect, SafeDisposable, AsyncHelper)
// and s3 (SafeTimerV2) bring in. Only the members 040 calls. Remove this file (and its lines in Talmevel.csproj)
// when the real ones land.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Common
{
    public static class ChkArg
    {
        public static void IsNotNull(object value, string messageFormat, params object[] args)
        {
            if (value == null) throw new ArgumentNullException(string.Format(messageFormat, args));
        }

        public static void IsNotNullOrWhiteSpace(string value, string messageFormat, params object[] args)
        {
            IsTrue(!string.IsNullOrWhiteSpace(value), messageFormat, args);
        }

        public static void IsTrue(bool condition, string messageFormat, params object[] args)
        {
            if (!condition) throw new ArgumentException(string.Format(messageFormat, args));
        }

        public static void IsFalse(bool condition, string messageFormat, params object[] args) => IsTrue(!condition, messageFormat, args);

        public static void IsLessThan<T>(T value, T limit, string messageFormat, params object[] args) where T : IComparable<T>
            => IsTrue(value.CompareTo(limit) < 0, messageFormat, args);

        public static void IsLessThanOrEqualTo<T>(T value, T limit, string messageFormat, params object[] args) where T : IComparable<T>
            => IsTrue(value.CompareTo(limit) <= 0, messageFormat, args);

        public static void IsInRangeInclusive<T>(T value, T min, T max, string messageFormat, params object[] args) where T : IComparable<T>
            => IsTrue(value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0, messageFormat, args);

        public static void ParseUlong(string value, out ulong result, string name)
            => IsTrue(ulong.TryParse(value, out result), "{0} is not an unsigned integer: {1}", name, value);
    }

    public static class ChkExpect
    {
        public static void IsTrue(bool condition, string messageFormat, params object[] args)
        {
            if (!condition) throw new InvalidOperationException(string.Format(messageFormat, args));
        }

        public static void IsNotNull<T>(T value, string messageFormat, params object[] args) => IsTrue(value != null, messageFormat, args);

        public static void AreEqual<T>(T expected, T received, string messageFormat, params object[] args)
            => IsTrue(Equals(expected, received), messageFormat, args);
    }

    public abstract class SafeDisposable : IDisposable
    {
        private int disposed;

        protected abstract void CleanupDisposableObjects();

        protected abstract void CleanupUnmanagedResources();

        public void Dispose()
        {
            if (Interlocked.Exchange(ref this.disposed, 1) == 0)
            {
                this.CleanupDisposableObjects();
                this.CleanupUnmanagedResources();
            }
        }
    }

    public static class AsyncHelper
    {
        public static TResult RunSync<TResult>(Func<Task<TResult>> func, CancellationToken cancellationToken)
            => Task.Run(func, cancellationToken).GetAwaiter().GetResult();
    }
}

namespace Talmevel.Common.SafeTimer
{
    public class SafeTimerV2
    {
        public SafeTimerV2(Action action, TimeSpan period, TimeSpan? initialWait, CancellationToken cancellationToken)
        {
            Task.Run(async () =>
            {
                await Task.Delay(initialWait ?? TimeSpan.Zero, cancellationToken).ConfigureAwait(false);
                while (!cancellationToken.IsCancellationRequested)
                {
                    try { action(); } catch (Exception) { }
                    await Task.Delay(period, cancellationToken).ConfigureAwait(false);
                }
            }, cancellationToken);
        }
    }
}
