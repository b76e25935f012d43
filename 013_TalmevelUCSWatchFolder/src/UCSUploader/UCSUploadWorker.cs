namespace Talmevel.UCSUploader
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public.Models.UploadAPI;
    using Talmevel.LoggerLib;
    using Talmevel.Recorder.Properties;
    using Talmevel.Recorder.Upload;
    using Talmevel.Server.Services;
    using Talmevel.Shared;
    using Talmevel.Shared.Locations;
    using Talmevel.UploadApiClient;
    using EventDefinition = Talmevel.LoggerLib.EventDefinition;
    using RecorderClient = Talmevel.Recorder.RecorderService.Recorder;

    /// <summary>
    /// Uploads the sessions of one UCS folder to a folder on the server, with the auth cookie of a login: each session
    /// manifest (a TalmevelSession XML file at the folder's top level) gets a new session in the target folder from the
    /// recorder service, the manifest and the files it references are put to that session through the upload API,
    /// and the session's upload status is set (success when every file arrived), which hands it to the server.
    /// </summary>
    public class UCSUploadWorker
    {
        private static readonly XmlSerializer ManifestSerializer = new XmlSerializer(typeof(TalmevelSession));

        private readonly string talmevelSiteFQDN;
        private readonly string authCookieValue;
        private readonly string directory;
        private readonly Guid folderId;

        public UCSUploadWorker(string talmevelSiteFQDN, string authCookieValue, string directory, Guid folderId)
        {
            this.talmevelSiteFQDN = talmevelSiteFQDN;
            this.authCookieValue = authCookieValue;
            this.directory = directory;
            this.folderId = folderId;
        }

        /// <summary>
        /// Uploads every session of the folder, one after the other: each manifest with the result of its upload.
        /// </summary>
        public List<Tuple<string, SessionUpload>> AttemptUploads()
        {
            var results = new List<Tuple<string, SessionUpload>>();
            IDictionary<string, IEnumerable<string>> manifests = GetReferencedFilesByManifest(directory);
            if (manifests.Count == 0)
            {
                return results;
            }

            var recorder = new RecorderClient
            {
                Url = ServiceLocations.GetRecorderServiceLocationFromHostName(talmevelSiteFQDN),
                CookieContainer = new CookieContainer(),
                UserAgent = Constants.TalmevelClientUserAgent
            };
            recorder.CookieContainer.Add(new Uri(recorder.Url), AuthCookie());

            string uploadApi = ServiceLocations.GetUploadApiLocationFromHostName(talmevelSiteFQDN);
            var fileManager = new FileManager();
            IUploadApiClient statusClient = UploadHelpers.GetSetUploadStatusApiClient(uploadApi, _ => AuthCookie(), SystemSettings.Default.SuppressAuthTokenRefreshPeriod);
            var uploadApiClient = new TalmevelUploadApiClient(uploadApi, _ => AuthCookie(), fileManager, UploadHelpers.GetUploadPolicyConfigurations(null, null, null, null));

            using (IFileUploader uploader = new TalmevelFileUploaderFactory(uploadApiClient, new TalmevelFileUploaderOptions { WriteUploadStateToDisk = false }).CreateFileUploader())
            {
                foreach (KeyValuePair<string, IEnumerable<string>> manifest in manifests)
                {
                    results.Add(Tuple.Create(manifest.Key, UploadSession(recorder, uploader, statusClient, fileManager, manifest.Key, manifest.Value)));
                }
            }

            return results;
        }

        /// <summary>
        /// The session manifests at the top level of the folder (full paths), each with the files it references
        /// (relative to the folder). An XML file that is no session manifest is left out.
        /// </summary>
        public static IDictionary<string, IEnumerable<string>> GetReferencedFilesByManifest(string directory)
        {
            var result = new Dictionary<string, IEnumerable<string>>();
            foreach (string manifestPath in Directory.GetFiles(directory, "*.xml", SearchOption.TopDirectoryOnly))
            {
                TalmevelSession session = ReadManifest(manifestPath);
                if (session != null)
                {
                    result[manifestPath] = (session.Videos ?? new TalmevelSessionVideo[0])
                        .SelectMany(video => video.Filename ?? new TalmevelSessionVideoFilename[0])
                        .Select(file => file.LocalFilename ?? file.Value)
                        .Where(file => !string.IsNullOrEmpty(file))
                        .Distinct()
                        .ToList();
                }
            }

            return result;
        }

        private SessionUpload UploadSession(RecorderClient recorder, IFileUploader uploader, IUploadApiClient statusClient, IFileManager fileManager,
            string manifestPath, IEnumerable<string> referencedFiles)
        {
            var sessionUpload = new SessionUpload(manifestPath);
            try
            {
                TalmevelSession session = ReadManifest(manifestPath);
                sessionUpload.SessionID = recorder.AddSession(folderId, session.Title, false).publicID;

                var files = new[] { Path.GetFileName(manifestPath) }.Concat(referencedFiles).ToList();
                var uploads = files.Select(file => UploadFile(uploader, fileManager, sessionUpload.SessionID, file)).ToArray();
                bool uploaded = uploads.All(upload => upload.Result);

                SetStatusResponse response = statusClient.SetStatusAsync(
                    new SetStatusRequest { SessionID = sessionUpload.SessionID, Success = uploaded },
                    NLog.LogManager.CreateNullLogger(),
                    CancellationToken.None).Result;
                if (uploaded && response?.Error == null)
                {
                    sessionUpload.State = UploadStatus.Complete;
                }
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.UCSUploadWorker_UploadSession_Exception, manifestPath, sessionUpload.SessionID, e);
            }

            return sessionUpload;
        }

        /// <summary>
        /// Starts the upload of one file of the folder to the session; its task ends true when the file arrived.
        /// </summary>
        private Task<bool> UploadFile(IFileUploader uploader, IFileManager fileManager, Guid sessionId, string relativePath)
        {
            var completion = new TaskCompletionSource<bool>();
            var upload = new TalmevelFileUpload(
                sessionId,
                relativePath.Replace('\\', '/'),
                new Talmevel.Recorder.FileInfo { FilePath = Path.Combine(directory, relativePath) },
                fileManager,
                true,
                default(int?),
                FileUploaderType.UploadApi,
                (fileUpload, eventType) => completion.TrySetResult(eventType == FileUploadEventType.Success),
                false);
            uploader.StartUpload(upload);
            return completion.Task;
        }

        private static TalmevelSession ReadManifest(string manifestPath)
        {
            try
            {
                using (var stream = File.OpenRead(manifestPath))
                {
                    return (TalmevelSession)ManifestSerializer.Deserialize(stream);
                }
            }
            catch (InvalidOperationException e)
            {
                Logger.LogSafe(EventDefinition.UCSUploadWorker_ReadManifest_Exception, manifestPath, e);
                return null;
            }
        }

        private Cookie AuthCookie()
        {
            return new Cookie(Talmevel.Recorder.Common.AuthCookieName, authCookieValue, "/");
        }
    }
}
