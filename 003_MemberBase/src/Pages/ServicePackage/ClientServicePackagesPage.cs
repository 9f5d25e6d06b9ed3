namespace Member.Base.Pages.ServicePackage
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using NodaTime;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using App.Platform.Utils;
    using App.Platform.Forms.Pages;
    using Base.Cells;
    using Base.Api;
    using Base.Api.Models;
    using Base.Api.Models.Serialize;
    using Base.Api.Models.Serialize.ClientServicePackage;
    using Base.Api.Models.ClientServicePackages;
    using Base.Api.Models.ClientServicePackages.Index;
    using Base.Api.Controllers.Services;
    using Base.Commands;
    using Base.Pages;
    using Base.Headers;

    /// <summary>
    /// Lists the member's bought packages grouped by the local date they were assigned, newest
    /// first.
    /// </summary>
    [Provides(typeof(ClientServicePackagesPage))]
    public class ClientServicePackagesPage
        : AsyncBaseListViewPage<ClientServicePackageCell>
    {
        public ClientServicePackagesPage()
        {
        }

        protected override void SetupUI()
        {
            base.SetupUI();

            Title = Localization.ClientServicePackagesPage.Title;
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            ListView.GroupHeaderHeight = 25;
            // Cells hold two stacked label pairs, so rows may differ in height.
            ListView.HasUnevenRows = true;
            ListView.IsGroupingEnabled = true;
            ListView.GroupHeaderTemplate = new DataTemplate(typeof(Headers.TextHeader));
        }

        protected override Task OnItemTapped(object item)
        {
            new PushNavigationCommand<ClientServicePackagePage>(
                Navigation,
                (page) =>
                {
                    // The tapped item must be a ClientServicePackage Index. Its Id is set on the
                    // page before it is pushed.
                    page.ModelId = (item as Base.Api.Models.Serialize.ClientServicePackage.Index).Id;
                }
            ).Execute(null);

            // Navigation runs synchronously inside Execute, so an already-completed task is
            // returned.
            return Task.FromResult(false);
        }

        protected override async Task LoadPageAsync()
        {
            // In subclasses should put a code preparing the request (doing things like adding filters)
            // and then should call this base method
            var request = PrepareRequest();
            var response = await new ClientServicePackagesController ().IndexAsync (request);

            // Any status other than Ok throws a plain Exception, and ItemsSource is left
            // unchanged.
            if (response.StatusCode != App.Platform.Api.StatusCode.Ok) {
                throw new Exception ();
            }

            // Sorts by AssignedAt, then Id, then reverses for newest first. GroupBy keeps first-seen
            // key order and element order, so days and the items within them stay descending.
            ListView.ItemsSource = response
                .ClientServicePackages
                .OrderBy(x => x.AssignedAt).ThenBy(x => x.Id)
                .Reverse()
                .GroupBy(x => x.AssignedAt.ToLocal().Date)
                .Select(
                    grouping => new Headers.GroupingCollections.Day<Base.Api.Models.Serialize.ClientServicePackage.Index>(
                        grouping.Key,
                        grouping
                    )
                )
            ;
        }

        /// <summary>
        /// Prepares the request based on current state of ui and page variables in the subclasses.
        /// </summary>
        /// <returns>The request that will be sent to the server.</returns>
        protected virtual Request PrepareRequest()
        {
            // Starts with an empty filter hash, which subclasses can fill before calling the base
            // load.
            var request = new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash(),
            };
                
            return request;
        }
    }
}
