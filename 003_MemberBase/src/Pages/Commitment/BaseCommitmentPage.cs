/*
 * Shows a commitment prompt with a logo and accept and decline buttons, and reports the user's
 * choice through a task. Callers await WaitForResult, which gives true on accept and false on
 * decline. When a Confirmation is set, accepting first posts its id and type to the server. The
 * task then completes only if the reply status is OK. The page creates one completion source, so
 * TrySetResult keeps only the first outcome and ignores later presses.
 */
using System;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Xamarin.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using Member.Base.Api.Models.Serialize.Confirmation;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Confirmations.Confirm;
using XLabs.Ioc;
namespace Member.Base.Pages.Commitment
{
	public class BaseCommitmentPage : Member.Base.Pages.ContentPage
	{
		protected TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();
		public BaseCommitmentPage()
			: base()
		{

		}

		public Index Confirmation { get; set; }
		public Image LogoImage { get; set; }
		public Button AcceptButton { get; set; }
		public Button DeclineButton { get; set; }

		protected override void SetupControls()
		{
			this.LogoImage = new Image
			{
				ClassId = "Logo"
			};

			this.AcceptButton = new Button
			{
				Text = this.Localization.CommitmentPage.AcceptButtonText,
				Command = new Command(this.AcceptEula),
				ClassId = "Accept"
			};

			this.DeclineButton = new Button
			{
				Text = this.Localization.CommitmentPage.DeclineButtonText,
				Command = new Command(this.DeclineEula),
				ClassId = "Decline"
			};
		}

		protected virtual void AcceptEula()
		{
			if (this.Confirmation == null)
			{
				// With no Confirmation there is nothing to record on the server, so accepting
				// completes at once.
				this.taskSource.TrySetResult(true);
			}
			else
			{
			
				new ConfirmationsController().ConfirmAsync(new Request
				{
					Confirmation = new Request.ConfirmationHash
					{
						Id = this.Confirmation.Id,
						Type = (Request.ConfirmationHash.TypeEnum)this.Confirmation.Type
					}
				}).ContinueWith(result =>
						{
							// A failed confirmation leaves the page open, so the user can accept again.
							if (result.Result.StatusCode == App.Platform.Api.StatusCode.OK)
								this.taskSource.TrySetResult(true);
						});
			}
		}

		protected virtual void DeclineEula()
		{
			// Declining never contacts the server.
			this.taskSource.TrySetResult(false);
		}

		public async Task<bool> WaitForResult()
		{
			return await this.taskSource.Task;
		}
	}
}
