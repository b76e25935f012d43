/*
 * Serves a legacy XML .config file to the configuration XML provider after reducing it to plain
 * settings. GetFileInfo wraps each physical file. Its CreateReadStream loads the XML, keeps only
 * the applicationSettings and userSettings sections, strips all namespaces and flattens serialized
 * string lists into text, then returns the result as an in-memory stream. Directory listing and
 * watching pass straight to the physical provider, so reload tokens still follow the file on disk.
 */
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Talmevel.Settings.LegacyXml
{
    /// <summary>
    /// IFileProvider that removes extraneous changes to the provided .config file
    /// </summary>
    internal class AppConfigCleanerFileProvider : IFileProvider
    {
        private readonly IFileProvider internalProvider;

        private class AppConfigCleanerFileInfo : IFileInfo
        {
            private readonly IFileInfo fileInfo;

            public AppConfigCleanerFileInfo(IFileInfo fileInfo)
            {
                this.fileInfo = fileInfo;
            }

            public bool Exists => fileInfo.Exists;

            public long Length => fileInfo.Length;

            public string PhysicalPath => fileInfo.PhysicalPath;

            public string Name => fileInfo.Name;

            public DateTimeOffset LastModified => fileInfo.LastModified;

            public bool IsDirectory => fileInfo.IsDirectory;

            public Stream CreateReadStream()
            {
                var memoryStream = new MemoryStream();
                using (var stream = fileInfo.CreateReadStream())
                using (var textReader = new StreamReader(stream))
                {
                    var xDocument = XDocument.Load(textReader);
                    // Throws unless the document root is named configuration. The elements taken
                    // here are the root's direct sections.
                    var configSection = xDocument.Elements().ToArray().Single(element => (element.Name == "configuration")).Elements();
                    configSection
                        .Where(element => element.Name != "applicationSettings" && element.Name != "userSettings")
                        .Remove();
                    // ToArray takes a snapshot before the loop renames elements, because the tree
                    // changes inside the loop. Dropping namespaces lets the plain-name
                    // ArrayOfString match below succeed.
                    foreach (var element in xDocument.Descendants().ToArray())
                    {
                        element.Name = element.Name.LocalName;
                        element.Attributes().Where(attr => attr.IsNamespaceDeclaration).Remove();
                    }

                    // A list such as
                    // <ArrayOfString><string>a</string><string>b</string></ArrayOfString> becomes
                    // the text "a,b", so the element around it holds one string value. An empty
                    // list becomes an empty string.
                    foreach (var element in xDocument.Descendants().Where(element => element.Name == "ArrayOfString").ToArray())
                    {
                        element.ReplaceWith(
                            String.Join(",", element.Elements("string").Select(child => child.Value).ToArray())
                            );
                    }
                    xDocument.Save(memoryStream);
                    // Rewind so the caller reads the cleaned document from the start.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                }

                return memoryStream;
            }
        }

        internal AppConfigCleanerFileProvider(string root)
        {
            internalProvider = new PhysicalFileProvider(root);
        }

        public IDirectoryContents GetDirectoryContents(string subpath)
        {
            return internalProvider.GetDirectoryContents(subpath);
        }

        public IFileInfo GetFileInfo(string subpath)
        {
            return new AppConfigCleanerFileInfo(internalProvider.GetFileInfo(subpath));
        }

        public IChangeToken Watch(string filter)
        {
            return internalProvider.Watch(filter);
        }
    }
}
