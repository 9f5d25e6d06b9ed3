/*
 * Exposes one read call that lists trainer activities. A null request is replaced by a default one
 * and sent by GET to the collection path with ".json" added. The typed response from the
 * ServiceClient is returned unchanged.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api;
using Member.Base.Api.Models.TrainerActivities.Index;
using Newtonsoft.Json;
namespace Member.Base.Api.Controllers.Services
{
  public class TrainerActivitiesController : Controller
  {
    public TrainerActivitiesController()
    {

    }
    /// <summary>
    /// index
    /// </summary>
    /// <returns>The async.</returns>
    /// <param name="request">Request.</param>
    public async Task<Member.Base.Api.Models.TrainerActivities.Index.Response> IndexAsync(Request request = null)
    {
      request = request ?? new Request();
      var endpoint = "/api/unified/services/trainer_activities";

      endpoint = endpoint + ".json";
      

      // The unqualified Request type here is the TrainerActivities.Index model, brought in by the
      // using directive.
      var response = await ServiceClient.SendAsync<Request,Member.Base.Api.Models.TrainerActivities.Index.Response>(endpoint, HttpMethod.Get, request);


      return response;
    }
  }
}
