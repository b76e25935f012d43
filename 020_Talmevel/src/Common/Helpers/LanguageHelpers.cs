using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;
using Talmevel.Settings;

namespace Talmevel.Common.Helpers
{
    /// <summary>
    /// Extra language helpers
    /// </summary>
    public static class LanguageHelpers
    {
        /// <summary>
        /// Calls Dispose on the object and doesn't crash if the object doesn't implement IDisposable
        /// </summary>
        /// <typeparam name="T">Type of the object to dispose</typeparam>
        /// <param name="pObject">The object to dispose</param>
        public static void SafeDispose<T>(this T pObject) where T: class
        {
            // The as-cast yields null both for a null argument and for a type without IDisposable,
            // so both are skipped.
            var disposable = pObject as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        
        /// <summary>
        /// Calls Dispose on the object and doesn't crash if the object doesnt implement IDisposable, sets object reference to null
        /// to avoid pointing to disposed objects.
        /// </summary>
        /// <typeparam name="T">Type of the object to dispose</typeparam>
        /// <param name="pObject">The object to dispose</param>
        public static void SafeDispose<T>(ref T pObject) where T : class
        {
            SafeDispose(pObject);
            // Clearing the caller's variable after disposal means a second SafeDispose through the
            // same ref does nothing.
            pObject = null;
        }

        /// <summary>
        /// Releases the Marshaled COM Object with correct exception handling
        /// </summary>
        public static void SafeReleaseComObject<T>(T o) where T : class
        {
            if (o != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
                GC.SuppressFinalize(o);
            }
        }

        /// <summary>
        /// Releases the Marshaled COM Object with correct exception handling
        /// </summary>
        public static void SafeReleaseComObject<T>(ref T o) where T : class
        {
            SafeReleaseComObject(o);
            o = null;
        }

        /// <summary>
        /// Wraps a single object in an IEnumerable context.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="singleton">The object to wrap.</param>
        /// <returns></returns>
        public static IEnumerable<T> ToEnumerable<T>(this T singleton)
        {
            // A null singleton still yields one element, which is null.
            return Enumerable.Repeat(singleton, 1);
        }

        /// <summary>
        /// Performs an action on every member of the IEnumerable.
        /// </summary>
        /// <typeparam name="T">Type of the action to perform.</typeparam>
        /// <param name="source">Elements will be supplied as parameters to the action.</param>
        /// <param name="action">Action to perform.</param>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach(T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Divides an IEnumerable into "chunks" of a certain size.
        /// </summary>
        /// <typeparam name="T">Any type.</typeparam>
        /// <param name="source">The container to divide.</param>
        /// <param name="size">The breakpoints between "chunks".</param>
        /// <returns></returns>
        public static IEnumerable<IEnumerable<T>> Partition<T>(this IEnumerable<T> source, int size)
        {
            // The condition calls Count() on every pass, and each chunk skips from the start
            // again. The source is therefore enumerated many times, and chunks stay consistent
            // only if it yields the same elements each time. Example: 10 items with size 4 gives
            // Ceiling(2.5) = 3 chunks of 4, 4 and 2. An empty source gives no chunks.
            for (int i = 0; i < Math.Ceiling(source.Count() / (double)size); i++)
            {
                yield return source.Skip(size * i).Take(size);
            }
        }
        
        /// <summary>
        /// Returns a filtered collection of objects such that each object "appears in the list" only once. Duplicates are defined by a function on the collection object.
        /// </summary>
        /// <typeparam name="TSource">The element type of the input collection.</typeparam>
        /// <typeparam name="TResult">The type that equality is determined on. Will be the return type of <paramref name="selector"/></typeparam>
        /// <param name="source">The list of objects to filter.</param>
        /// <param name="selector">Function takes an object from the collection and returns a property of that object to determine uniqueness. The precise property is defined on the calling code.</param>
        /// <returns></returns>
        public static IEnumerable<TSource> Distinct<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        {
            return source.Distinct(selector, new HashSet<TResult>());
        }

        /// <summary>
        /// Called with three arguments, this overload is chosen rather than the public one, so
        /// there is no recursion. Filtering is lazy and keeps source order, and the first element
        /// with each key wins.
        /// </summary>
        private static IEnumerable<TSource> Distinct<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector, HashSet<TResult> hashSet)
        {
            foreach (var element in source)
            {
                TResult item = selector(element);
                if (!hashSet.Contains(item))
                {
                    hashSet.Add(item);
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Go until you succeed or you give up
        /// </summary>
        /// <param name="action">Method to execute</param>
        /// <param name="exception">The exception that was thrown when execution failed the last time (null if no error)</param>
        /// <returns>true if the method eventually succeeded, false otherwise</returns>
        public static bool ExecuteWithRetry(Action action, out Exception exception)
        {
            // The count and interval come from settings on every call, so a settings change
            // affects the next call.
            return ExecuteWithRetry(action, SettingsProvider<Settings>.Default.RetryCount, SettingsProvider<Settings>.Default.RetryTimeout, out exception);
        }

        /// <summary>
        /// Go until you succeed or you give up
        /// </summary>
        /// <param name="action">Method to execute</param>
        /// <param name="attemptCount">Maximum times to run the given action</param>
        /// <param name="sleepInterval">Interval to sleep between retries.</param>
        /// <param name="exception">The exception that was thrown when execution failed the last time (null if no error)</param>
        /// <returns>true if the method eventually succeeded, false otherwise</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="attemptCount"/> is zero or negative.
        /// </exception>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static bool ExecuteWithRetry(Action action, int attemptCount, TimeSpan sleepInterval, out Exception exception)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (attemptCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(attemptCount));
            }
            exception = null;
            var success = false;
            // attemptCount counts total runs, not retries. A value of 1 means a single try with no
            // sleep.
            var counter = attemptCount;
            while (!success && counter > 0)
            {
                try
                {
                    action();
                    success = true;
                    // Clearing the exception on success means a failure that was later recovered
                    // is not reported to the caller.
                    exception = null;
                }
                catch (Exception e)
                {
                    exception = e;
                    --counter;
                    // Don't wait until we give up to actually sleep
                    if (counter > 0)
                    {
                        // Only failures that will be retried are logged here. The final failure is
                        // handed back through exception instead.
                        ApplicationLogger.LogSafe(EventDefinition.LanguageHelpers_ExecuteWithRetry, e);
                        Thread.Sleep(sleepInterval);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Try running the given action until it succeeds.  If it doesn't succeed after the given number of times or timeout,
        /// the last handled exception gets re-thrown (while preserving the stack trace)
        /// </summary>
        /// <param name="attemptCount">Maximum tries to execute the given method</param>
        /// <param name="sleepInterval">Interval to sleep between retries.</param>
        /// <param name="action">Method to execute</param>
        public static void ExecuteWithRetry(int attemptCount, TimeSpan sleepInterval, Action action)
        {
            Exception exception;
            if (!ExecuteWithRetry(action, attemptCount, sleepInterval, out exception))
            {
                // Capture(...).Throw() rethrows the last failure with its original stack trace
                // rather than starting a new one here.
                ExceptionDispatchInfo.Capture(exception).Throw();
            }
        }

        /// <summary>
        /// A version of ExecuteWithRetry that calls a func with a return value,
        /// and will return the value returned from the provided func. Re-throws the last exception if the re-executions fail.
        /// </summary>
        /// <param name="attemptCount">How many times to execute the provided func.</param>
        /// <param name="sleepInterval">Intervals to sleep between func retries.</param>
        /// <param name="func">Func, must take in no parameters and return a generic type T</param>
        /// <returns></returns>
        public static T ExecuteWithRetry<T>(int attemptCount, TimeSpan sleepInterval, Func<T> func)
        {
            var result = default(T);
            Exception exception;
            if (!ExecuteWithRetry(() =>
            {
                // result is captured by the closure and overwritten on every attempt. Only the
                // value from the successful call is returned.
                result = func();
            }, attemptCount, sleepInterval, out exception))
            {
                // On failure this throws, so the default(T) in result is never returned. The
                // return below is still needed because the compiler does not know Throw never
                // returns.
                ExceptionDispatchInfo.Capture(exception).Throw();
            }

            return result;
        }

        /// <summary>
        /// Calls the other ExecuteWithRetry overload using SettingsProvider&lt;Settings&gt;.Default.RetryCount and SettingsProvider&lt;Settings&gt;.Default.RetryTimeout
        /// as defaults.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        public static T ExecuteWithRetry<T>(Func<T> func)
        {
            // The defaults come from settings on every call. Failure rethrows the last exception,
            // like the overload it calls.
            return ExecuteWithRetry(SettingsProvider<Settings>.Default.RetryCount, SettingsProvider<Settings>.Default.RetryTimeout, func);
        }

        /// <summary>
        /// Retries the given action exponentially on failure:
        /// Go until you succeed or you give up
        /// </summary>
        /// <param name="action">Method to execute</param>
        /// <param name="attemptCount">Maximum times to run the given action</param>
        /// <param name="sleepInterval">Base interval to sleep between retries.</param>
        /// <param name="exception">The exception that was thrown when execution failed the last time (null if no error)</param>
        /// <returns>true if the method eventually succeeded, false otherwise</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="attemptCount"/> is zero or negative.
        /// </exception>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static bool ExecuteWithRetryExponentialBackoff(Action action, int attemptCount, TimeSpan sleepInterval, out Exception exception)
        {
            // We don't use the values for the counters
            int failureCount = 0;
            int timeFailedAttempts = 0;
            return ExecuteWithRetryExponentialBackoff(action, attemptCount, sleepInterval, out exception, out failureCount, out timeFailedAttempts);
        }

        /// <summary>
        /// Retries the given action exponentially on failure:
        /// Go until you succeed or you give up
        /// </summary>
        /// <param name="action">Method to execute</param>
        /// <param name="attemptCount">Maximum times to run the given action</param>
        /// <param name="sleepInterval">Base interval to sleep between retries.</param>
        /// <param name="exception">The exception that was thrown when execution failed the last time (null if no error)</param>
        /// <param name="failureCount">Number of failed attempts</param>
        /// <param name="timeFailedAttempts">Total time spent on failed attempts</param>
        /// <returns>true if the method eventually succeeded, false otherwise</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="attemptCount"/> is zero or negative.
        /// </exception>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static bool ExecuteWithRetryExponentialBackoff(Action action, int attemptCount, TimeSpan sleepInterval, out Exception exception, out int failureCount, out int timeFailedAttempts)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (attemptCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(attemptCount));
            }
            exception = null;
            var success = false;
            failureCount = 0;
            timeFailedAttempts = 0;
            var counter = attemptCount;
            while (!success && counter > 0)
            {
                // A new stopwatch per iteration means each measurement covers only the current
                // attempt, not the sleeps between attempts.
                Stopwatch stopwatch = new Stopwatch();
                try
                {
                    stopwatch.Start();
                    action();
                    success = true;
                    exception = null;
                }
                catch (Exception e)
                {
                    exception = e;
                    ++failureCount;
                    --counter;
                    stopwatch.Stop();
                    // Each failed attempt is truncated to whole seconds before being added, so a
                    // 1.9 s failure adds 1 and sub-second failures add 0.
                    timeFailedAttempts += (int)stopwatch.Elapsed.TotalSeconds;

                    // Don't wait until we give up to actually sleep
                    if (counter > 0)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.LanguageHelpers_ExecuteWithRetry, e);
                        Thread.Sleep(sleepInterval);
                        // The delay doubles after each retry. With a 1 s base and attemptCount 4,
                        // the sleeps are 1 s, 2 s and 4 s, and there is no sleep after the fourth
                        // failure.
                        sleepInterval = TimeSpan.FromTicks(sleepInterval.Ticks * 2);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Try running the given action until it succeeds or the given number of attempts is used up.
        /// Returns the last handled exception, or null if the action eventually succeeded.
        /// </summary>
        /// <param name="attemptCount">Maximum tries to execute the given method</param>
        /// <param name="sleepInterval">Interval to sleep between retries.</param>
        /// <param name="action">Method to execute</param>
        public static async Task<Exception> ExecuteWithRetryAsync(Func<Task> action, int attemptCount, TimeSpan sleepInterval)
        {
            ChkArg.IsNotNull(action, nameof(action));
            ChkArg.IsGreaterThan(attemptCount, 0, nameof(attemptCount));

            bool success = false;
            Exception exception = null;
            int failureCount = 0;

            // failureCount counts up toward attemptCount, so attemptCount 3 allows at most three
            // runs and two delays.
            while (!success && failureCount < attemptCount)
            {
                try
                {
                    // ConfigureAwait(false) keeps the attempts and delays from needing the
                    // caller's synchronization context to resume.
                    await action().ConfigureAwait(false);
                    success = true;
                    exception = null;
                }
                catch (Exception e)
                {
                    exception = e;
                    failureCount++;

                    // Don't wait until we give up to actually sleep
                    if (failureCount < attemptCount)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.LanguageHelpers_ExecuteWithRetry, e);
                        await Task.Delay(sleepInterval).ConfigureAwait(false);
                    }
                }
            }

            // The async variants report failure by return value, not by throwing. Null means the
            // action eventually succeeded.
            return exception;
        }

        /// <summary>
        /// Retries an action multiple times with exponential backoff until success or attemptCount times
        /// </summary>
        /// <param name="attemptCount">Maximum tries to execute the given method</param>
        /// <param name="sleepInterval">Interval to sleep between retries - increases exponentially with each attempt</param>
        /// <param name="action">Method to execute</param>
        public static async Task<Exception> ExecuteWithRetryExponentialBackoffAsync(Func<Task> action, int attemptCount, TimeSpan sleepInterval)
        {
            ChkArg.IsNotNull(action, nameof(action));
            ChkArg.IsGreaterThan(attemptCount, 0, nameof(attemptCount));

            bool success = false;
            Exception exception = null;
            var failureCount = 0;

            // Same attempt and delay rule as the fixed-interval version: no delay follows the last
            // failure.
            while (!success && failureCount < attemptCount)
            {
                try
                {
                    await action().ConfigureAwait(false);
                    success = true;
                    exception = null;
                }
                catch (Exception e)
                {
                    exception = e;
                    failureCount++;
 
                    // Don't wait until we give up to actually sleep
                    if (failureCount < attemptCount)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.LanguageHelpers_ExecuteWithRetry, e);
                        await Task.Delay(sleepInterval).ConfigureAwait(false);
                        // The delay doubles after each wait. A 500 ms base with 4 attempts waits
                        // 500 ms, 1 s and 2 s.
                        sleepInterval = TimeSpan.FromTicks(sleepInterval.Ticks * 2);
                    }
                }
            }

            return exception;
        }

        /// <summary>
        /// Allows for us to use the IndexOf pattern on workflows
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="value"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        public static int IndexOf<T>(this IEnumerable<T> source, T value, IEqualityComparer<T> comparer = null)
        {
            // Without a comparer, the type's default equality is used.
            if (comparer == null)
                comparer = EqualityComparer<T>.Default;

            // -1 is returned when source is empty or nothing matches. Otherwise the index of the
            // first match is returned.
            int index = -1;

            var enumerator = source.GetEnumerator();
            int i = 0;
            while (enumerator.MoveNext())
            {
                if (comparer.Equals(enumerator.Current, value))
                {
                    index = i;
                    break;
                }
                ++i;
            }

            return index;
        }

        /// <summary>
        /// Concatenates a value to the Enumerable.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, T value)
        {
            // The single value is appended after all elements of source, lazily.
            return source.Concat(new[] { value });
        }

        /// <summary>
        /// Add a collection of KeyValuePairs to a dictionary
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="collection"></param>
        public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> collection)
        {
            foreach (KeyValuePair<TKey, TValue> item in collection)
            {
                // Dictionary.Add throws ArgumentException on a key that already exists. Pairs
                // added before the duplicate stay in the dictionary.
                dictionary.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Sum the timespans across a collection
        /// </summary>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static TimeSpan Sum<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            // An empty source sums to TimeSpan.Zero. TimeSpan addition throws OverflowException if
            // the total goes past TimeSpan.MaxValue.
            TimeSpan sum = TimeSpan.Zero;
            foreach (T d in source)
            {
                sum += selector(d);
            }
            return sum;
        }

        /// <summary>
        /// Durstenfeld shufflle
        /// Shuffles the given set with the given RNG
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arrayOrList"></param>
        /// <param name="random"></param>
        public static void Shuffle<T>(this IList<T> arrayOrList, Random random)
        {
            for (int n = 0; n < arrayOrList.Count; n++)
            {
                // k is drawn from [n, Count - 1], so an element is only swapped with itself or a
                // later one. The last pass always swaps an element with itself. This gives each
                // permutation equal weight when Next is uniform.
                int k = random.Next(arrayOrList.Count - n) + n;
                T temp = arrayOrList[n];
                arrayOrList[n] = arrayOrList[k];
                arrayOrList[k] = temp;
            }
        }

        /// <summary>
        /// Durstenfeld shufflle
        /// Shuffles the given set using RandomUtil.Rand
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arrayOrList"></param>
        public static void Shuffle<T>(this IList<T> arrayOrList)
        {
            // Every caller of this overload shares RandomUtil.Rand.
            arrayOrList.Shuffle(RandomUtil.Rand);
        }

        /// <summary>
        /// Extension method to allow shuffling of arrays
        /// </summary>
        /// <returns></returns>
        public static T[] Shuffle<T>(this T[] array)
        {
            ((IList<T>)array).Shuffle();
            // The array is shuffled in place, and the same instance is returned for chaining. The
            // IList<T> cast above selects the list overload instead of this one.
            return array;
        }

        /// <summary>
        /// Shuffles a list like collection in place
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            ((IList<T>)list).Shuffle();
            // The list is shuffled in place, and the same instance is returned for chaining.
            return list;
        }

