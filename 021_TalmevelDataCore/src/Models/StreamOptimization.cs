/*
 * Holds one stream record: an integer stream ID, an optional file Guid, a provider value of type
 * OptimizationProviders, a token and a report URL, serialized through private [DataMember] fields.
 * Every property is a direct pass-through, so no value is checked against another.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class StreamOptimization
    {
        [DataContract]
        public class StreamOptimizationExtendedProperties
        {
        }
        
        [DataMember]
        StreamOptimizationExtendedProperties extendedProperties = new StreamOptimizationExtendedProperties();
        public StreamOptimization.StreamOptimizationExtendedProperties ExtendedProperties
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
        //field declarations
        [DataMember]
        private int _StreamID;
        /// <summary>
        /// Null means no file Guid; callers must test HasValue before reading .Value.
        /// </summary>
        [DataMember]
        private Guid ? _FileID;
        /// <summary>
        /// This is an enum-typed member; an unset field holds the enum's zero value, whether or not
        /// a named member has that value.
        /// </summary>
        [DataMember]
        private OptimizationProviders _OptimizationProviderType;
        /// <summary>
        /// The token and the report URL are plain strings stored as given; null or empty values are
        /// accepted.
        /// </summary>
        [DataMember]
        private string _Token;
        [DataMember]
        private string _ReportUrl;
        
        //property getters and setters
        public int StreamID
        {
            get
            {
               return _StreamID;
            }
            set
            {
                _StreamID = value;
            }
        }
        
        public Guid ? FileID
        {
            get
            {
               return _FileID;
            }
            set
            {
                _FileID = value;
            }
        }
        
        public OptimizationProviders OptimizationProviderType
        {
            get
            {
               return _OptimizationProviderType;
            }
            set
            {
                _OptimizationProviderType = value;
            }
        }
        
        public string Token
        {
            get
            {
               return _Token;
            }
            set
            {
                _Token = value;
            }
        }
        
        public string ReportUrl
        {
            get
            {
               return _ReportUrl;
            }
            set
            {
                _ReportUrl = value;
            }
        }
        
    }
}
