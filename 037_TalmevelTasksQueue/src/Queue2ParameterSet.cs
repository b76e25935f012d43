using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// This namespace is part of the serialized form, so changing it stops existing stored
    /// configuration from being read.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public class Queue2ParameterSet
    {
        [DataMember]
        public string Provider { get; set; }

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// queue2talmevel used to pass the set of worker roles to load via this property, but
        /// now queue2talmevel will simply load all worker roles and support healthchecks on them
        /// to determine whether they should be active or not.
        ///
        /// This field is kept only to preserve backwards compat with existing queue
        /// configurations and will it will be removed eventually (at that time the versioning
        /// and coordinated update guidelines should be reviewed to understand what new minimum
        /// versions are required in order for the Media Site and MediaCore to understand config
        /// that no longer includes this property)
        /// </summary>
        [Obsolete("This member only exists still to preserve backwards compat and should not be accessed directly", true)]
        [DataMember(Order = 2)]
        public string Workers { get; set; }

        /// <summary>
        /// queue2talmevel used to pass the set of disabled roles via this property, but
        /// now queue2talmevel will simply load all worker roles and support healthchecks on them
        /// to determine whether they should be active or not.
        ///
        /// This field is kept only to preserve backwards compat with existing queue
        /// configurations and will it will be removed eventually (at that time the versioning
        /// and coordinated update guidelines should be reviewed to understand what new minimum
        /// versions are required in order for the Media Site and MediaCore to understand config
        /// that no longer includes this property)
        /// </summary>
        [Obsolete("This member only exists still to preserve backwards compat and should not be accessed directly", true)]
        [DataMember]
        public string DisabledRolesString { get; set; }

        /// <summary>
        /// Creates a new parameter set based on the provided values.
        /// Note that the Queue FQDN and Queue Id Prefix are always unique to each other -
        /// multiple queue2talmevel instances pointing at the same queue always share the
        /// same values for these values.
        ///
        /// What this means is there is no reason for anyone beyond TaskRunner to
        /// know about the Id since it is always based off of these input values and will
        /// be the same if provided the same input values
        /// </summary>
        /// <param name="provider">The queue's provider (rabbit, AWS, etc)</param>
        /// <param name="queueFqdn">The queue's fully qualified domain name </param>
        /// <param name="queueIdPrefix">The queue's specific ID within that provider deployment</param>
        public Queue2ParameterSet(
                QueueProvider provider,
                string queueFqdn,
                string queueIdPrefix)
        {
            // The enum name is stored as text, so renaming a QueueProvider member changes the
            // value and breaks equality with stored sets.
            Provider = provider.ToString();
            // Lowercasing lets host and prefix that differ only in case compare equal. For
            // example, "Host1" and "Tasks" give "host1:tasks". A null input concatenates as empty,
            // so null and "Tasks" give ":tasks".
            Id = (queueFqdn + ":" + queueIdPrefix).ToLowerInvariant();
        }

        /// <summary>
        /// Only provided for compat reasons. We regenerate this even though it's serialized
        /// because when we test for equality, we may end up with a deserialized QPS which
        /// we haven't regenerated. If we didn't recreate the ID, equality tests would fail.
        ///
        /// Also, the ctor is required by JSON deserialization.
        /// </summary>
        [Obsolete("Use the input values ctor instead. This version exists and is public because it is required for JSON deserialization", true)]
        public Queue2ParameterSet() : this(QueueProvider.Undefined, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Anything that is not a Queue2ParameterSet casts to null and so compares unequal.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as Queue2ParameterSet);
        }

        /// <summary>
        /// We compare queue2talmevel daemons and run at most one with a certain set of
        /// parameters. There is no ordering though because it is generally still ambiguous
        /// which of two daemons with the same set of parameters was first or more
        /// of a problem than the other.
        /// </summary>
        public bool Equals(Queue2ParameterSet obj) {
            // ReferenceEquals bypasses the overloaded operators.
            if (Object.ReferenceEquals(obj, null)) {
                return false;
            }

            if (Object.ReferenceEquals(this, obj)) {
                return true;
            }

            // An instance of a derived type never equals a base instance, even when Provider and
            // Id match.
            if (this.GetType() != obj.GetType()) {
                return false;
            }

            // Field comparison lives only in operator ==. Both operands are typed as
            // Queue2ParameterSet, so the overload is the one chosen.
            return this == obj;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Both fields are compared ordinally and
        /// case-sensitively.
        /// </summary>
        public static bool operator ==(Queue2ParameterSet lhs, Queue2ParameterSet rhs) {
            if (Object.ReferenceEquals(lhs, null) && Object.ReferenceEquals(rhs, null)) {
                return true;
            }
                
            if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null)) {
                return false;
            }

            return  lhs.Provider == rhs.Provider
                    && lhs.Id == rhs.Id;
        }

        /// <summary>
        /// This must stay the exact negation of operator ==.
        /// </summary>
        public static bool operator !=(Queue2ParameterSet lhs, Queue2ParameterSet rhs) {
            if (Object.ReferenceEquals(lhs, null) && Object.ReferenceEquals(rhs, null)) {
                return false;
            }
                
            if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null)) {
                return true;
            }

            return  lhs.Provider != rhs.Provider
                    || lhs.Id != rhs.Id;
        }

        /// <summary>
        /// Sets that differ only in Provider share a hash code. That only costs collisions, not
        /// correctness.
        /// </summary>
        public override int GetHashCode()
        {
            // Equal sets always share the same Id
            return Id.GetHashCode();
        }
    }
}