        /// <summary>
        /// Port of the .NET runtimes way of combining hash codes. https://referencesource.microsoft.com/#System.Web/Util/HashCodeCombiner.cs#0d2faa9df78f2e80
        /// </summary>
        /// <param name="h1"></param>
        /// <param name="h2"></param>
        /// <returns></returns>
        public static int CombineHashCodes(int h1, int h2)
        {
            // This rotates h1 left by 5 bits, adds h1 and XORs in h2. Example: h1 = 1, h2 = 2
            // gives 32 + 1 = 33, then 33 ^ 2 = 35. Argument order matters, so (a, b) and (b, a)
            // usually differ.
            return (((h1 << 5) | (int)((uint)h1 >> 27)) + h1) ^ h2;
        }

        /// <summary>
        /// Allows arrays to be constructed from tuples/variadic functions.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T[] ArrayFromTuple<T>(params T[] values)
        {
            if (values == null)
            {
                // An explicit null array gives an empty array, so callers never receive null.
                return new T[] { };
            }
            return values;
        }

        /// <summary>
        /// Determines if a given argument is "NULL or DEFAULT" in the schemantic
        /// sense. This method must be static. The mechanism for evaluation is
        /// by cascade:
        /// 
        ///  - If the argument is an allocated value whose value equals that 
        ///    of a default-constructed copy, then return true.
        ///    
        ///                   -- or --
        /// 
        ///  - If the nullable underlying value type check returns a non-null
        ///    Type reference.
        ///    
        ///                   -- or --
        ///    
        ///  - If the argument is a non-default value type and the argument's
        ///    type (GetType()) does not equal the inferred type &lt;T&gt;, and a 
        ///    new result of inferred type &lt;T&gt; from the Activator equals this
        ///    instance, then return true.
        ///    
        /// Return false.
        /// </summary>
        /// <typeparam name="T">The inferred argument type.</typeparam>
        /// <param name="argument">The argument to inspect.</param>
        /// <returns></returns>
        public static bool IsNullOrDefault<T>(T argument)
        {
            // inspired by the following:
            //
            //  http://stackoverflow.com/questions/864860/what-is-the-best-practice-for-determining-if-an-object-property-is-null-or-has-n
            //  http://www.extensionmethod.net/csharp/object/isdefault

            // A null instance is default
            if (argument == null)
            {
                return true;
            }

            // Allow an instance that equals its normal state be default
            if (object.Equals(argument, default(T)))
            {
                return true;
            }

            // Prevent non-null instances from failing the next check
            var underlyingType = typeof (T);
            // A Nullable<T> that holds a value is never treated as default here, even when that
            // value is zero. Only an empty one counts, through the null check above.
            if (Nullable.GetUnderlyingType(underlyingType) != null)
            {
                return false;
            }

            // Default check if the instance isn't null
            var paramType = argument.GetType();

            // Walrus case for ValueType, 
            bool result = paramType.IsValueType &&  // Make sure we are a ValueType
                          paramType != underlyingType &&   // Check whether the Walrus cast found the type
                          Activator.CreateInstance(argument.GetType()).Equals(argument); // Instance check against basic

            return result;
        }
    }
}
