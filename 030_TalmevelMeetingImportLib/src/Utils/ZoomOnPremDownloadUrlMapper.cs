using System.Text.RegularExpressions;

namespace Talmevel.MeetingImport.Lib.Utils
{
    /// <summary>
    /// For on-premises Zoom setups: rewrites a recording download URL with a configured regex and transform
    /// (a Regex.Replace replacement, e.g. "https://zoom.example.edu/$1") before the file is downloaded.
    /// </summary>
    public class ZoomOnPremDownloadUrlMapper
    {
        private readonly Regex urlRegex;
        private readonly string urlTransform;

        /// <summary>
        /// A blank regex maps every URL to itself.
        /// </summary>
        public ZoomOnPremDownloadUrlMapper(string urlRegex, string urlTransform)
        {
            this.urlRegex = string.IsNullOrWhiteSpace(urlRegex) ? null : new Regex(urlRegex, RegexOptions.IgnoreCase);
            this.urlTransform = urlTransform ?? string.Empty;
        }

        public string MapDownloadUrl(string downloadUrl)
        {
            if (urlRegex == null || string.IsNullOrWhiteSpace(downloadUrl))
            {
                return downloadUrl;
            }

            return urlRegex.Replace(downloadUrl, urlTransform);
        }
    }
}
