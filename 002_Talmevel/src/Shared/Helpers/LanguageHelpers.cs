using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using Talmevel.Shared.Utilities;
using Talmevel.LoggerLib;
using System.Linq;
using Talmevel.Shared.Helpers;
using System.Runtime.InteropServices;

namespace Talmevel.Shared.Helpers
{
	/// <summary>
	/// Language Neutral helpers
	/// </summary>
	public static class LanguageHelpers
	{
		/// <summary>
		/// Checks whether the given flag is set on the enum value
		/// </summary>
		public static bool HasFlag<T>( this Enum variable, T flag )
		{
			UInt64 flagValue = 0;
			ChkArg.IsNotNull(flag, "flag");
			ChkArg.IsNotNull(variable, "variable");

			// The flag must be a named member of the variable's enum type; an unnamed combination
			// fails this check. A defined zero flag always returns true.
			if( !Enum.IsDefined(variable.GetType(), flag) )
			{
				throw new ArgumentException( string.Format("Type of the flags ({0}) doesnt match the variable ({1})!", flag.GetType(), variable.GetType()));
			}

			flagValue = Convert.ToUInt64( flag );
			return (Convert.ToUInt64( variable ) & flagValue) == flagValue;
		}

		/// <summary>
		/// Checks for valid guid format
		/// </summary>
		public static bool IsValidGuid( string sInputID )
		{
			// Null or badly formed input makes the Guid constructor throw, which turns into false.
			bool bGUID = false;

			try
			{
				new Guid( sInputID );
				bGUID = true;
			}
			catch {}

			return bGUID;
		}

		public static bool TryParseNullableGuid(string value, out Guid? result)
		{
			Guid guid;
			bool valid = Guid.TryParse(value, out guid);

			result = valid ? (Guid?)guid : default(Guid?);

			return valid;
		}

		/// <summary>
		/// Returns a generic list from the given set of parameters
		/// </summary>
		public static List<T> ListFromTuple<T>( params T[] values )
		{
			if( values == null )
			{
				return new List<T>();
			}

			return new List<T>( values );
		}

		/// <summary>
		/// Returns an array from the given set of parameters
		/// </summary>
		public static T[] ArrayFromTuple<T>( params T[] values )
		{
			if( values == null )
			{
				return new T[0];
			}

			// Returns the caller's own array, not a copy.
			return values;
		}

		#region Dispose/Release helpers

		/// <summary>
		/// Macro support for using larger guards around objects
		/// </summary>
		public static void SafeDispose<T>(T pObject) where T : class
		{
			// Null and non-disposable objects are ignored.
			IDisposable pDisposable = pObject as IDisposable;

			if(pDisposable != null)
			{
				pDisposable.Dispose();
			}
		}

		/// <summary>
		/// Macro support for using larger guards around objects
		/// </summary>
		public static void SafeDispose<T>(ref T pObject) where T : class
		{
			//used to force the compiler to infer from the pass by reference parameter
			SafeDispose(pObject);

			// Clears the caller's variable so it cannot be disposed twice.
			pObject = null;
		}

