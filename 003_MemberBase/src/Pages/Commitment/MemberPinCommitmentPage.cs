/*
 * Shows the member's club access pin under a welcome line with the current user's name. The accept
 * button is relabeled NEXT and goes through the base page's confirmation logic. UpdateView fills
 * in the pin from the confirmation when one is set, and otherwise from the session's current user.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using TaskExtension = System.Threading.Tasks.Task;

using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using Member.Base.Api;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Confirmations.Confirm;
using XLabs.Ioc;
namespace Member.Base.Pages.Commitment
{
	[Provides(typeof(MemberPinCommitmentPage))]
	public class MemberPinCommitmentPage : BaseCommitmentPage
	{
		public MemberPinCommitmentPage()
			: base()
		{

		}

		public Label MemberPinLabel { get; set; }
		protected override void SetupControls()
		{
			base.SetupControls();
			this.AcceptButton.Text = "NEXT";
		}

		protected override void SetupLayout()
		{
			base.SetupLayout();

			this.Content = new StackLayout
			{
				Children =
				{
					this.LogoImage,
					new StackLayout
					{
						ClassId="Text",
						Children =
						{
							new Label
							{
								ClassId="Welcome",
								Text="Welcome\n" + Resolver.Resolve<Session>().CurrentUser.Name
							},
							new Label
							{
								ClassId="Description",
								Text="Please See Your Club Access Pin Below:"
							},
							(this.MemberPinLabel = new Label
							{
								ClassId="MemberPin"
							})
						}
					},

					new StackLayout
					{
						ClassId="Buttons",
						Children =
						{
							this.AcceptButton
						}
					}
				}
			};
		}

		public override void UpdateView()
		{
			base.UpdateView();
			if (this.Confirmation != null)
			{
				this.MemberPinLabel.Text = this.Confirmation.AccessPin;
			}
			else
			{
				this.MemberPinLabel.Text = Resolver.Resolve<Session>().CurrentUser.AccessPin;
			}
		}
	}
}
