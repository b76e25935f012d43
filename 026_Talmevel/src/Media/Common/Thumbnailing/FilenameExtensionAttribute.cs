/*
 * Marks an enum field with a filename extension string, which ImageTypeExtensionMethods reads back
 * through reflection.
 */
using System;

namespace Talmevel.Media.Common.Thumbnailing
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FilenameExtensionAttribute : Attribute
    {
        public string Extension;

        public FilenameExtensionAttribute(string extension)
        {
            Extension = extension;
        }
    }
}
