/*
 * Sets up app-level behaviour: the flags for the getting-started and tutorial pages, two button
 * texts, and the flow that makes the user accept pending confirmations. ShowCommitmentPage fetches
 * the confirmations once and walks five confirmation types in a fixed order. For each type it
 * finds, it resolves a matching page through GetCommitmentPageForConfirmation, makes that the main
 * page and waits for the user's answer. A rejection logs the user out and ends the flow.
 */
namespace Member.OBDAVO
{
	using System;
	using System.Threading.Tasks;
	using System.Linq;
	using Base.Pages.Commitment;
	using Base.Api.Models.Confirmations;
	using Base.Api.Controllers.Users;
	using XLabs.Ioc;
	using App.Platform.Ioc.SimpleAdvancedInjector;
	using App.Platform.Forms;
	using Base.Pages.Menu;

	[Provides(typeof(App.Platform.Forms.Application), Singleton = true)]
	public class Application : Base.Application
	{
		public Application ()
			: base ()
		{
		}

		public override bool ShouldShowGettingStartedPage()
		{
			return true;
		}

		public override bool ShouldShowTutorialPage()
		{
			return false;
		}

		/// <summary>
		/// Maps a confirmation's type to the page that handles it. Disclosure-and-consent and
		/// redemption forms share the web-view page. Any other type returns null, which
		/// ShowCommitmentPage skips.
		/// </summary>
		private BaseCommitmentPage GetCommitmentPageForConfirmation(Base.Api.Models.Serialize.Confirmation.Index confirmation)
		{
			if (confirmation.ActualConfirmationType == Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.MemberAgreement)
			{
				return Resolver.Resolve<CommitmentPage>();
			}

			if (confirmation.ActualConfirmationType == Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.DisclosureAndConsentForm)
			{
				return Resolver.Resolve<WebViewCommitmentPage>();
			}

			if (confirmation.ActualConfirmationType == Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.RedemptionForm)
			{
				return Resolver.Resolve<WebViewCommitmentPage>();
			}

			if (confirmation.ActualConfirmationType == Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.MemberPin)
			{
				return Resolver.Resolve<MemberPinCommitmentPage>();	
			}

			if (confirmation.ActualConfirmationType == Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.TemporaryPassword)
			{
				return Resolver.Resolve<ChangeTemporaryPasswordCommitmentPage>();	
			}

			return null;
		}

		public override async Task<bool> ShowCommitmentPage()
		{
			// Confirmations are fetched once; every pass of the loop below searches this one
			// response.
			Base.Api.Models.Confirmations.Index.Response response = await new ConfirmationsController().IndexAsync(null);

			// This array sets the order in which pages are shown. For example, a member with both
			// a temporary-password and a PIN confirmation sees the PIN page first.
			var types = new Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum[]
			{
				Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.MemberAgreement,
				Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.DisclosureAndConsentForm,
				Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.RedemptionForm,
				Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.MemberPin,
				Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.TemporaryPassword
			};

			foreach (var actualConfirmationType in types)
			{
				// Only the first confirmation of each type is used; further ones of the same type
				// are never shown.
				var confirmation = response.Confirmations
					.Where(x => x.ActualConfirmationType == actualConfirmationType)
					.FirstOrDefault();
				
				if (confirmation == null)
				{
					continue;
				}

				Base.Pages.Commitment.BaseCommitmentPage page = this.GetCommitmentPageForConfirmation(confirmation);
				
				if (page == null)
				{
					continue;
				}

				// The page gets its confirmation and is refreshed before it becomes the main page.
				page.Confirmation = confirmation;
				page.UpdateView();

				this.SetMainPage(page);

				// The loop waits here until the user answers, so only one page is shown at a time.
				// A false answer logs out and returns at once, and the remaining types are not
				// shown.
				if (await page.WaitForResult() == false)
				{
					this.LogOut();
					return false;
				}
			}

			// Reached when every confirmation found was accepted, or when none of the five types
			// was present.
			return true;
		}

		public override void SetupLocalization ()
		{
			// Base setup runs first, so these two button texts replace whatever it assigned.
			base.SetupLocalization ();
			var localization = Resolver.Resolve<Base.Localization> ();
			localization.GettingStartedPage.GettingStartedButtonText = "Get Started";	
			localization.LoginPage.LoginButtonText = "Sign In";
		}
	}
}
