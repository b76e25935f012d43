/*
 * Serializable holder for four identifiers, two Guids and two ints, all set by the constructor and
 * each marked as a data member.
 */
namespace Talmevel.Tasks.Common
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CreateMeetingImportStreamResult
    {
        /// <summary>
        /// The argument order differs from the property order, so two Guids or two ints passed in
        /// swapped positions still compile.
        /// </summary>
        public CreateMeetingImportStreamResult(Guid streamPublicId, int sessionId, Guid sessionPublicId, int importContentStoreId)
        {
            this.StreamPublicId = streamPublicId;
            this.SessionId = sessionId;
            this.SessionPublicId = sessionPublicId;
            this.ImportContentStoreId = importContentStoreId;
        }

        [DataMember]
        public Guid SessionPublicId { get; set; }

		[DataMember]
		public int SessionId { get; set; }

		[DataMember]
		public int ImportContentStoreId { get; set; }

        [DataMember]
        public Guid StreamPublicId { get; set; }
    }
}
