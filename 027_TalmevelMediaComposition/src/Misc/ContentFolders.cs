/*
 * Builds per-session folder and slide-image paths under a data root and a web root, with each
 * instance method forwarding to a static overload that takes Data or Web as the root. A session
 * folder is the lowercased session Guid, appended to the root only when the root is not null.
 * Slide paths nest the event target's images folder inside the web session folder, then add the
 * file name.
 */
using Talmevel.Shared.Locations;
using System;
using System.IO;

namespace Talmevel.Media.Composition.Misc
{
    /// <summary>
    /// Encapsulation of working data and web folders for a staging.
    /// </summary>
    public class ContentFolders
    {
        /// <summary>
        /// Both roots are stored as given; null is allowed and makes the folder methods return just
        /// the bare session folder name.
        /// </summary>
        public ContentFolders(string data, string web)
        {
            Data = data;
            Web = web;
        }

        public string Data { get; protected set; }
        public string Web { get; protected set; }

        public string DataFolder(Guid sessionId)
        {
            return DataFolder(Data, sessionId);
        }

        public static string DataFolder(string workingDataFolder, Guid sessionId)
        {
            String sessionGuidFolder = sessionId.ToString().ToLower();

            // With a null root the result is only the relative Guid name; with a root of "D:\Data"
            // it is "D:\Data\" followed by the lowercased Guid.
            if (workingDataFolder != null)
            {
                sessionGuidFolder = Path.Combine(workingDataFolder, sessionGuidFolder);
            }
            return sessionGuidFolder;
        }

        public string SlideImageFile(Guid sessionId, Guid eventTargetId, int slideNumber)
        {
            return SlideImageFile(Web, sessionId, eventTargetId, slideNumber);
        }

        public static string SlideImageFile(string workingWebFolder, Guid sessionId, Guid eventTargetId, int slideNumber)
        {
            // For slideNumber 7 the file name is "slide7.jpg"; the number goes through ToString,
            // so -1 yields "slide-1.jpg".
            return Path.Combine(SlideImageFolder(workingWebFolder, sessionId, eventTargetId), "slide" + slideNumber.ToString() + ".jpg");
        }

        public string SlideImageFolder(Guid sessionId, Guid eventTargetId)
        {
            return SlideImageFolder(Web, sessionId, eventTargetId);
        }

        public static string SlideImageFolder(string workingWebFolder, Guid sessionId, Guid eventTargetId)
        {
            // ToLower applies to the whole combined path, root included, so a web root of "C:\Web"
            // comes back as "c:\web\...", whereas WebFolder keeps the root's case.
            return Path.Combine(WebFolder(workingWebFolder, sessionId), FileLocations.EventTargetImagesFolderName(eventTargetId)).ToLower();
        }

        public string WebFolder(Guid sessionId)
        {
            return WebFolder(Web, sessionId);
        }

        public static string WebFolder(string workingWebFolder, Guid sessionId)
        {
            String sessionGuidFolder = sessionId.ToString().ToLower();

            if (workingWebFolder != null)
            {
                sessionGuidFolder = Path.Combine(workingWebFolder, sessionGuidFolder);
            }
            return sessionGuidFolder;
        }
    }
}
