namespace Talmevel.Iso.Smil
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
    public class Chunk
    {

        private long tField;

        private bool tFieldSpecified;

        private long dField;

        private bool dFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long t
        {
            get
            {
                return this.tField;
            }
            set
            {
                this.tField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tSpecified
        {
            get
            {
                return this.tFieldSpecified;
            }
            set
            {
                this.tFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long d
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dSpecified
        {
            get
            {
                return this.dFieldSpecified;
            }
            set
            {
                this.dFieldSpecified = value;
            }
        }
        public virtual Chunk Clone()
        {
            return (Chunk)this.MemberwiseClone();
        }
    }
}
