namespace Member.Base.Api.Controllers.Media
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using App.Platform.Api;
    using IndexRequest = Models.Announcements.Index.Request;
    using IndexResponse = Models.Announcements.Index.Response;
    using ShowRequest = Models.Announcements.Show.Request;
    using ShowResponse = Models.Announcements.Show.Response;

    /// <summary>
    /// Implements the controller for announcement actions.
    /// </summary>
    public class AnnouncementsController : Controller
    {
        /// <summary>
        /// Gets the list of announcements.
        /// </summary>
        /// <param name="fullText">Filter on given fulltext.</param>
        /// <param name="starred">Filter by given starred status.</param>
        /// <returns>Returns IndexResponse.</returns>
        public async Task<IndexResponse> IndexAsync(string fullText = null, bool? starred = null)
        {
            // Only the unified filters are set; null values are passed as given, to be filtered by
            // the serializer.
            return await IndexAsync(
                new IndexRequest
                    {
                        UnifiedFilters = new IndexRequest.UnifiedFiltersHash
                            {
                                Fulltext = fullText,
                                Starred = starred
                            }
                    });
        }

        /// <summary>
        /// Gets the list of announcements.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Returns IndexResponse.</returns>
        public async Task<IndexResponse> IndexAsync(IndexRequest request = null)
        {
            // A null request is replaced by an empty one, so the request is never sent as null.
            request = request ?? new IndexRequest();
            var query = "/api/unified/media/announcements";

            // The suffix selects the JSON form of the endpoint.
            query += ".json";
            return await ServiceClient.SendAsync<IndexRequest, IndexResponse>(query, HttpMethod.Get, request);
        }

        /// <summary>
        /// Opens the announcement for the given id.
        /// </summary>
        /// <param name="id">The announcement id.</param>
        /// <param name="request">The request (for filtering).</param>
        /// <returns>Returns ShowResponse.</returns>
        public async Task<ShowResponse> ShowAsync(long id, ShowRequest request = null)
        {
            request = request ?? new ShowRequest();
            // The id is part of the path; the request object only carries extra filter values.
            var query = $"/api/unified/media/announcements/{id}";

            query += ".json";
            return await ServiceClient.SendAsync<ShowRequest, ShowResponse>(query, HttpMethod.Get, request);
        }
    }
}
