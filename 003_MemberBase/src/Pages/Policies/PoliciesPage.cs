/*
 * A list page whose items are shown with PolicyCell, built entirely by the AsyncBaseListViewPage
 * base class.
 */
using Xamarin.Forms;

using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Cells;

namespace Member.Base.Pages.Policies
{
    [App.Platform.Ioc.SimpleAdvancedInjector.Provides(typeof(PoliciesPage))]
    public class PoliciesPage : AsyncBaseListViewPage<PolicyCell>
    {
        public PoliciesPage() 
        { }
    }
}
