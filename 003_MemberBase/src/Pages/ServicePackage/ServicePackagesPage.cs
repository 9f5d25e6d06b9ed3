/*
 * Two package lists built on the shared base. ServicePackagesPage lets the user choose a trainer
 * on TrainerFilterPage and narrows results to packages where that trainer is the payee.
 * TrainerServicePackagesPage is given a fixed trainer, filters by TrainerId and uses the trainer's
 * first name in its title.
 */
using Member.Base.Api.Controllers.Services;
using App.Platform.Forms.Pages;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api;
using Member.Base.Api.Models.ServicePackages.Index;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Commands;
using Member.Base.Pages.ServicePackage;
using Member.Base.Pages.Trainers;
using Member.Base.Views.BottomToolbars;
using Xamarin.Forms;
using XLabs.Ioc;
using System;
namespace Member.Base.Pages.ServicePackage
{
    [Provides(typeof(ServicePackagesPage))]
    public class ServicePackagesPage : BaseServicePackagesPage
    {
        /// <summary>
        /// Null means no trainer filter is applied, and the toolbar button then reads "ALL".
        /// </summary>
        public Index Trainer { get; set; }

        public Button ToolbarTrainersButton { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            // Its bottom toolbar reloads the list whenever the service category changes.
            BottomToolbar = new ServiceCategoryAndLinkedClientsBottomToolbar(Api.Models.Serialize.MobileApplicationSection.Section.Products)
            {
                OnServiceCategoryChanged = () =>
                {
                    Reload();
                }
            };

            ToolbarLocationsButton = GetToolbarLocationsButton(false);

            // The button opens the trainer picker, whose callback stores the chosen trainer here.
            // The button text is updated on the next UpdateView, which OnAppearing runs when this
            // page shows again.
            ToolbarTrainersButton = new Button
            {
                ClassId = "ToolbarTrainersButton",
                Command = new PushNavigationCommand<TrainerFilterPage>(Navigation, page =>
                {
                    page.Callback = trainer => { Trainer = trainer; };
                })
            };
        }

        protected override void SetupToolbar()
        {
            // The trainer button is added to ToolbarElements before the base toolbar setup runs.
            ToolbarElements.Add(new StackLayout
            {
                ClassId = "ToolbarButton",
                Children = { ToolbarTrainersButton }
            });

            base.SetupToolbar();
        }

        public override void UpdateView()
        {
            ToolbarTrainersButton.Text = Trainer?.Initials ?? "ALL";

            base.UpdateView();
        }

        protected override Api.Models.ServicePackages.Index.Request PrepareRequest()
        {
            var request = base.PrepareRequest();
            // The chosen trainer filters on TrainerAsPayeeId, unlike the TrainerId filter in
            // TrainerServicePackagesPage.
            request.UnifiedFilters.TrainerAsPayeeId = Trainer?.Id;
            return request;
        }
    }

    [Provides(typeof(TrainerServicePackagesPage))]
    public class TrainerServicePackagesPage : BaseServicePackagesPage
    {
        /// <summary>
        /// Set by the code that opens this page, and left null when no trainer is given.
        /// </summary>
        public Api.Models.Serialize.Trainer.Show Trainer { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            ToolbarLocationsButton = GetToolbarLocationsButton(true);
        }

        public override void UpdateView()
        {
            // The base runs first because it sets the category title, which the personal title
            // then overwrites when a trainer is set.
            base.UpdateView();

            if (Trainer != null)
            {
                Title = string.Format(this.Localization.ServicePackagesPage.PersonalTitle, Trainer.FirstName);
            }
        }

        protected override Api.Models.ServicePackages.Index.Request PrepareRequest()
        {
            var request = base.PrepareRequest();
            request.UnifiedFilters.TrainerId = Trainer?.Id;
            return request;
        }
    }
}
