/*
 * Attribute that names and describes a method, parameter or property for documentation.
 * AllowMultiple lets one member carry several, and ExcludeFromDocumentation starts false.
 */
using System;

namespace Talmevel.Data.Public.Attributes
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = true)]
    public class PublicModelDocumentationAttribute : Attribute
    {
        public string Name { get; private set; }

        public string Description { get; set; }

        public bool ExcludeFromDocumentation { get; set; }

        public PublicModelDocumentationAttribute(string name)
        {
            Name = name;
            ExcludeFromDocumentation = false;
        }
    }
}
