using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Talmevel.Server.Services.UCS {
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/UniversalCaptureSpecification/v1")]
    public enum QuizExtensionQuizQuestionType {
        
        TrueFalse,
        
        MultipleChoice,
        
        MultipleSelect,
        
        FillInTheBlank,
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/UniversalCaptureSpecification/v1")]
    public enum QuizExtensionQuestionListQuestionType {
        
        TrueFalse,
        
        MultipleChoice,
        
        MultipleSelect,
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/UniversalCaptureSpecification/v1")]
    public enum SessionVideoType {
        
        Primary,
        
        Secondary,
        
        Audio,
    }
}
