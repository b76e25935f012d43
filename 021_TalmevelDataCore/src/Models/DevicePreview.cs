/*
 * Describes a device's audio and video preview state as a data contract and builds the URLs of the
 * thumbnail handler. GetBaseThumbnailUrl joins the scheme, server name and handler path.
 * GetThumbnailUrl adds the preview id, the media type and a random value to that base.
 * UpdateCacheBreakerForUrl swaps the random value in an existing URL. The static helpers share
 * only the constants and keep no state.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Common.Helpers;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DevicePreview
    {
        /// <summary>
        /// These are the query parameter names. The id and type keys are public, while the random
        /// key and the handler path are used only inside this class.
        /// </summary>
        public const string ThumbnailIdParam = "previewId";
        public const string ThumbnailTypeParam = "type";
        const string ThumbnailRandomParam = "random";
        const string ThumbnailHandlerPath = "Handlers/ThumbnailHandler.ashx";

        /// <summary>
        /// The thumbnail URLs live in this object rather than in the flat fields, and a new
        /// instance starts with an empty object.
        /// </summary>
        [DataMember]
        private DevicePreviewExtendedProperties extendedProperties = new DevicePreviewExtendedProperties();

        [DataMember]
        private Guid _PublicID;
        [DataMember]
        private string _MachineSID;
        [DataMember]
        private string _DeviceID;
        [DataMember]
        private double _AudioLastUpdate;
        [DataMember]
        private double _VideoLastUpdate;
        [DataMember]
        private DeviceThumbnailFormat _AudioFormat;
        [DataMember]
        private DeviceThumbnailFormat _VideoFormat;
        [DataMember]
        private bool _HasSilentAudio;
        [DataMember]
        private bool _IsPrimary;
        [DataMember]
        private bool _MissingData;

        public static string GetThumbnailUrl(Guid previewId, ThumbnailMediaType mediaType, String uriScheme, String webServerFQDN)
        {
            String baseThumbnailHandlerUrl = GetBaseThumbnailUrl(uriScheme, webServerFQDN);
            System.Collections.Specialized.NameValueCollection parametersToAppend = new System.Collections.Specialized.NameValueCollection();
            // The id is written in the Guid's default hyphenated form, and the type as the enum
            // member name.
            parametersToAppend[DevicePreview.ThumbnailIdParam] = previewId.ToString();
            parametersToAppend[DevicePreview.ThumbnailTypeParam] = mediaType.ToString();
            // Written with invariant culture so the decimal separator doesn't depend on the
            // server's culture. A new value on each call makes the URL differ, so caches don't
            // return an older thumbnail.
            parametersToAppend[DevicePreview.ThumbnailRandomParam] = new Random().NextDouble().ToCultureInvariantString();

            return UrlHelpers.AppendParameters(baseThumbnailHandlerUrl, parametersToAppend);
        }

        /// <summary>
        /// Uses the same random key that GetThumbnailUrl writes, so a URL built there can have its
        /// cache-breaking value chosen by the caller instead of at random.
        /// </summary>
        public static string UpdateCacheBreakerForUrl(string previewUrl, string cacheBreakerValue)
        {
            return UrlHelpers.AddOrReplaceQueryParameterValue(previewUrl, ThumbnailRandomParam, cacheBreakerValue);
        }

        /// <summary>
        /// The handler path is relative. UrlHelpers combines it with the scheme and server name,
        /// and GetThumbnailUrl builds on this result.
        /// </summary>
        public static string GetBaseThumbnailUrl(String uriScheme, String webServerFQDN)
        {
            return UrlHelpers.GetFullServerUrl(uriScheme, webServerFQDN, DevicePreview.ThumbnailHandlerPath);
        }

        public DevicePreviewExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public Guid PublicID
        {
            get { return _PublicID; }
            set { _PublicID = value; }
        }
        public string MachineSID
        {
            get { return _MachineSID; }
            set { _MachineSID = value; }
        }
        public string DeviceID
        {
            get { return _DeviceID; }
            set { _DeviceID = value; }
        }
        public double AudioLastUpdate
        {
            get { return _AudioLastUpdate; }
            set { _AudioLastUpdate = value; }
        }
        public double VideoLastUpdate
        {
            get { return _VideoLastUpdate; }
            set { _VideoLastUpdate = value; }
        }
        public DeviceThumbnailFormat AudioFormat
        {
            get { return _AudioFormat; }
            set { _AudioFormat = value; }
        }
        public DeviceThumbnailFormat VideoFormat
        {
            get { return _VideoFormat; }
            set { _VideoFormat = value; }
        }
        public bool HasSilentAudio
        {
            get { return _HasSilentAudio; }
            set { _HasSilentAudio = value; }
        }
        public bool IsPrimary
        {
            get { return _IsPrimary; }
            set { _IsPrimary = value; }
        }
        /// <summary>
        /// (0.1.1.4) Optional flag on whether the DevicePreview has been populated 
        /// for all required information. eg. Not applicable to every DevicePreview.
        /// </summary>
        public bool MissingData
        {
            get { return _MissingData; }
            set { _MissingData = value; }
        }

        /// <summary>
        /// Its two properties carry no DataMember attribute, so under this DataContract neither URL
        /// is serialized. They keep values only within the process that sets them.
        /// </summary>
        [DataContract]
        public class DevicePreviewExtendedProperties
        {
            public string AudioThumbnailUrl { get; set; }
            public string VideoThumbnailUrl { get; set; }
        }
    }
}
