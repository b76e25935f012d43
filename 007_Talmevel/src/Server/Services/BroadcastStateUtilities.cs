/*
 * Carries broadcast publishing points across the service boundary as data contracts. Each point
 * records its ID, public and internal URIs, linked stream, last activity, selectability and tunnel
 * parameters; PublicBroadcastState groups them in a list that stays null unless a caller sets it.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Talmevel.Server.Services
{
	[DataContract]
	public class BroadcastPublishingPoint
	{
		[DataMember]
		public int ID { get; set; }

		[DataMember]
		public Uri PublicUri { get; set; }

		[DataMember]
		public Guid PublicID { get; set; }

		[DataMember]
		public Uri InternalUri { get; set; }

		[DataMember]
		public Guid LinkedStreamID { get; set; }

		[DataMember]
		public string Message { get; set; }

		[DataMember]
		public DateTime LastActivity { get; set; }

		[DataMember]
		public bool Selectable { get; set; }

		[DataMember]
		public Recorder.BroadcastTunnelParameters TunnelParameters { get; set; }
	}

	[DataContract]
	public class PublicBroadcastState
	{
		[DataMember]
		public List<BroadcastPublishingPoint> PublishingPoints { get; set; }
	}
}
