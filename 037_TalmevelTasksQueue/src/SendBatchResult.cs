/*
 * Carries the outcome of a batch send to one queue: the (taskId, contents) pairs that failed and
 * any exception, with Succeeded true only when both are absent.
 */
using Talmevel.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Tasks.Queue
{
	public class SendBatchResult<T>
	{
		public bool Succeeded
		{
			get
			{
				return !Failures.Any() && Exception == null;
			}
		}
		
		public Exception Exception { get; }
		
		public IList<(int taskId, T contents)> Failures { get; }
		
		public string QueueId { get; }
		
		public string FailureString
		{
			get
			{
				string failureString = string.Empty;
				if (Failures.Any())
				{
					// Failures with task ids 3 and 7 give "Ids of tasks that failed: 3,7"; no
					// failures give an empty string.
					failureString = $"Ids of tasks that failed: { string.Join(",", Failures.Select(f => f.taskId.ToString()))}";
				}
					
				return failureString;
			}
		}

		public SendBatchResult(string queueId)
		{
			QueueId = queueId;
			Failures = new List<(int taskId, T contents)>();
			Exception = null;
		}

		public SendBatchResult(string queueId, IList<(int taskId, T contents)> failures, Exception ex)
		{
			QueueId = queueId;
			// A null failure list becomes empty, so Succeeded and FailureString never see null.
			Failures = failures ?? new List<(int taskId, T contents)>();
			Exception = ex;
		}

		public SendBatchResult(string queueId, Exception ex)
		{
			QueueId = queueId;
			Failures = new List<(int taskId, T contents)>();
			Exception = ex;
		}
	}
}