		/// <summary>
		/// Releases the Marshaled COM Object with correct exception handling
		/// </summary>
		public static void SafeReleaseComObject<T>(T o) where T : class
		{
			if(o != null)
			{
				Marshal.ReleaseComObject(o);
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

		#endregion

		/// <summary>
		/// Allow us to use "toList".ToEnumerable() to Enumerate through singletons
		/// </summary>
		public static IEnumerable<T> ToEnumerable<T>(this T singleton)
		{
			return Enumerable.Repeat(singleton, 1);
		}

		/// <summary>
		/// ForEach did not make it into .NET 2.0
		/// </summary>
		public static void ForEach<T>( this IEnumerable<T> source, Action<T> action )
		{
			foreach( T t in source )
			{
				action( t );
			}
		}

		/// <summary>
		/// Return a segmented IEnumerable
		/// </summary>
		public static IEnumerable<IEnumerable<T>> Partition<T>( this IEnumerable<T> source, int size )
		{
			// Count() runs again on every loop test and each segment is lazy, so the source must
			// give the same items each time it is enumerated. size must be positive; 10 items with
			// size 3 give segments of 3, 3, 3 and 1.
			for( int i = 0; i < Math.Ceiling( source.Count() / (double)size ); i++ )
			{
				yield return source.Skip( size * i ).Take( size );
			}
		}

		/// <summary>
		/// Presents a distinct selection in an IEnumerable
		/// </summary>
		public static IEnumerable<TSource> Distinct<TSource, TResult>(
			this IEnumerable<TSource> source, Func<TSource, TResult> selector )
		{
			return Distinct(source, selector, new HashSet<TResult>());
		}

		/// <summary>
		/// Presents a distinct selection in an IEnumerable using custom comparer
		/// </summary>
		public static IEnumerable<TSource> Distinct<TSource, TResult>(
			this IEnumerable<TSource> source, Func<TSource, TResult> selector, IEqualityComparer<TResult> comparer )
		{
			return Distinct(source, selector, new HashSet<TResult>(comparer));
		}

		/// <summary>
		/// Helper method for Distinct implementation
		/// </summary>
		private static IEnumerable<TSource> Distinct<TSource, TResult>(
			IEnumerable<TSource> source, Func<TSource, TResult> selector, HashSet<TResult> hashSet )
		{
			// Keeps the first element for each selected key, in source order, lazily.
			foreach( TSource element in source )
			{
				TResult resultSelected = selector( element );
				if(!hashSet.Contains( resultSelected ))
				{
					hashSet.Add(resultSelected);
					yield return element;
				}
			}
		}

		#region Exception Handling

		/// <summary>
		/// Executes action with retry using the retry count and timeout from settings
		/// </summary>
		public static bool ExecuteWithRetry(Action action, out Exception exception)
		{
			return ExecuteWithRetry(action, Settings.Default.RetryCount, Settings.Default.RetryTimeout, out exception);
		}

		/// <summary>
		/// Executes action with retry using specified retry count and fixed sleep timeout
		/// </summary>
		public static bool ExecuteWithRetry(Action action, int attemptCount, TimeSpan sleepInterval, out Exception exception)
		{
			// attemptCount is the total number of tries, first one included. exception ends as the
			// last failure, or null on success.
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			if (0 >= attemptCount)
			{
				throw new ArgumentOutOfRangeException("attemptCount");
			}

			exception = null;
			bool succeeded = false;
			int remainingAttemptCount = attemptCount;
			
			while (!succeeded && remainingAttemptCount > 0)
			{
				try
				{
					action();
					succeeded = true;
					exception = null;
				}
				catch (Exception ex)
				{
					exception = ex;

					// The final failure is neither logged nor followed by a sleep.
					remainingAttemptCount--;

					// Only retry if there are remaining attempts 
					if (remainingAttemptCount > 0)
					{
						Logger.Log(EventDefinition.LanguageHelpers_ExecuteWithRetry, ex);
						Thread.Sleep(sleepInterval);
					}
				}
			}

			return succeeded;
		}

		/// <summary>
		/// Executes action with retry using the retry count and timeout from settings
		/// </summary>
		public static T ExecuteWithRetry<T>(Func<T> func)
		{
			return ExecuteWithRetry(Settings.Default.RetryCount, Settings.Default.RetryTimeout, func);
		}

		/// <summary>
		/// Executes action with retry using specified retry count and fixed sleep timeout
		/// </summary>
		public static T ExecuteWithRetry<T>(int attemptCount, TimeSpan sleepInterval, Func<T> func)
		{
			T value = default(T);

			Exception exception;

			// Rethrows the last failure with its original stack trace.
			if (!ExecuteWithRetry(() => { value = func(); }, attemptCount, sleepInterval, out exception))
			{
				ExceptionDispatchInfo.Capture(exception).Throw();
			}

			return value;
		}

		/// <summary>
		/// Executes action with retry using specified retry count and fixed sleep timeout, and returns the stats of the failure retries.
		/// </summary>
		/// <param name="action">action to run.</param>
		/// <param name="attemptCount">retry count.</param>
		/// <param name="sleepInterval">sleep interval.</param>
		/// <param name="exception">The exception thrown.</param>
		/// <param name="failureCount">number of failures thrown by repeated exceuctions of the action</param>
		/// <param name="timeFailedAttempts">total time spent on failed attempts.</param>
		/// <returns>indicates if the action was successfully executed</returns>
		public static bool ExecuteWithRetry(Action action, int attemptCount, TimeSpan sleepInterval, out Exception exception, out int failureCount, out int timeFailedAttempts)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			if (0 >= attemptCount)
			{
				throw new ArgumentOutOfRangeException("attemptCount");
			}

			exception = null;
			bool succeeded = false;
			failureCount = 0;
			timeFailedAttempts = 0;
			int remainingAttemptCount = attemptCount;

			while (!succeeded && remainingAttemptCount > 0)
			{
				Stopwatch timer = new Stopwatch();
				try
				{
					timer.Start();
					action();
					succeeded = true;
					exception = null;
				}
				catch (Exception ex)
				{
					exception = ex;

					failureCount++;
					remainingAttemptCount--;
					timer.Stop();
					// Whole seconds per attempt, truncated: three failures of 0.9 s each add 0.
					timeFailedAttempts += (int)timer.Elapsed.TotalSeconds;

					// Only retry if there are remaining attempts 
					if (remainingAttemptCount > 0)
					{
						Logger.Log(EventDefinition.LanguageHelpers_ExecuteWithRetry, ex);
						Thread.Sleep(sleepInterval);
					}
				}
			}

			return succeeded;
		}

		/// <summary>
		/// Executes action with retry using specified retry count and a sleep timeout that doubles after every retry
		/// </summary>
		public static bool ExecuteWithRetryExponentialBackoff(Action action, int attemptCount, TimeSpan sleepInterval, out Exception exception)
		{
			int failureCount = 0;
			int timeFailedAttempts = 0;

			return ExecuteWithRetryExponentialBackoff(action, attemptCount, sleepInterval, out exception, out failureCount, out timeFailedAttempts);
		}

		/// <summary>
		/// Executes action with retry using specified retry count and a sleep timeout that doubles after every retry, and returns the stats of the failure retries.
		/// </summary>
		/// <param name="action">action to run.</param>
		/// <param name="attemptCount">retry count</param>
		/// <param name="sleepInterval">sleep interval</param>
		/// <param name="exception">The exception thrown</param>
		/// <param name="failureCount">number of failures thrown by repeated exceuctions of the action</param>
		/// <param name="timeFailedAttempts">total time spent on failed attempts.</param>
		/// <returns>indicates if the action was successfully executed</returns>
		public static bool ExecuteWithRetryExponentialBackoff(Action action, int attemptCount, TimeSpan sleepInterval, out Exception exception, out int failureCount, out int timeFailedAttempts)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			if (0 >= attemptCount)
			{
				throw new ArgumentOutOfRangeException("attemptCount");
			}

			exception = null;
			bool succeeded = false;
			failureCount = 0;
			timeFailedAttempts = 0;
			int remainingAttemptCount = attemptCount;

			while (!succeeded && remainingAttemptCount > 0)
			{
				Stopwatch timer = new Stopwatch();
				try
				{
					timer.Start();
					action();
					succeeded = true;
					exception = null;
				}
				catch (Exception ex)
				{
					exception = ex;

					failureCount++;
					remainingAttemptCount--;
					timer.Stop();
					timeFailedAttempts += (int)timer.Elapsed.TotalSeconds;

					// Only retry if there are remaining attempts 
					if (remainingAttemptCount > 0)
					{
						Logger.Log(EventDefinition.LanguageHelpers_ExecuteWithRetry, ex);
						Thread.Sleep(sleepInterval);
						// Starting at 1 s with 4 attempts, the sleeps are 1, 2 and 4 s.
						sleepInterval = TimeSpan.FromTicks(sleepInterval.Ticks * 2);
					}
				}
			}

			return succeeded;
		}

