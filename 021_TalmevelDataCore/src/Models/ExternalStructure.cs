/*
 * Links one external context id to another through an ExternalRelationType; each instance names a
 * context, a relation kind and the related context id. All three are pass-through properties over
 * serialized fields, with no checks that the two ids differ or are set.
 */
namespace Talmevel.Data.Core.Models
{
    using System.Runtime.Serialization;
    using Talmevel.Data;

    [DataContract]
    public class ExternalStructure
    {
        [DataMember]
        private int _ExternalContextID;
        /// <summary>
        /// A non-nullable enum holds its zero value when not set, so an unset relation cannot be
        /// told apart from whichever member is zero.
        /// </summary>
        [DataMember]
        private ExternalRelationType _ExternalRelationType;
        [DataMember]
        private int _RelativeExternalContextID;

        [DataMember]
        ExternalStructureExtendedProperties extendedProperties = new ExternalStructureExtendedProperties();

        public ExternalStructureExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int ExternalContextID 
        {
            get
            {
                return _ExternalContextID;
            }
            set
            {
                _ExternalContextID = value;
            }
        }
        public ExternalRelationType ExternalRelationType 
        {
            get
            {
                return _ExternalRelationType;
            }
            set
            {
                _ExternalRelationType = value;
            }
        }
        public int RelativeExternalContextID 
        {
            get
            {
                return _RelativeExternalContextID;
            }
            set
            {
                _RelativeExternalContextID = value;
            }
        }


        [DataContract]
        public class ExternalStructureExtendedProperties
        {
        }
    }
}
