/*
 * Carries one playback setting for a stream as read-only data built by
 * CreateStreamPlaybackProperty. TimelineElement.Apply reads StreamId, StreamLifeCycleState and
 * Order to match and reorder a stream. TryGetAbsoluteTime reads PlayerLocation to pick the
 * main-player stream.
 */
using System;
using Talmevel.Data.Core.Models;
using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    public class TimelinePlaybackProperty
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

        public Guid PublicId
        {
            get;
            private set;
        }

        public Guid? SessionId
        {
            get;
            private set;
        }

        public Guid? StreamId
        {
            get;
            private set;
        }

        /// <summary>
        /// Target index in the element's stream list; Apply clamps it into range, and null leaves
        /// the stream's position unchanged.
        /// </summary>
        public int? Order
        {
            get;
            private set;
        }

        public LifeCycleState? StreamLifeCycleState
        {
            get;
            private set;
        }

        public PlayerLocation? PlayerLocation
        {
            get;
            private set;
        }

        /// <summary>
        /// Always sets StreamId, SessionId and StreamLifeCycleState, so only Order and
        /// PlayerLocation may be null on instances it builds.
        /// </summary>
        public static TimelinePlaybackProperty CreateStreamPlaybackProperty(double duration, double start, Guid publicId, Guid streamId, Guid sessionId, int? order, LifeCycleState streamLifeCycleState, PlayerLocation? playerLocation)
        {
            return new TimelinePlaybackProperty
            {
                Duration = duration,
                Start = start,
                PublicId = publicId,
                SessionId = sessionId,
                StreamId = streamId,
                Order = order,
                StreamLifeCycleState = streamLifeCycleState,
                PlayerLocation = playerLocation,
            };
        }
    }
}
