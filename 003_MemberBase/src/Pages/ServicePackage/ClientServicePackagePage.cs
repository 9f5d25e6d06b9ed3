/*
 * Shows one client service package fetched by ModelId and lets the user start buying it.
 * SetupControls creates the labels and the buy button, and SetupLayout places them and assigns the
 * two optional sections. Both must run before data arrives, because OnPageLoaded writes into all
 * of them. Each UpdateView starts FetchData, which awaits the package request, stores the result
 * in Model and then fills the view. Pressing the button reads Model to build a single-item
 * purchase and opens the credit card page with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Services;
using Member.Base.Pages.Payment;
using Member.Base.Api.Models.Serialize.Purchase;
using Member.Base.Commands;
using SimpleAdvancedInjector = App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.ServicePackage
{
	[SimpleAdvancedInjector.Provides(typeof(ClientServicePackagePage))]
	public class ClientServicePackagePage : ContentPage
	{
		public ClientServicePackagePage() {
		}

		/// <summary>
		/// Id sent to the show request; it must be set before the page updates, since FetchData
		/// reads it on every fetch.
		/// </summary>
		public long ModelId
		{
			get;
			set;
		}

		/// <summary>
		/// Null until a fetch succeeds; OnPageLoaded and BuyServicePackage both read through it
		/// without a null check.
		/// </summary>
		public Api.Models.Serialize.ClientServicePackage.Show Model
		{
			get;
			set;
		}

		public Label TitleLabel
		{
			get;
			set;
		}

		public Label DescriptionLabel
		{
			get;
			set;
		}

		public Label ExpirationLabel
		{
			get;
			set;
		}

		public StackLayout ExpirationLayout
		{
			get;
			set;
		}

		public StackLayout PriceStackLayout
		{
			get;
			set;
		}

		public Label PriceValueLabel
		{
			get;
			set;
		}

		public Label PriceTitleLabel
		{
			get;
			set;
		}

		public Button BuyButton
		{
			get;
			set;
		}

		protected override void SetupControls()
		{
			TitleLabel = new Label
			{
				ClassId = "Title"
			};

			DescriptionLabel = new Label
			{
				ClassId = "Description"
			};

			ExpirationLabel = new Label {
				ClassId = "Expiration"
			};

			PriceTitleLabel = new Label
			{
				ClassId = "PriceTitle"
			};

			PriceValueLabel = new Label
			{
				ClassId = "PriceValue"
			};

			// Binding BuyServicePackage as the command means each press builds a fresh purchase
			// list from the current Model.
			BuyButton = new Button
			{
				ClassId = "Buy",
				Text = Localization.ClientServicePackagePage.BuyButtonTitle,
				Command = new Command(BuyServicePackage)
			};
		}

		/// <summary>
		/// Buys exactly one unit of the loaded package. Model must already be fetched, since its
		/// service package's Id becomes the product id.
		/// </summary>
		protected void BuyServicePackage() {
			var purchases = new List<Member.Base.Api.Models.Serialize.Purchase.Form>() {
				new Api.Models.Serialize.Purchase.Form() {
					Quantity = 1,
					ProductType = Form.ProductTypeEnum.ServicePackage,
					ProductId = this.Model.ServicePackage.Id
				}
			};
			// The callback receives the CreditCardPage being pushed and assigns the purchase list
			// to it.
			new PushNavigationCommand<CreditCardPage>(this.Navigation, (page) =>
				{
					page.Purchases = purchases;
				})
				.Execute(null);
		}

		protected override void SetupLayout()
		{
			// ExpirationLayout and PriceStackLayout are captured by assignment inside the
			// initializer so OnPageLoaded can toggle their visibility later; the other wrapper
			// layouts are not kept.
			Content = new StackLayout
			{
				Children = {
					TitleLabel,
					new StackLayout {
						ClassId = "Description",
						Children = {
							DescriptionLabel
						}
					},
					(ExpirationLayout = new StackLayout {
						ClassId = "Expiration",
						Children = {
							ExpirationLabel
						}
					}),
					(PriceStackLayout = new StackLayout {
						ClassId = "Price",
						Children = {
							PriceTitleLabel,
							PriceValueLabel
						}
					}),
					new StackLayout {
						ClassId = "Buy",
						Children = {
							BuyButton
						}
					}
				}
			};
		}

		public override void UpdateView()
		{
			base.UpdateView();

			// Refetches on every update, so the data shown is refreshed each time the page
			// updates, not only on first display.
			FetchData();
		}

		public async void FetchData()
		{
			var response = await new ClientServicePackagesController().ShowAsync(
				id: this.ModelId);
			// A failed request leaves the page as it was.
			if (response.StatusCode != App.Platform.Api.StatusCode.OK)
				return;
			this.Model = response.ClientServicePackage;

			// Reached only after Model is set, which is why OnPageLoaded can dereference it.
			OnPageLoaded();
		}

		protected override void OnPageLoaded()
		{
			TitleLabel.Text = Model.ServicePackage.Name;
			DescriptionLabel.Text = Model.ServicePackage.Description;

			// A package that does not expire hides the whole expiration section rather than
			// leaving an empty label.
			if (Model.ServicePackage.Expirable)
			{
				ExpirationLayout.IsVisible = true;
				// Stays empty for any period type other than the three handled, and the label then
				// ends with a space and no unit.
				var timeUnitSuffix = string.Empty;
				switch (Model.ServicePackage.ExpiresPeriodType)
				{
					case Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Month:
						timeUnitSuffix = Localization.ClientServicePackagePage.ExpirationMonthsSuffix;
						break;
					case Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Week:
						timeUnitSuffix = Localization.ClientServicePackagePage.ExpirationWeeksSuffix;
						break;
					case Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Day:
						timeUnitSuffix = Localization.ClientServicePackagePage.ExpirationDaysSuffix;
						break;
				}
				// For example, ExpiresIn 3 with Month gives the title, then ": 3 ", then the
				// months suffix.
				ExpirationLabel.Text = Localization.ClientServicePackagePage.ExpirationLabelTitle + ": " + Model.ServicePackage.ExpiresIn + " " + timeUnitSuffix;
			}
			else
			{
				ExpirationLayout.IsVisible = false;
			}

			// A missing price hides the price section and, below, the buy button as well.
			if (Model.ServicePackage.Price != null)
			{
				PriceStackLayout.IsVisible = true;
				PriceTitleLabel.Text = Localization.ClientServicePackagePage.PriceLabelTitle;
				PriceValueLabel.Text = Model.ServicePackage.Price.PrettyPrice;
			}
			else
			{
				PriceStackLayout.IsVisible = false;
			}

			// The button shows only when all three conditions hold: a price exists, the package is
			// not disabled, and Client is among its visibility values.
			BuyButton.IsVisible = 
				Model.ServicePackage.Price != null &&
				!Model.ServicePackage.Disabled &&
				Model.ServicePackage.UserVisibility.Contains(Api.Models.Serialize.UserVisibility.Index.Client);
		}
	}
}
