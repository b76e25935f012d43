namespace Talmevel.Common.OpenVideo
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.imsglobal.org/xsd/ims_openvideo_v1p0", IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")] //NOTE: This class is auto-generated. If updating the schema, regenerate this class instead of hand-editing
    public enum ItemsChoiceType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("##any:")]
        Item,
        
        /// <remarks/>
        attachments,
        
        /// <remarks/>
        captureManifest,

        /// <remarks/>
        contributors,
        
        /// <remarks/>
        copyright,
        
        /// <remarks/>
        credit,
        
        /// <remarks/>
        cuts,
        
        /// <remarks/>
        dateCreated,
        
        /// <remarks/>
        description,
        
        /// <remarks/>
        license,
        
        /// <remarks/>
        location,
        
        /// <remarks/>
        markers,
        
        /// <remarks/>
        recorders,
        
        /// <remarks/>
        restrictions,
        
        /// <remarks/>
        streams,
        
        /// <remarks/>
        tags,
        
        /// <remarks/>
        thumbnail,
        
        /// <remarks/>
        thumbnailTime,
        
        /// <remarks/>
        title,
    }
}
