using System;
namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// One row of viewing analytics; most values are nullable, and null means the value was not
    /// computed for this row.
    /// </summary>
    public class ScopedAnalytics
    {
        /// <summary>
        /// The values are bit flags, so options can be combined with bitwise OR.
        /// </summary>
        [Flags]
        public enum IncludeOptions
        {
            None = 0,
            Interactivity = 0x1,
        }

        public bool IsPublic { get; set; }

        public DateTime? TimeStamp { get; set; }

        /// <summary>
        /// The id of the folder closest to the root, or the root folder iteself, that the session directly or indirectly belongs to.
        /// </summary>
        public Guid? FolderId { get; set; }

        public string FolderFriendlyName { get; set; }

        /// <summary>
        /// The id of the folder two levels deep from the root folder.
        /// </summary>
        public Guid? RootFolderId { get; set; }

        public string RootFolderFriendlyName { get; set; }

        public Guid? UserId { get; set; }

        public string UserName { get; set; }

        public string UserFriendlyName { get; set; }

        public Guid? SessionId { get; set; }

        public string SessionFriendlyName { get; set; }

        public double SessionDurationMinutes { get; set; }

        /// <summary>
        /// The index of sessions in Playlists. The order in comes from in the playlist.
        /// This index is only populated for sessions from playlists and is null if your filter is more restrictive by time, creator or this duration.
        /// When there are multiple Playlists with the same session, there will be one row for each playlist and the index will be in the order that playlist dictates.
        /// </summary>
        public int? PlaylistSessionIndex { get; set; }

        /// <summary>
        /// The user id of the creator of the session
        /// </summary>
        public Guid? CreatorId { get; set; }

        /// <summary>
        /// The username of the creator of the session
        /// </summary>
        public string CreatorName { get; set; }

        /// <summary>
        /// The first name and last name (space delimited) of the creator of the session. For non-users; group names.
        /// </summary>
        public string CreatorFriendlyName { get; set; }

        public Guid? TagId { get; set; }

        public string TagName { get; set; }

        public int? Views { get; set; }

        public double? MinutesViewed { get; set; }

        public int? UniqueViewers { get; set; }

        public int? UniqueSessions { get; set; }

        public double? AverageMinutesViewed
        {
            get
            {
                // Null when either input is missing, instead of a guessed figure.
                if (!this.MinutesViewed.HasValue || !this.Views.HasValue)
                {
                    return null;
                }

                // Zero views gives 0 rather than dividing by zero.
                if (this.Views.Value == 0)
                {
                    return 0;
                }

                // Example: 90 minutes over 30 views gives 3.0.
                return this.MinutesViewed / this.Views;
            }
            set
            {
                // This value is derived only; the setter throws so that it is never assigned.
                throw new System.InvalidOperationException();
            }
        }

        public double? PercentCompleted { get; set; }

        public int? TotalComments { get; set; }

        public int? TotalNotes { get; set; }
    }
}
