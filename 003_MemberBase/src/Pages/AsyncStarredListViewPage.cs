/*
 * List page that adds a star toggle to the toolbar. Each tap switches ShowStarred between true and
 * null, swaps the button's StyleId and ClassId between the filled and empty variants, and reloads
 * the list. The button is created and added to ToolbarElements before base.SetupToolbar runs.
 */
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Services;
using XLabs.Platform.Device;
using App.Platform;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api;
using Member.Base.Analytics;
using NodaTime;

namespace Member.Base.Pages
{
    public class AsyncStarredListViewPage<CellType> : AsyncBaseListViewPage<CellType> where CellType : class
    {
        public AsyncStarredListViewPage()
        {
        }

		/// <summary>
		/// Null means no starred filter; the toggle only ever produces true or null, never false.
		/// </summary>
		protected bool? ShowStarred { get; set; }

        protected override void SetupToolbar()
        {
			ToolbarStarButton = new Button() { StyleId = "Empty Toolbar Star Button", VerticalOptions = LayoutOptions.CenterAndExpand, ClassId = "EmptyToolbarStarButton" };

			ToolbarStarButton.Command = new Command((x) => {
                // Tristate toggle: null becomes true and true becomes null.
                ShowStarred = (ShowStarred.HasValue == true) ? null : (bool?)true;

                ToolbarStarButton.StyleId = (ShowStarred.HasValue == true) ? "Filled Toolbar Star Button" : "Empty Toolbar Star Button";
				ToolbarStarButton.ClassId = (ShowStarred.HasValue == true) ? "FilledToolbarStarButton" : "EmptyToolbarStarButton";

                // Reload the page
                Reload();
            });

            // Added before the base setup call, so it is already in ToolbarElements when
            // base.SetupToolbar runs.
            ToolbarElements.Add(ToolbarStarButton);

            base.SetupToolbar();
        }
    } 
}
