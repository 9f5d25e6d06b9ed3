/*
 * Lists the known locations with a search bar as the list header. Tapping a location makes it the
 * current location and returns to the previous page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using XLabs.Ioc;

using Member.Base.Cells;
using Member.Base.Api.Models.Serialize.Location;
using App.Platform.Forms.Controls;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Trainers
{
	[Provides(typeof(LocationsPage))]
	public class LocationsPage : AsyncBaseListViewPage<LocationCell>
	{
		public LocationsPage() : base()
		{
		
			
		}

		protected override Task LoadPageAsync ()
		{
			// The filter is case-insensitive because both sides are lowercased; null or empty text
			// matches every location.
			string searchText = (SearchBar.Text ?? string.Empty).ToLower();
			
			// Filtering runs synchronously over locations already held in memory, so a completed
			// task is returned.
			ListView.ItemsSource = Resolver.Resolve<Api.Locations>().All
				.Where(x => x.Name.ToLower().Contains(searchText));
				
			return Task.FromResult(true);
		}

		protected async override Task OnItemTapped (object item)
		{
			// An item that is not a location Index sets Current to null.
			Resolver.Resolve<Api.Locations> ().Current = item as Member.Base.Api.Models.Serialize.Location.Index;

			await Navigation.PopAsync();
		}

		protected override void SetupListViewHeader()
		{
			ListView.Header = SearchBar;
		}

		public override void UpdateView ()
		{
			base.UpdateView ();

			Title = Localization.LocationsPage.Title;
			SearchBar.Placeholder = Localization.LocationsPage.SearchPlaceholder;
		}
	}
}
