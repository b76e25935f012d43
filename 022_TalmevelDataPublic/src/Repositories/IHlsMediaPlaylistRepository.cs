namespace Talmevel.Data.Public.Repositories
{
    using System.Linq;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Represents a repository to query data from our HLS Media Playlist table.
    /// </summary>
    public interface IHlsMediaPlaylistRepository
    {
        /// <summary>
        /// Return an HlsMediaPlaylistItem given the key data
        /// </summary>
        /// <param name="key">The desired HlsMediaPlaylist's primary key</param>
        /// <returns>HlsMediaPlaylistItem found, if any (NotFound is set in the repository result if not found)</returns>
        RepositoryItemResult<HlsMediaPlaylistItem> Get(HlsMediaPlaylistKey key);
    }
}
