/*
 * Shows workouts and purchasable content provider products together as a two-column grid inside a
 * scroll view, in place of the base page's paginated list. LoadPageAsync fetches title-sorted
 * workouts filtered by the starred flag and search text. Unless only starred items are requested,
 * it then appends products that are neither purchased nor inactive. OnPageLoaded builds the grid
 * rows from that combined list, so loading must happen before layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Member.Base.Api.Models.Serialize;
using Member.Base.Views;

using Xamarin.Forms;

using XLabs.Ioc;

namespace Member.Base.Pages.Workouts
{
	public class EscapeWorkoutsPage : WorkoutsPage
	{
		public EscapeWorkoutsPage()
			: base()
		{
		}

		protected List<Api.Models.Serialize.Workout.Index> Workouts { get; set; }
		/// <summary>
		/// Holds workouts first, then products. The grid is laid out in this order, and each entry
		/// is handed to its cell as a plain object.
		/// </summary>
		protected List<Object> WorkoutsAndProducts { get; set; }

		public StackLayout CollectionView { get; set; }
		public ScrollView ScrollView { get; set; }

		protected override void SetupListFooter()
		{
			// Do nothing (no pagination)
		}

		protected override void OnPageLoading()
		{
			base.OnPageLoading();

			// The grid stays hidden while loading and is shown again once OnPageLoaded rebuilds
			// it.
			ScrollView.IsVisible = false;
		}

		protected override async Task LoadPageAsync()
		{
			WorkoutsAndProducts = new List<Object>();
			Workouts = new List<Api.Models.Serialize.Workout.Index>();

			//Api call for workouts
			var request = new Api.Models.Workouts.Index.Request();
			request.UnifiedFilters = new Api.Models.Workouts.Index.Request.UnifiedFiltersHash {
				Starred = this.ShowStarred,
				Fulltext = SearchBar.Text
			};

			request.UnifiedSorting = new Api.Models.Workouts.Index.Request.UnifiedSortingHash {
				Title = true, //Escape! workouts should be sorted alphabetically
			};

			var response = await new Api.Controllers.Media.WorkoutsController().IndexAsync(request);

			// A non-OK status throws before anything is added, so both freshly created lists stay
			// empty and no product request is made.
			if (response.StatusCode != App.Platform.Api.StatusCode.OK)
				throw new Exception();

			Workouts.AddRange(response.Workouts);
			WorkoutsAndProducts.AddRange(response.Workouts);


			//Api call for products
			if (!ShowStarred.HasValue || !ShowStarred.Value)
			{
				// Products are fetched only when ShowStarred is null or false, never when only
				// starred workouts are requested.
				var requestProductsForThesePages = new Api.Models.ContentProviderProducts.Index.Request();

				requestProductsForThesePages.UnifiedFilters = new Api.Models.ContentProviderProducts.Index.Request.UnifiedFiltersHash
				{
					Purchased = false,
					Inactive = false,
				};

				var responseProductsForThesePages = await new Api.Controllers.Shop.Products.ContentProviderProductsController().IndexAsync(requestProductsForThesePages);

				if (responseProductsForThesePages.StatusCode != App.Platform.Api.StatusCode.OK)
					throw new Exception();

				WorkoutsAndProducts.AddRange(responseProductsForThesePages.ContentProviderProducts);
			}
		}

		protected override void OnPageLoaded()
		{
			this.CollectionView.Children.Clear();

			var CellsInARowCount = 2;
			var CellPadding = 15;
			// Cell height is 18% of the display width, capped at 135. A 600-wide display gives
			// 108, while a 1000-wide display would give 180 and is capped to 135.
			var CellHeight = Math.Min((int)(Resolver.Resolve<XLabs.Platform.Device.IDisplay>().Width * 0.18), 135);

			var cellCounter = 0;
			RelativeLayout collectionViewRow = null;

			foreach (var workoutOrProduct in WorkoutsAndProducts)
			{
				// A new row starts for the first item and after every two cells, so five items
				// yield three rows with one cell in the last.
				if (cellCounter == CellsInARowCount || collectionViewRow == null)
				{
					cellCounter = 0;

					collectionViewRow = new RelativeLayout
					{
						ClassId = "CollectonViewRow",
						HeightRequest = CellHeight,
						VerticalOptions = LayoutOptions.Start,
					};

					this.CollectionView.Children.Add(collectionViewRow);
				}

				var cell = new Views.EscapeWorkoutCell();

				// The constraint lambdas need this cell's own column index. Capturing cellCounter
				// directly would make them read its later, changed value.
				int cellCounterCopy = cellCounter;
				// The parent width, minus the gaps, is split into equal columns. With a parent 330
				// wide, each cell is (330 - 15) / 2 = 157.5 wide, and the second cell starts at 1
				// * (157.5 + 15) = 172.5.
				collectionViewRow.Children.Add(
					cell,
					Constraint.RelativeToParent((parent) => cellCounterCopy * (((parent.Width - CellPadding * (CellsInARowCount - 1)) / CellsInARowCount) + CellPadding)),
					Constraint.RelativeToParent((parent) => 0),
					Constraint.RelativeToParent((parent) => ((parent.Width - CellPadding * (CellsInARowCount - 1)) / CellsInARowCount)),
					Constraint.RelativeToParent((parent) => CellHeight));

				cell.OnModelUpdated(workoutOrProduct);
				// After the cell is populated with its workout or product, it is given a reference
				// back to this page.
				cell.WorkoutsPage = this;

				cellCounter++;
			}

			ScrollView.IsVisible = true;

			base.OnPageLoaded();
		}

		protected override void SetupControls()
		{
			base.SetupControls();

			this.CollectionView = new StackLayout()
			{
				ClassId = "CollectionView",

				Padding = new Thickness(15),
				Spacing = 15,
			};

			this.ScrollView = new ScrollView()
			{
				Content=CollectionView,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};
		}

		protected override void SetupLayout()
		{
			this.Content = new StackLayout
			{
				Spacing = 0,

				Children =
				{
					ScrollView,
					ActivityIndicator,
					PageLoadFailedView,
				},
			};

			// The toolbar is appended only when it exists, so it sits below the scroll view,
			// activity indicator and failure view.
			if (BottomToolbar != null)
				(this.Content as StackLayout).Children.Add(BottomToolbar);
		}
	};
}
