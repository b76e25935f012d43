/*
 * Gathers one session's timeline inputs into a read-only object filled by the constructor: its
 * streams, question lists, cuts, playback properties and references, plus a start time and a
 * volume flag. The arrays are stored as passed, so later changes to their elements show through.
 */
using Talmevel.Data.Core.Models;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    [DataContract(IsReference = true)]
    public class TimelineSession
    {
        [DataMember]
        public double? StartTime
        {
            get;
            private set;
        }

        [DataMember]
        public Guid PublicID
        {
            get;
            private set;
        }

        /// <summary>
        /// Read-only here, unlike TimelineElement.NormalizeVolume, which has a public setter.
        /// </summary>
        [DataMember]
        public bool NormalizeVolume
        {
            get;
            private set;
        }

        [DataMember]
        public TimelineStream[] Streams
        {
            get;
            private set;
        }

        /// <summary>
        /// Not a data member, and neither are Cuts, PlaybackProperties and References. Only
        /// StartTime, PublicID, NormalizeVolume and Streams survive DataContract serialization.
        /// </summary>
        public QuestionList[] QuestionLists
        {
            get;
            private set;
        }

        public TimelineCut[] Cuts
        {
            get;
            private set;
        }

        public TimelinePlaybackProperty[] PlaybackProperties
        {
            get;
            private set;
        }

        public TimelineReference[] References
        {
            get;
            private set;
        }

        public TimelineSession(
            Guid publicId,
            QuestionList[] questionLists,
            TimelineCut[] cuts,
            TimelinePlaybackProperty[] playbackProperties,
            TimelineReference[] references,
            TimelineStream[] streams,
            double? startTime,
            bool normalizeVolume)
        {
            Cuts = cuts;
            PlaybackProperties = playbackProperties;
            PublicID = publicId;
            QuestionLists = questionLists;
            References = references;
            StartTime = startTime;
            Streams = streams;
            NormalizeVolume = normalizeVolume;
        }
    }
}
