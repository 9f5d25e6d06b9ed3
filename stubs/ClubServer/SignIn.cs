// The club server's sign-in endpoints: sessions, the club's settings, the member's clients,
// locations, confirmations, profile, version check and stats.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ClubServer
{
	public partial class Server
	{
		void SignInRoutes()
		{
			const string api = "/api/unified/";
			Route("GET", api + "versions/check.json", VersionCheck, open: true);
			Route("POST", api + "sessions/auth.json", Auth, open: true);
			Route("PUT", api + "sessions/restore_password.json", RestorePassword, open: true);
			Route("POST", api + "sessions/sign_up.json", SignUp, open: true);
			Route("PUT", api + "sessions/switch_account.json", SwitchAccount);
			Route("PUT", api + "sessions/change_password.json", ChangePassword);
			Route("DELETE", api + "sessions.json", LogOut);
			Route("GET", api + "clubs/settings.json", call => Answer.Ok(new { settings = new { Store.Club.Id, Store.Club.BookingMinutesInterval } }));
			Route("GET", api + "clubs/mobile_applications/settings.json", MobileApplicationSettings);
			Route("GET", api + "clubs/locations.json", Locations);
			Route("GET", api + "users/clients/linked.json", LinkedClients);
			Route("GET", api + "users/confirmations.json", Confirmations);
			Route("GET", api + "users/confirmations/confirm.json", Confirm);
			Route("GET", api + "users/profile.json", call => Answer.Ok(new { user = Profile(call.User) }));
			Route("POST", api + "stats/stats.json", call => { Store.Stats.Add((JObject)call.Json["tick"]); return Answer.Ok(); });
		}

		Answer VersionCheck(Call call)
		{
			var version = Store.Versions.FirstOrDefault(v => v.App == (string)call.Json["app"] && v.Platform == (string)call.Json["platform"]);
			return Answer.Ok(new { version = version?.Number, url = version?.Url });
		}

		object UserAuth(User user) => new
		{
			user.Id,
			ClubId = Store.Club.Id,
			user.Name,
			user.Email,
			user.ImageUrl,
			user.CoverPhotoUrl,
			user.Type,
			user.HomeLocationId,
			ClubName = Store.Club.Name,
			user.AccessPin,
		};

		Answer AuthAnswer(User user)
		{
			var identity = Store.IdentityOf(user.Id);
			return Answer.Ok(new
			{
				user = UserAuth(user),
				club = new { Store.Club.Id, Store.Club.Name, Store.Club.ImageUrl, Store.Club.TimeZone },
				identity = new { identity.Id, identity.BrasaliaToken },
				users = identity.UserIds.Select(id => UserAuth(Store.User(id))).ToList(),
			});
		}

		/// <summary>By e-mail and password, or by the token an earlier sign-in gave; the first of the identity's
		/// accounts in the asked roles is signed in.</summary>
		Answer Auth(Call call)
		{
			var token = (string)call.Json["brasalia_token"];
			var email = (string)call.Json["email"];
			var identity = !string.IsNullOrEmpty(token)
				? Store.Identities.FirstOrDefault(i => i.BrasaliaToken == token)
				: Store.Identities.FirstOrDefault(i => string.Equals(i.Email, email, StringComparison.OrdinalIgnoreCase) && i.Password == (string)call.Json["password"]);
			var roles = (call.Json["roles"] as JArray)?.Select(r => ((string)r).ToLowerInvariant()).ToList();
			var user = identity?.UserIds.Select(Store.User).FirstOrDefault(u => roles == null || roles.Count == 0 || roles.Contains(u.Type.ToLowerInvariant()));
			if (user == null)
			{
				return Answer.Error(401);
			}
			SignIn(call, user);
			return AuthAnswer(user);
		}

		Answer SwitchAccount(Call call)
		{
			var userId = (long?)call.Json["user_id"];
			if (userId == null || !Store.IdentityOf(call.User.Id).UserIds.Contains(userId.Value))
			{
				return Answer.Error(403);
			}
			sessions.Remove(call.Session);
			SignIn(call, Store.User(userId.Value));
			return AuthAnswer(call.User);
		}

		Answer LogOut(Call call)
		{
			sessions.Remove(call.Session);
			return Answer.Ok();
		}

		/// <summary>A new member with an e-mail nobody uses gets an account and a password by mail.</summary>
		Answer SignUp(Call call)
		{
			var form = (JObject)call.Json["user"] ?? new JObject();
			var email = ((string)form["email"])?.Trim();
			if (string.IsNullOrEmpty(email) || Store.Identities.Any(i => string.Equals(i.Email, email, StringComparison.OrdinalIgnoreCase)))
			{
				form["errors"] = new JArray(Error("email", string.IsNullOrEmpty(email) ? "presence" : "duplicate"));
				return Answer.Error(422, new JObject { ["user"] = form });
			}
			var user = new User { Id = Store.Users.Max(u => u.Id) + 1, Name = ((string)form["name"])?.Trim(), Email = email, HomeLocationId = Store.Locations.First(l => !l.Hidden).Id };
			var identity = new Identity { Id = Store.Identities.Max(i => i.Id) + 1, Email = email, Password = Guid.NewGuid().ToString("N").Substring(0, 8), BrasaliaToken = Guid.NewGuid().ToString("N"), UserIds = { user.Id } };
			Store.Users.Add(user);
			Store.Identities.Add(identity);
			Store.Mails.Add(email + ": welcome, your password is " + identity.Password);
			return Answer.Ok(new { user = new { user.Id, user.Name, user.Email, errors = new object[0] } });
		}

		/// <summary>A known e-mail gets a temporary password by mail, to be replaced after the next sign-in.</summary>
		Answer RestorePassword(Call call)
		{
			var email = (string)call.Json["user"]?["email"];
			var identity = Store.Identities.FirstOrDefault(i => !string.IsNullOrEmpty(email) && string.Equals(i.Email, email, StringComparison.OrdinalIgnoreCase));
			if (identity == null)
			{
				return Answer.Error(404);
			}
			identity.Password = Guid.NewGuid().ToString("N").Substring(0, 8);
			Store.Mails.Add(identity.Email + ": your temporary password is " + identity.Password);
			Store.Confirmations.Add(new Confirmation
			{
				Id = Store.Confirmations.Select(c => c.Id).DefaultIfEmpty().Max() + 1,
				UserId = identity.UserIds.First(),
				Type = "temporary_password",
				Title = "Temporary password",
				Text = "Please choose a new password.",
			});
			return Answer.Ok();
		}

		Answer ChangePassword(Call call)
		{
			var form = (JObject)call.Json["user"] ?? new JObject();
			var identity = Store.IdentityOf(call.User.Id);
			var password = (string)form["password"] ?? "";
			var errors = new JArray();
			if ((string)form["current_password"] != identity.Password)
			{
				errors.Add(Error("current_password", "is_incorrect"));
			}
			if (password.Length == 0)
			{
				errors.Add(Error("password", "presence"));
			}
			else if (password.Length < 4 || password.Length > 40)
			{
				errors.Add(Error("password", "length"));
			}
			if ((string)form["password_confirmation"] != password)
			{
				errors.Add(Error("password_confirmation", "confirmation"));
			}
			form["errors"] = errors;
			if (errors.Count > 0)
			{
				return Answer.Error(422, new JObject { ["user"] = form });
			}
			identity.Password = password;
			// A new password replaces the account's one token, so every saved sign-in is refused.
			identity.BrasaliaToken = Guid.NewGuid().ToString("N");
			foreach (var confirmation in Store.Confirmations.Where(c => c.UserId == call.User.Id && c.Type == "temporary_password"))
			{
				confirmation.Confirmed = true;
			}
			return Answer.Ok(new JObject { ["user"] = form });
		}

		Answer MobileApplicationSettings(Call call)
		{
			return Answer.Ok(new
			{
				buttons = Store.Buttons.Select(button => new
				{
					button.Section,
					button.Button,
					button.Title,
					button.Name,
					service_category = Store.ServiceCategories.Single(c => c.Id == button.ServiceCategoryId),
				}).ToList(),
				sections = Store.Sections.Select(section => new
				{
					section.Id,
					section = section.Name,
					section.Title,
					service_categories = section.ServiceCategoryIds.Select(id => Store.ServiceCategories.Single(c => c.Id == id)).ToList(),
				}).ToList(),
			});
		}

		Answer Locations(Call call)
		{
			var filters = call.Json["unified_filters"] as JObject ?? new JObject();
			var parentId = (long?)filters["parent_id"];
			var hidden = (bool?)filters["hidden"];
			var text = (string)filters["fulltext"];
			var locations = Store.Locations
				.Where(l => parentId == null || l.ParentId == parentId)
				.Where(l => hidden == null || l.Hidden == hidden)
				.Where(l => string.IsNullOrEmpty(text) || l.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
				.Select(l => new { l.Id, l.ParentId, l.Hidden, l.Name, ParentName = Store.Locations.FirstOrDefault(p => p.Id == l.ParentId)?.Name })
				.ToList();
			return Answer.Ok(new { locations, count = locations.Count });
		}

		Answer LinkedClients(Call call)
		{
			var self = (bool?)call.Json["include_self"] != false ? new[] { call.User.Id } : new long[0];
			var clients = self.Concat(call.User.LinkedClientIds).Select(Store.User).Select(u => new { u.Id, u.Name, u.Email, u.Title, u.MobileNo, u.Town, u.AccessPin }).ToList();
			return Answer.Ok(new { clients, count = clients.Count });
		}

		Answer Confirmations(Call call)
		{
			var confirmations = Store.Confirmations.Where(c => c.UserId == call.User.Id && !c.Confirmed).Select(c => new
			{
				id = (long?)c.Id,
				type = c.Type,
				title = c.Title,
				text = c.Text,
				access_pin = call.User.AccessPin,
				confirmation_type = c.ConfirmationType,
			}).ToList();
			return Answer.Ok(new { confirmations });
		}

		Answer Confirm(Call call)
		{
			var id = (long?)call.Json["confirmation"]?["id"];
			var confirmation = Store.Confirmations.FirstOrDefault(c => c.Id == id && c.UserId == call.User.Id);
			if (confirmation == null)
			{
				return Answer.Error(404);
			}
			confirmation.Confirmed = true;
			return Answer.Ok();
		}

		static object Profile(User user) => new
		{
			user.Id,
			user.Title,
			user.Name,
			user.Email,
			user.Town,
			address_1 = user.Address1,
			address_2 = user.Address2,
			address_3 = user.Address3,
			user.PhoneNo,
			user.MobileNo,
			user.WorkNo,
			user.Postcode,
			user.Sex,
			user.CountryId,
			user.Dob,
			Image = user.ImageUrl,
			CoverPhoto = user.CoverPhotoUrl,
		};
	}
}
