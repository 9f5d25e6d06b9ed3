/*
 * Sends the Google checkout call. A null request becomes a default Request, which is posted
 * through the inherited ServiceClient to the checkout path with ".json" added. The typed response
 * is returned as received.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api;
using Member.Base.Api.Models.Google.Checkout;
using Newtonsoft.Json;
namespace Member.Base.Api.Controllers.Shop.Payments
{
  public class GoogleController : Controller
  {
    public GoogleController()
    {

    }
    /// <summary>
    /// checkout
    /// </summary>
    /// <returns>The async.</returns>
    /// <param name="request">Request.</param>
    public async Task<Member.Base.Api.Models.Google.Checkout.Response> CheckoutAsync(Request request = null)
    {
      request = request ?? new Request();
      var endpoint = "/api/unified/shop/payments/google/checkout";

      endpoint = endpoint + ".json";
      

      // This call uses POST, where the service controllers use GET.
      var response = await ServiceClient.SendAsync<Request,Member.Base.Api.Models.Google.Checkout.Response>(endpoint, HttpMethod.Post, request);


      return response;
    }
  }
}