		/// <summary>
		/// Executes action with retry using specified retry count and a sleep timeout that doubles after every retry
		/// </summary>
		public static T ExecuteWithRetryExponentialBackoff<T>(int attemptCount, TimeSpan sleepInterval, Func<T> func)
		{
			T value = default(T);
			Exception exception;

			Action action = () => { value = func(); };

			if (!ExecuteWithRetryExponentialBackoff(action, attemptCount, sleepInterval, out exception))
			{
				ExceptionDispatchInfo.Capture(exception).Throw();
			}

			return value;
		}

		#endregion Exception Handling

		#region Linq Helpers

		/// <summary>
		/// Returns the zero-based index of the first occurrence of
		/// a value in a sequence or -1 if the sequence does not contain the value.
		/// </summary>
		/// <typeparam name="T">The type of the elements of source.</typeparam>
		/// <param name="source">A sequence in which to locate a value.</param>
		/// <param name="value">The object to locate in the sequence.</param>
		/// <param name="comparer">An equality comparer to use for comparison or null to use default.</param>
		/// <returns>The zero-based index of the first occurrence of value within the entire sequence, if found; otherwise, -1 if not found.</returns>
		public static int IndexOf<T>(this IEnumerable<T> source, T value, IEqualityComparer<T> comparer = null)
		{
			// Null comparer falls back to the default equality.
			if (comparer == null) comparer = EqualityComparer<T>.Default;

			int index = -1;
			IEnumerator<T> iter = source.GetEnumerator();
			int count = 0;
			while (iter.MoveNext())
			{
				if (comparer.Equals(iter.Current, value))
				{
					index = count;
					break;
				}
				count++;
			}
			return index;
		}

