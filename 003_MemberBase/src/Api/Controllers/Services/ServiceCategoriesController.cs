namespace Member.Base.Api.Controllers.Services
{
    using App.Platform.Api;
    using Models.ServiceCategories.Index;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the service categories controller
    /// </summary>
    public class ServiceCategoriesController
        : Controller
    {
        /// <summary>
        /// Initializes a new instance of the ServiceCategoriesController class
        /// </summary>
        public ServiceCategoriesController()
            : base()
        {
        }

        /// <summary>
        /// Gets the service category identifier
        /// </summary>
        /// <returns>The service category identifier.</returns>
        /// <param name="name">Name.</param>
        public async Task<long?> GetServiceCategoryIdAsync(string name)
        {
            // Asks the index endpoint to filter by name, so matching is done by the server.
            var response = await IndexAsync(new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Name = name
                }
            });

            // With several matches the first returned one wins; an empty result gives null rather
            // than an exception.
            if(response.ServiceCategories.Count > 0)
            {
                return response.ServiceCategories.First().Id;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the service categories
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="request">Request.</param>
        public async Task<Response> IndexAsync(Request request = null)
        {
            // A null request is replaced by an empty one, so the call is sent with no filters.
            request = request ?? new Request();

            /* preparing path */
            var path = "/api/unified/services/service_categories";
            // The JSON suffix selects the response format the Response type is parsed from.
            path = path + ".json";

            var response = await ServiceClient.SendAsync<Request, Response>(path, System.Net.Http.HttpMethod.Get, request);

            return response;
        }
    }
}
