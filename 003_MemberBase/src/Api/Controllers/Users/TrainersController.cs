/*
 * Sends GET requests for a list of trainers or for one trainer through the inherited ServiceClient
 * and returns the typed response. Each method builds a path ending in ".json", then passes the
 * path, the verb and the request model to SendAsync.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api;

using Member.Base.Api.Models.Trainers.Index;
using Member.Base.Api.Models.Trainers.Show;

namespace Member.Base.Api.Controllers.Users
{
  public class TrainersController : App.Platform.Api.Controller
  {
    public TrainersController() {}


    public async Task<Member.Base.Api.Models.Trainers.Index.Response> IndexAsync(Member.Base.Api.Models.Trainers.Index.Request request = null) {
      // A null argument is replaced with a fresh Request, so SendAsync always receives a request
      // object.
      request = request ?? new Member.Base.Api.Models.Trainers.Index.Request();
      string path;

      path  = "/api/unified/users/trainers";
      path += ".json";

      return await ServiceClient.SendAsync<Member.Base.Api.Models.Trainers.Index.Request, Member.Base.Api.Models.Trainers.Index.Response>(path, HttpMethod.Get, request);
    }

    public async Task<Member.Base.Api.Models.Trainers.Show.Response> ShowAsync(long id, Member.Base.Api.Models.Trainers.Show.Request request = null) {
      request = request ?? new Member.Base.Api.Models.Trainers.Show.Request();
      string path;

      path  = "/api/unified/users/trainers";
      // The id goes before the suffix, so id 42 gives "/api/unified/users/trainers/42.json".
      path += $"/{id}";
      path += ".json";

      return await ServiceClient.SendAsync<Member.Base.Api.Models.Trainers.Show.Request, Member.Base.Api.Models.Trainers.Show.Response>(path, HttpMethod.Get, request);
    }
  }
}