		#endregion Linq Helpers

		#region Shouldn't Exist Helpers

		public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, T value)
		{
			return source.Concat(new T[] { value });
		}

		public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> collection)
		{
			foreach (KeyValuePair<TKey, TValue> pair in collection)
			{
				// Add throws on a duplicate key; pairs added before it stay.
				dictionary.Add(pair.Key, pair.Value);
			}
		}

		public static TimeSpan Sum<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
		{
			TimeSpan sum = TimeSpan.Zero;

			foreach (T value in source)
			{
				sum += selector(value);
			}

			return sum;
		}

		public static TimeSpan? Sum<T>(this IEnumerable<T> source, Func<T, TimeSpan?> selector)
		{
			TimeSpan? sum = new TimeSpan?(TimeSpan.Zero);

			foreach (T value in source)
			{
				// Once a selector returns null, the sum stays null.
				sum = sum + selector(value);
			}

			return sum;
		}

		/// <summary>
		/// Removes a set of keys from a dictionary.
		/// </summary>
		public static void RemoveAll<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, IEnumerable<TKey> keysToRemove)
		{
			foreach (var key in keysToRemove)
			{
				dictionary.Remove(key);
			}
		}

		public static void Shuffle<T>( this IList<T> arrayOrList, Random random )
		{
			for( int i = 0; i < arrayOrList.Count; i++ )
			{
				// Picks from positions i to Count-1 only, so each ordering is equally likely.
				int randomIndex = random.Next( arrayOrList.Count - i ) + i;
				T temp = arrayOrList[i];
				arrayOrList[i] = arrayOrList[randomIndex];
				arrayOrList[randomIndex] = temp;
			}
		}

		public static void Shuffle<T>( this IList<T> arrayOrList )
		{
			arrayOrList.Shuffle( RandomUtil.Rand );
		}

		/// <summary>
		/// Shuffles in place and returns the same array.
		/// </summary>
		public static T[] Shuffle<T>( this T[] array )
		{
			((IList<T>)array).Shuffle<T>();
			return array;
		}

		public static List<T> Shuffle<T>( this List<T> list )
		{
			((IList<T>)list).Shuffle<T>();
			return list;
		}

		#endregion Shouldn't Exist Helpers
	}
}
