/*
 * Attribute that holds a required PropertyVisibility and an optional PublicName. It has no
 * AttributeUsage, so the default targets and single use apply.
 */
using System;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Attributes
{
    public class PublicApiModelAttribute : Attribute
    {
        public PropertyVisibility Visibility { get; set; }

        public string PublicName { get; set; }

        public PublicApiModelAttribute(PropertyVisibility visibility)
        {
            Visibility = visibility;
        }

    }
}
