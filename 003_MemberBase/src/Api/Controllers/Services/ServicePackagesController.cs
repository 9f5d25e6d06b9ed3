/*
 * Wraps the two read calls for service packages and keeps no state between calls. Each method
 * replaces a missing request with a default one, builds a relative path ending in ".json", and
 * passes it with HttpMethod.Get to the ServiceClient inherited from Controller. The typed response
 * from that client is returned without change. IndexAsync targets the collection path, and
 * ShowAsync adds a single package id to it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api;
using Member.Base.Api.Models.ServicePackages.Index;
using Member.Base.Api.Models.ServicePackages.Show;
using Newtonsoft.Json;
namespace Member.Base.Api.Controllers.Services
{
  public class ServicePackagesController : Controller
  {
    public ServicePackagesController()
    {

    }
    /// <summary>
    /// index
    /// </summary>
    /// <returns>The async.</returns>
    /// <param name="request">Request.</param>
    public async Task<Member.Base.Api.Models.ServicePackages.Index.Response> IndexAsync(Member.Base.Api.Models.ServicePackages.Index.Request request = null)
    {
      // A null argument is replaced by a default Request, so SendAsync always receives an
      // instance.
      request = request ?? new Member.Base.Api.Models.ServicePackages.Index.Request();
      var endpoint = "/api/unified/services/service_packages";

      endpoint = endpoint + ".json";
      

      var response = await ServiceClient.SendAsync<Member.Base.Api.Models.ServicePackages.Index.Request,Member.Base.Api.Models.ServicePackages.Index.Response>(endpoint, HttpMethod.Get, request);


      return response;
    }
    /// <summary>
    /// show
    /// </summary>
    /// <returns>The async.</returns>
    /// <param name="request">Request.</param>
    public async Task<Member.Base.Api.Models.ServicePackages.Show.Response> ShowAsync( long id,Member.Base.Api.Models.ServicePackages.Show.Request request = null)
    {
      request = request ?? new Member.Base.Api.Models.ServicePackages.Show.Request();
      // The long id is turned into text and URI-escaped. For id 42 the path becomes
      // "/api/unified/services/service_packages/42", and the suffix added below makes it
      // "/api/unified/services/service_packages/42.json".
      var endpoint = "/api/unified/services/service_packages/"+string.Format("{0}",( string.IsNullOrEmpty( id.ToString() ) == false ? System.Uri.EscapeDataString( id.ToString() ) : "" ))+"";

      endpoint = endpoint + ".json";
      

      var response = await ServiceClient.SendAsync<Member.Base.Api.Models.ServicePackages.Show.Request,Member.Base.Api.Models.ServicePackages.Show.Response>(endpoint, HttpMethod.Get, request);


      return response;
    }
  }
}
