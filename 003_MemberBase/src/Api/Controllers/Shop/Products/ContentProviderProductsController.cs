/*
 * Fetches the content provider product listing by sending an Index request as a GET to one fixed
 * shop path and returning the typed response unchanged.
 */
using App.Platform;
using App.Platform.Api;
using Member.Base.Api.Models.ContentProviderProducts;
using System.Net.Http;
using System.Threading.Tasks;
using Index = Member.Base.Api.Models.ContentProviderProducts.Index;

namespace Member.Base.Api.Controllers.Shop.Products
{
    public class ContentProviderProductsController : Controller
    {
        		public async Task<Index.Response> IndexAsync( Index.Request request = null )
		{
			request = request ?? new Index.Request();

			var url = "/api/unified/shop/products/content_provider_products";
			// The suffix makes the final path
			// /api/unified/shop/products/content_provider_products.json.
			url += ".json";

			var result = await ServiceClient.SendAsync< Index.Request, Index.Response >( url, HttpMethod.Get, request );
			return result;
		}
    }
}
