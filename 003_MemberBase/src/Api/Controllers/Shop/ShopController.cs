/*
 * Sends a shop purchase. A null request becomes a default Request, which is posted through the
 * inherited ServiceClient. The typed response is returned as received.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api;
using Member.Base.Api.Models.Shop.Purchase;
using Newtonsoft.Json;
namespace Member.Base.Api.Controllers.Shop
{
  public class ShopController : Controller
  {
    public ShopController()
    {

    }
    /// <summary>
    /// purchase
    /// </summary>
    /// <returns>The async.</returns>
    /// <param name="request">Request.</param>
    public async Task<Member.Base.Api.Models.Shop.Purchase.Response> PurchaseAsync(Request request = null)
    {
      request = request ?? new Request();
      // The path repeats "shop" twice, and with the suffix below it becomes
      // "/api/unified/shop/shop/purchase.json".
      var endpoint = "/api/unified/shop/shop/purchase";

      endpoint = endpoint + ".json";
      

      var response = await ServiceClient.SendAsync<Request,Member.Base.Api.Models.Shop.Purchase.Response>(endpoint, HttpMethod.Post, request);


      return response;
    }
  }
}
