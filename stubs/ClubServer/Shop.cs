// The club server's shop: service packages, the purchase that opens an order with a Stripe payment
// intent for packages that take Stripe, the Stripe checkout that pays it with the card token and
// grants the package (its credits and expiry) to the client it was bought for, and the client's own
// packages.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ClubServer
{
	public partial class Server
	{
		void ShopRoutes()
		{
			Route("GET", "/api/unified/services/service_packages.json", ServicePackages);
			Route("GET", "/api/unified/services/service_packages/{id}.json", call => Show(call, Store.ServicePackages, "service_package", (c, p) => PackageShow(p)));
			Route("POST", "/api/unified/shop/shop/purchase.json", Purchase);
			Route("GET", "/api/unified/shop/products/content_provider_products.json", call => List("content_provider_products", Store.ContentProviderProducts
				.Where(p => (bool?)Filters(call)["purchased"] != false || !p.WorkoutIds.All(call.User.WorkoutIds.Contains))
				.OrderBy(p => p.Name).Select(p => new { p.Id, p.Name, p.Description, p.SubCategoryName, p.Price })));
			Route("POST", "/api/unified/shop/payments/stripe/checkout.json", StripeCheckout);
			Route("GET", "/api/unified/services/client_service_packages.json", call => List("client_service_packages",
				Store.ClientServicePackages.Where(p => p.UserId == call.User.Id).OrderByDescending(p => p.AssignedAt).Select(p => ClientPackage(p, PackageIndex))));
			Route("GET", "/api/unified/services/client_service_packages/{id}.json", call => Show(call,
				Store.ClientServicePackages.Where(p => p.UserId == call.User.Id).ToList(), "client_service_package", (c, p) => ClientPackage(p, PackageShow)));
		}

		static JObject PackageIndex(ServicePackage package) => JObject.FromObject(new
		{
			package.Id,
			package.Name,
			package.Description,
			logo_url = (string)null,
			package.Price,
			custom_price = package.Price,
			package.Disabled,
			user_visibility = new[] { "Client" },
		}, Store.Serializer);

		static JObject PackageShow(ServicePackage package)
		{
			var show = PackageIndex(package);
			show["single"] = false;
			show["expirable"] = package.ExpiresPeriodType != null;
			show["expires_period_type"] = package.ExpiresPeriodType;
			show["expires_in"] = package.ExpiresIn;
			return show;
		}

		object ClientPackage(ClientServicePackage owned, Func<ServicePackage, JObject> shape)
		{
			var package = Store.ServicePackages.Single(p => p.Id == owned.ServicePackageId);
			return new
			{
				owned.Id,
				assigned_at = Wire(owned.AssignedAt),
				expires_at = owned.ExpiresAt == null ? null : Wire(owned.ExpiresAt.Value),
				total_credits = package.Credits,
				used_credits = owned.UsedCredits,
				refunded = false,
				service_package = shape(package),
			};
		}

		Answer ServicePackages(Call call)
		{
			var filters = Filters(call);
			var trainerId = (long?)filters["trainer_id"];
			var payeeId = (long?)filters["trainer_as_payee_id"];
			var locationId = (long?)filters["location_id"];
			var categoryId = (long?)filters["service_category_id"];
			var provider = (string)filters["payment_provider"];
			return List("service_packages", Store.ServicePackages
				.Where(p => !p.Disabled && Matches(p.Name, filters["fulltext"]))
				.Where(p => provider != "stripe" || p.Stripe)
				.Where(p => trainerId == null || p.TrainerIds.Contains(trainerId.Value))
				.Where(p => payeeId == null || p.PayeeTrainerId == payeeId)
				.Where(p => locationId == null || p.LocationIds.Contains(locationId.Value))
				.Where(p => categoryId == null || p.ServiceCategoryId == categoryId)
				.OrderBy(p => p.Name)
				.Select(PackageIndex));
		}

		/// <summary>Opens an order for the client the purchase is for; only a package that takes Stripe gets a
		/// payment intent.</summary>
		Answer Purchase(Call call)
		{
			User client;
			try
			{
				client = Perspective(call, call.Json["target_user_id"]);
			}
			catch (UnauthorizedAccessException)
			{
				return Answer.Error(403);
			}
			var purchase = (call.Json["purchases"] as JArray)?.FirstOrDefault();
			var type = (string)purchase?["product_type"];
			var id = (long?)purchase?["product_id"];
			var package = type == "service_package" ? Store.ServicePackages.SingleOrDefault(p => p.Id == id && !p.Disabled) : null;
			var product = type == "content_provider_product" ? Store.ContentProviderProducts.SingleOrDefault(p => p.Id == id) : null;
			if (package == null && product == null)
			{
				return Answer.Error(404, new { errors = new[] { Error("product_id", "invalid") } });
			}
			if (package != null && !package.Stripe)
			{
				return Answer.Ok(new { payment_intent = (object)null });
			}
			var order = new Order { Id = Store.Orders.Count + 1, UserId = client.Id, ProductType = type, ProductId = id.Value };
			Store.Orders.Add(order);
			var intent = new { flow = "stripe", order_id = order.Id, redirect_url = (string)null, payment_layouts = new object[0] };
			// A package that grants nothing can't be fulfilled: its order stays open and unpaid.
			if (package != null && package.Credits <= 0)
			{
				return Answer.Error(422, new { payment_intent = intent, errors = new[] { Error("product_id", "invalid") } });
			}
			return Answer.Ok(new { payment_intent = intent });
		}

		/// <summary>Pays an open order of the member's with a card token and grants what it bought.</summary>
		Answer StripeCheckout(Call call)
		{
			var stripe = (JObject)call.Json["stripe"];
			var order = Store.Orders.SingleOrDefault(o => o.Id == (long?)stripe?["order_id"]);
			if (order == null || order.Completed || (order.UserId != call.User.Id && !call.User.LinkedClientIds.Contains(order.UserId)))
			{
				return Answer.Error(404, new { errors = new[] { Error("order_id", "invalid") } });
			}
			if (string.IsNullOrEmpty((string)stripe["card_token"]))
			{
				return Answer.Error(422, new { errors = new[] { Error("card_token", "presence") } });
			}
			order.Completed = true;
			var buyer = Store.User(order.UserId);
			var product = Store.ContentProviderProducts.SingleOrDefault(p => order.ProductType == "content_provider_product" && p.Id == order.ProductId);
			if (product != null)
			{
				buyer.WorkoutIds.AddRange(product.WorkoutIds.Except(buyer.WorkoutIds));
				var workouts = Store.Workouts.Where(w => product.WorkoutIds.Contains(w.Id)).Select(w => WorkoutFor(call, w)).ToList();
				return Answer.Ok(new { order = new { order.Id, order.Completed, workouts, client_service_packages = new object[0] }, errors = new object[0] });
			}
			var package = Store.ServicePackages.Single(p => p.Id == order.ProductId);
			var now = DateTime.UtcNow;
			var owned = new ClientServicePackage
			{
				Id = Store.ClientServicePackages.Select(p => p.Id).DefaultIfEmpty().Max() + 1,
				UserId = order.UserId,
				ServicePackageId = package.Id,
				AssignedAt = now,
				ExpiresAt = package.ExpiresAt(now),
			};
			Store.ClientServicePackages.Add(owned);
			buyer.Credits += package.Credits;
			return Answer.Ok(new
			{
				order = new { order.Id, order.Completed, workouts = new object[0], client_service_packages = new[] { ClientPackage(owned, PackageShow) } },
				errors = new object[0],
			});
		}
	}
}
