/*
 * Wraps the two read calls for services and keeps no state between calls. Each method replaces a
 * missing request with a default one, builds a relative path ending in ".json", and passes it with
 * HttpMethod.Get to the inherited ServiceClient. The typed response is returned without change.
 * ShowAsync adds one service id to the collection path that IndexAsync uses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api;
using Member.Base.Api.Models.Services.Index;
using Member.Base.Api.Models.Services.Show;
using Newtonsoft.Json;
namespace Member.Base.Api.Controllers.Services
{
  public class ServicesController : Controller
  {
    public ServicesController()
    {

    }
    /// <summary>
    /// index
    /// </summary>
    /// <returns>The async.</returns>
    /// <param name="request">Request.</param>
    public async Task<Member.Base.Api.Models.Services.Index.Response> IndexAsync(Member.Base.Api.Models.Services.Index.Request request = null)
    {
      // A null argument is replaced by a default Request, so SendAsync always receives an
      // instance.
      request = request ?? new Member.Base.Api.Models.Services.Index.Request();
      var endpoint = "/api/unified/services/services";

      endpoint = endpoint + ".json";
      

      var response = await ServiceClient.SendAsync<Member.Base.Api.Models.Services.Index.Request,Member.Base.Api.Models.Services.Index.Response>(endpoint, HttpMethod.Get, request);


      return response;
    }
    /// <summary>
    /// show
    /// </summary>
    /// <returns>The async.</returns>
    /// <param name="request">Request.</param>
    public async Task<Member.Base.Api.Models.Services.Show.Response> ShowAsync( long id,Member.Base.Api.Models.Services.Show.Request request = null)
    {
      request = request ?? new Member.Base.Api.Models.Services.Show.Request();
      // The id is turned into text and URI-escaped. For id 7 the path becomes
      // "/api/unified/services/services/7", and after the suffix below it is
      // "/api/unified/services/services/7.json".
      var endpoint = "/api/unified/services/services/"+string.Format("{0}",( string.IsNullOrEmpty( id.ToString() ) == false ? System.Uri.EscapeDataString( id.ToString() ) : "" ))+"";

      endpoint = endpoint + ".json";
      

      var response = await ServiceClient.SendAsync<Member.Base.Api.Models.Services.Show.Request,Member.Base.Api.Models.Services.Show.Response>(endpoint, HttpMethod.Get, request);


      return response;
    }
  }
}
