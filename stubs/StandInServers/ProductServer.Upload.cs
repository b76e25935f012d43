// Upload API area of the product-server stand-in: the REST API (JSON, below Talmevel/PublicAPI/UploadAPI) the recorder's
// upload client calls with its login's auth cookie: initiate a file's upload, report its progress, get signed URLs,
// set a session's upload status. The signed URLs point at the content store a test gives it (moto's S3: ContentStoreUrl
// and ContentStoreBucket), under "<session>/<file path>"; a file whose size is not final, or is over the part size,
// is put in parts (multipart upload), a smaller one in one request. It keeps what it is told about each file and
// session.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        /// <summary>Files larger than this (or of unknown size) are uploaded in parts.</summary>
        public const long UploadPartSize = 5 * 1024 * 1024;

        public class UploadFile
        {
            public Guid FileID { get; set; }
            public Guid SessionID { get; set; }
            public string FilePath { get; set; }
            public string Key { get; set; }
            public bool Multipart { get; set; }
            public string UploadID { get; set; }
            public long UploadedFileSize { get; set; }
            public long? FinalizedFileSize { get; set; }
            public bool IsComplete { get; set; }
        }

        /// <summary>The content store the signed URLs point at (e.g. moto's address) and its bucket.</summary>
        public string ContentStoreUrl { get; set; }

        public string ContentStoreBucket { get; set; }

        /// <summary>The files uploads were initiated for, by file id.</summary>
        public Dictionary<Guid, UploadFile> UploadFiles { get; } = new Dictionary<Guid, UploadFile>();

        /// <summary>The upload status each session was given (true: success).</summary>
        public Dictionary<Guid, bool> UploadStatuses { get; } = new Dictionary<Guid, bool>();

        [Route("POST", @"/Talmevel/PublicAPI/UploadAPI/(?<operation>initiate|update|signedurls|status)")]
        private StandInResponse UploadApi(StandInRequest request)
        {
            if (AuthenticatedUser(request) == null)
            {
                return StandInResponse.WithStatus(401);
            }

            JObject body = JObject.Parse(request.BodyText);
            switch (request.RouteValues["operation"].ToLowerInvariant())
            {
                case "initiate":
                    return InitiateUpload(body);
                case "update":
                    return UpdateUpload(body);
                case "signedurls":
                    return SignedUrls(body, request.QueryValue("includeList") == "True", request.QueryValue("includeComplete") == "True", request.QueryValue("includeAbort") == "True");
                default:
                    lock (UploadStatuses)
                    {
                        UploadStatuses[(Guid)body["SessionID"]] = (bool)body["Success"];
                    }
                    return StandInResponse.Json(new JObject());
            }
        }

        private StandInResponse InitiateUpload(JObject body)
        {
            var file = new UploadFile
            {
                FileID = Guid.NewGuid(),
                SessionID = (Guid)body["SessionID"],
                FilePath = (string)body["FilePath"],
                FinalizedFileSize = (long?)body["FinalizedFileSize"]
            };
            file.Key = file.SessionID + "/" + file.FilePath;
            file.Multipart = (bool?)body["ForceMultipartUpload"] == true || file.FinalizedFileSize == null || file.FinalizedFileSize > UploadPartSize;
            lock (UploadFiles)
            {
                UploadFiles[file.FileID] = file;
            }

            return StandInResponse.Json(new JObject
            {
                ["FileID"] = file.FileID,
                ["UseMultiPartUpload"] = file.Multipart,
                ["SignedUrl"] = file.Multipart ? SignedUrl(file, "POST", "uploads") : SignedUrl(file, "PUT", null)
            });
        }

        private StandInResponse UpdateUpload(JObject body)
        {
            UploadFile file = FindUploadFile(body);
            if (file == null)
            {
                return UploadApiError("UploadNotFound", "No such upload.", 404);
            }

            lock (UploadFiles)
            {
                file.UploadID = (string)body["UploadID"] ?? file.UploadID;
                file.UploadedFileSize = (long)body["UploadedFileSize"];
                file.FinalizedFileSize = (long?)body["FinalizedFileSize"] ?? file.FinalizedFileSize;
                file.IsComplete = (bool)body["IsComplete"];
            }

            return StandInResponse.Json(new JObject());
        }

        private StandInResponse SignedUrls(JObject body, bool includeList, bool includeComplete, bool includeAbort)
        {
            UploadFile file = FindUploadFile(body);
            if (file == null || file.UploadID == null)
            {
                return UploadApiError("UploadNotFound", "No such multipart upload.", 404);
            }

            string upload = "uploadId=" + Uri.EscapeDataString(file.UploadID);
            var indexes = ((string)body["ChunkIndexes"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);
            return StandInResponse.Json(new JObject
            {
                ["UploadPartUrls"] = new JArray(indexes.Select(index => new JObject
                {
                    ["Index"] = index,
                    ["UploadPartUrl"] = SignedUrl(file, "PUT", "partNumber=" + index + "&" + upload)
                })),
                ["ListPartsUrl"] = includeList ? SignedUrl(file, "GET", upload) : null,
                ["CompleteUploadUrl"] = includeComplete ? SignedUrl(file, "POST", upload) : null,
                ["AbortUploadUrl"] = includeAbort ? SignedUrl(file, "DELETE", upload) : null
            });
        }

        private UploadFile FindUploadFile(JObject body)
        {
            lock (UploadFiles)
            {
                return UploadFiles.TryGetValue((Guid)body["FileID"], out UploadFile file) ? file : null;
            }
        }

        private JObject SignedUrl(UploadFile file, string method, string query)
        {
            string url = $"{ContentStoreUrl.TrimEnd('/')}/{ContentStoreBucket}/{string.Join("/", file.Key.Split('/').Select(Uri.EscapeDataString))}";
            return new JObject
            {
                ["Url"] = query == null ? url : url + "?" + query,
                ["HttpMethod"] = new JObject { ["Method"] = method },
                ["Expiration"] = DateTime.UtcNow.AddHours(1)
            };
        }

        private static StandInResponse UploadApiError(string code, string message, int status)
        {
            return StandInResponse.Json(new JObject { ["Error"] = new JObject { ["ErrorCode"] = code, ["Message"] = message, ["Success"] = false } }, status);
        }
    }
}
