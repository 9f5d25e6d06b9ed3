/*
 * Searchable list of service packages, filtered by the current location and service category and
 * paid through Stripe. LoadPageAsync builds a request with PrepareRequest, calls the service
 * packages controller and binds the result to the list. Subclasses override PrepareRequest to add
 * trainer filters. Tapping a package opens its detail page.
 */
using Member.Base.Api;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Models.ServicePackages.Index;
using Member.Base.Cells;
using Member.Base.Commands;
using Member.Base.Pages.ServicePackage;
using App.Platform.Api;
using Xamarin.Forms;
using XLabs.Ioc;
using System.Threading.Tasks;
using System;

namespace Member.Base.Pages.ServicePackage
{
    public class BaseServicePackagesPage : AsyncBaseListViewPage<ServicePackageCell>
    {
        public BaseServicePackagesPage()
        {
        }

        public override void UpdateView()
        {
            // The category's in-app name is preferred as the title, and the localized default is
            // used when no category is selected or the name is null.
            Title = Resolver.Resolve<ServiceCategories>().Current?.NameInMemberApp ?? Localization.ServicePackagesPage.Title;
            SearchBar.Placeholder = Localization.ServicePackagesPage.SearchPlaceholder;

            base.UpdateView();
        }

        protected override Task OnItemTapped(object item)
        {
            // The tapped item is cast to a package Index, and its Id is handed to the detail page
            // before the page is pushed.
            new PushNavigationCommand<Pages.ServicePackage.ServicePackagePage>(Navigation, page => 
                page.ModelId = (item as Api.Models.Serialize.ServicePackage.Index).Id).Execute(null);

            // Navigation runs through the command, so an already-completed task is returned
            // without waiting for the push.
            return Task.FromResult(false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view is refreshed each time the page appears, so a category or filter changed
            // elsewhere shows up in the title.
            UpdateView();
        }

        protected override void SetupListViewHeader()
        {
            // The search bar is placed as the list header, so it scrolls with the items.
            ListView.Header = SearchBar;
        }

        protected override async Task LoadPageAsync()
        {
            var request = PrepareRequest();
            var response = await new ServicePackagesController().IndexAsync(request);
            // Any status other than Success ends the load with a plain exception, and the list is
            // left unchanged.
            if (response.StatusCode != StatusCode.Success) throw new Exception();

            ListView.ItemsSource = response.ServicePackages;
        }

        protected virtual Api.Models.ServicePackages.Index.Request PrepareRequest()
        {
            // ServiceCategoryId is null when no category is selected, but a current location must
            // exist because its Id is read without a null check.
            return new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Fulltext = SearchBar.Text,
                    PaymentProvider = Request.UnifiedFiltersHash.PaymentProviderEnum.Stripe,
                    ServiceCategoryId = Resolver.Resolve<ServiceCategories>().Current?.Id,
                    LocationId = Resolver.Resolve<Locations>().Current.Id
                }
            };
        }
    }
}
