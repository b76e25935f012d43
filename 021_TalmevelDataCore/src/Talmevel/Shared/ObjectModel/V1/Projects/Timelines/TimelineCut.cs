/*
 * Describes one cut on a project timeline as plain data with private setters, built through three
 * static factories that each fill the fields relevant to one TimelineCutType. Session cuts carry
 * only timing and the cut id. Reference cuts add DeliveryReferenceId. Stream cuts add the stream
 * id, stream start time and the stream and session lifecycle states. Fields a factory does not set
 * keep their default values, so readers should branch on TimelineCutType before trusting them.
 */
using Talmevel.Data.Core.Models;
using System;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    public class TimelineCut
    {
        public double Duration
        {
            get;
            private set;
        }

        public double Start
        {
            get;
            private set;
        }

        /// <summary>
        /// Nullable and set only by CreateStreamCut, which passes it through as given, so a stream
        /// cut can still have no stream start time.
        /// </summary>
        public double? StreamStartTime
        {
            get;
            private set;
        }

        public Guid CutId
        {
            get;
            private set;
        }

        public Guid DeliveryReferenceId
        {
            get;
            private set;
        }

        public Guid StreamId
        {
            get;
            private set;
        }

        public LifeCycleState? StreamLifeCycleState
        {
            get;
            private set;
        }

        public LifeCycleState? SessionLifeCycleState
        {
            get;
            private set;
        }

        /// <summary>
        /// Fixed by whichever factory built the instance; it is the field that tells which of the
        /// other fields hold real data.
        /// </summary>
        public TimelineCutType TimelineCutType
        {
            get;
            private set;
        }

        public static TimelineCut CreateSessionCut(double duration, double start, Guid cutId)
        {
            return new TimelineCut
            {
                Duration = duration,
                Start = start,
                CutId = cutId,
                TimelineCutType = TimelineCutType.Session
            };
        }

        public static TimelineCut CreateReferenceCut(double duration, double start, Guid cutId, Guid referenceId)
        {
            return new TimelineCut
            {
                Duration = duration,
                Start = start,
                CutId = cutId,
                DeliveryReferenceId = referenceId,
                TimelineCutType = TimelineCutType.Reference
            };
        }

        public static TimelineCut CreateStreamCut(double duration, double start, double? streamStartTime, Guid cutId, Guid streamId, LifeCycleState streamLifeCycleState, LifeCycleState sessionLifeCycleState)
        {
            return new TimelineCut
            {
                Duration = duration,
                Start = start,
                StreamStartTime = streamStartTime,
                CutId = cutId,
                StreamId = streamId,
                StreamLifeCycleState = streamLifeCycleState,
                SessionLifeCycleState = sessionLifeCycleState,
                TimelineCutType = TimelineCutType.Stream
            };
        }
    }
}
