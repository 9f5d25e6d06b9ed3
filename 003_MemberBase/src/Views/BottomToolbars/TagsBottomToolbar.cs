/*
 * Shows the current tag's name in a bottom toolbar, with a left button that opens a submenu of all
 * tags. Choosing an entry writes it into the shared Tags singleton, refreshes the title and raises
 * OnTagChanged.
 */
using System.Linq;

using Xamarin.Forms;
using XLabs.Ioc;

using Member.Base.Api;
using Member.Base.Api.Models.Serialize.Tag;
using Submenu = Member.Base.Views.Submenu;

namespace Member.Base.Views.BottomToolbars
{
    public class TagsBottomToolbar : BottomToolbar
    {
        public System.Action OnTagChanged;
        public TagsBottomToolbar() : base()
        {
            LeftButton.Command   = new Command(ShowBottomMenu);
            LeftButton.IsVisible = true;

            // Requires Tags.Current to be set before the toolbar is built.
            TitleLabel.Text = Resolver.Resolve<Tags>().Current.Name;
        }

        protected async void ShowBottomMenu()
        {
            // Each entry's command captures its own tag; the entry whose name equals the current
            // tag's name gets ClassId "Selected".
            var entries = Resolver.Resolve<Tags>().All.Select( tag => new Submenu.SubmenuItem {
                  Title   = tag.Name,
                  ClassId = tag.Name == Resolver.Resolve<Tags>().Current.Name ? "Selected" : string.Empty,
                  Command = new Command( ()=> TagChanged( tag ) ) } ).ToList();

            var menu = new Submenu {
                Entries = entries
            };
            await menu.ShowAsync();
        }

        protected void TagChanged( Index tag )
        {
            (Resolver.Resolve<Tags>() as Tags).Current=tag;
            TitleLabel.Text = Resolver.Resolve<Tags>().Current.Name;
            // Skipped when no handler is attached.
            if( OnTagChanged != null )
                OnTagChanged();
        }
    }
}
