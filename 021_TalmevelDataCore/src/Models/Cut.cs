namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Shared.Helpers;
    using Talmevel.Shared.ObjectModel.V1;

    /// <summary>
    /// Cut object
    /// </summary>
    [DataContract]
    public class Cut
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private CutExtendedProperties extendedProperties = new CutExtendedProperties();

        /// <summary>
        /// Gets or sets the public id
        /// </summary>
        [DataMember]
        private Guid _PublicID;

        /// <summary>
        /// Gets End timestamp of cut
        /// </summary>
        public double End
        {
            get
            {
                // End is computed from Start and Duration and is never stored. For example, Start
                // 12.5 and Duration 3 give End 15.5.
                return this.Start + this.Duration;
            }
        }

        /// <summary>
        /// Checks if two cuts are equivalent by comparing their parent object, start time, and duration
        /// within tolerance
        /// </summary>
        /// <param name="cut">Cut to compare to the old one</param>
        /// <param name="tolerance">Allowed discrepancy between equal properties</param>
        /// <returns>Bool indicating whether cuts are equivalent</returns>
        public bool IsIdentical(Cut cut, double tolerance)
        {
            // The target types are compared first, but the result only counts in the true branch
            // below.
            bool sameTarget = this.TargetType == cut.TargetType;
            // For a CustomId target, TargetId is not compared. For other types, the two nullable
            // TargetIds must match, and two null ids count as a match. The ExtendedProperties of
            // both cuts must be non-null.
            if (this.TargetType == TalmevelObjectType.CustomId || this.ExtendedProperties.TargetId == cut.ExtendedProperties.TargetId)
            {
                // Start and Duration may each differ by up to the tolerance, inclusive. For
                // example, with a tolerance of 0.1, starts of 10.0 and 10.08 still match.
                return sameTarget &&
                    Math.Abs(this.Start - cut.Start) <= tolerance &&
                    Math.Abs(this.Duration - cut.Duration) <= tolerance;
            }

            return false;
        }

        /// <summary>
        /// Gets or sets the extended properties
        /// </summary>
        public CutExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }

            set
            {
                this.extendedProperties = value;
            }
        }
        /// <summary>
        /// Gets or sets the public id
        /// </summary>
        public Guid PublicID
        {
            get { return this._PublicID; }
            set { this._PublicID = value; }
        }

        /// <summary>
        /// Gets or sets the duration in seconds
        /// </summary>
        public double Duration
        {
            get { return this._Duration; }
            set { this._Duration = value; }
        }
        [DataMember]
        private double _Duration;

        /// <summary>
        /// Gets or sets the start time in seconds
        /// </summary>
        public double Start
        {
            get { return this._Start; }
            set { this._Start = value; }
        }
        [DataMember]
        private double _Start;

        /// <summary>
        /// Gets or sets the target type
        /// </summary>
        public TalmevelObjectType TargetType
        {
            get { return this._TargetType; }
            set { this._TargetType = value; }
        }
        [DataMember]
        private TalmevelObjectType _TargetType;

        /// <summary>
        /// Extended properties used for storing cuts' dulicated properties for easier access
        /// </summary>
        [DataContract]
        public class CutExtendedProperties
        {
            /// <summary>
            /// Gets or sets the delivery's public id
            /// </summary>
            [DataMember]
            public Guid DeliveryPublicId { get; set; }

            /// <summary>
            /// Gets or sets the target's stream type
            /// </summary>
            [DataMember]
            public StreamType? TargetStreamType { get; set; }

            /// <summary>
            /// Gets or sets the target's id
            /// </summary>
            [DataMember]
            public Guid? TargetId { get; set; }
        }
    }
}
