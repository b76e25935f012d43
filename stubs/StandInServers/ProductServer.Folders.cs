// Folders area of the product-server stand-in: the REST folder list (Talmevel/Api/folders) the recorder's folder picker
// reads through LoginManager.MakeGetRequest, for a client with the auth cookie the recorder service's login set. It
// filters the folders a test puts in by SearchTerm, pages them by Page and PageSize, and answers the paging headers
// the client reads (Has-More-Pages, and Total-Count when ComputeTotalCount is asked).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        /// <summary>The folders the list serves, by id (their name).</summary>
        public Dictionary<Guid, string> Folders { get; } = new Dictionary<Guid, string>();

        [Route("GET", @"/Talmevel/Api/folders")]
        private StandInResponse FolderList(StandInRequest request)
        {
            if (AuthenticatedUser(request) == null)
            {
                return StandInResponse.WithStatus(401);
            }

            string Query(string name) => request.Query.TryGetValue(name, out string value) ? value : null;
            string search = Query("SearchTerm");
            int page = int.Parse(Query("Page") ?? "0", CultureInfo.InvariantCulture);
            int pageSize = int.Parse(Query("PageSize") ?? "1000", CultureInfo.InvariantCulture);

            List<KeyValuePair<Guid, string>> matching;
            lock (Folders)
            {
                matching = Folders.Where(f => search == null || f.Value.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderBy(f => f.Value, StringComparer.OrdinalIgnoreCase).ToList();
            }

            var answer = StandInResponse.Json(matching.Skip(page * pageSize).Take(pageSize).Select(f => new { Id = f.Key, Name = f.Value }).ToList());
            answer.Headers["Has-More-Pages"] = ((page + 1) * pageSize < matching.Count).ToString();
            if (string.Equals(Query("ComputeTotalCount"), "True", StringComparison.OrdinalIgnoreCase))
            {
                answer.Headers["Total-Count"] = matching.Count.ToString(CultureInfo.InvariantCulture);
            }

            return answer;
        }
    }
}
