/*
 * Extends the bottom toolbar so its right button opens a submenu of linked clients. Picking a
 * client makes it the current one in the resolved LinkedClients, refreshes the title and raises
 * OnBookingClientChanged. Names shown in the title and the menu pass through processUserName,
 * which returns them unchanged unless a function is supplied.
 */
using System;
using System.Linq;
using Member.Base.Api;
using Member.Base.Api.Models.Serialize.Client;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Member.Base.Views
{
	public class LinkedClientsBottomToolbar : BottomToolbar
	{
		public Action<Index> OnBookingClientChanged;

		protected Func<string, string> processUserName = (string name) => { return name; };

		public LinkedClientsBottomToolbar(Command menuCommand = null, Func<string, string> processUserName = null) : base(menuCommand, null)
		{
			if (processUserName != null)
			{
				this.processUserName = processUserName;
			}

			// The title is read from Current.Name, so a current client must already be set when
			// the toolbar is built.
			UpdateTitleLabelText();

			RightButton.Command = new Command(ShowLinkedClientsPopup);
			// The client count is checked only once, at construction, so the button stays hidden
			// when there is one client or none.
			RightButton.IsVisible = Resolver.Resolve<LinkedClients>().All.Count > 1;

			RightButton.StyleId = "Booking Clients Button";
		}

		protected async void ShowLinkedClientsPopup()
		{
			// The variable is declared first so the Close command can capture it; it is assigned
			// before the menu is shown.
			Submenu submenu = null;
			var items = Resolver.Resolve<LinkedClients>().All.Select(client => new Submenu.SubmenuItem {
				Title = processUserName(client.Name),
				Command = new Command(() => {
					BookingClientChanged(client);
				})
			}).ToList();

			// A Close entry that only hides the submenu is added after all the client entries.
			items.Add(new Submenu.SubmenuItem {
				Title = Resolver.Resolve<Localization>().SchedulePage.LinkedClientsSubmenu.Close,
				StyleId = "Close",
				Command = new Command(() => {
					submenu.HideAsync();
				})
			});
				
			submenu = new Submenu {
				Title = Resolver.Resolve<Localization>().SchedulePage.LinkedClientsSubmenu.Title,
				Entries = items
			};
			await submenu.ShowAsync();
		}

		protected void BookingClientChanged(Index client)
		{
			Resolver.Resolve<LinkedClients>().Current = client;
			UpdateTitleLabelText();
			// The null check lets the change happen even when no handler is attached.
			if (OnBookingClientChanged != null)
			{
				OnBookingClientChanged(client);
			}
		}

		public void UpdateTitleLabelText()
		{
			TitleLabel.Text = processUserName(Resolver.Resolve<LinkedClients>().Current.Name);
		}
	}
}
