namespace Member.Base.Pages.Workouts
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;
    using Api;
    using Api.Controllers;
    using Api.Models.Serialize;
    using App.Platform;
    using Commands;
    using XLabs.Ioc;
    using XLabs.Platform.Device;
    using Xamarin.Forms;
    using Cells;
    using Base;
    using App.Platform.Ioc.SimpleAdvancedInjector;

    /// <summary>
    ///   Implements the page that previews the exercises of a workout.
    /// </summary>
    [Provides(typeof(PreviewExercisesPage))]
    public class PreviewExercisesPage : AsyncBaseListViewPage<PreviewExercisesCell>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="PreviewExercisesPage" /> class.
        /// </summary>
        public PreviewExercisesPage()
        {
            // The title comes from localized resources and is set once at construction.
            Title = Localization.PreviewExercisesPage.Title;
        }

        /// <summary>
        /// Must be set before the page loads; LoadPageAsync dereferences it without a null check.
        /// </summary>
        public Member.Base.Api.Models.Serialize.Workout.Show Model { get; set; }

        /// <summary>
        ///     Called when an item is tapped.
        /// </summary>
        /// <param name="item">
        ///     The item.
        /// </param>
        protected override Task OnItemTapped(object item)
        {
            // The tapped item is passed on as the exercise model; if the cast fails, the pushed
            // page gets null.
            new PushNavigationCommand<PreviewExercisePage>(Navigation, (page) =>
            {
                page.Model = item as Member.Base.Api.Models.Serialize.Excercise.Show;
            }).Execute(null);
            // Navigation is not awaited here; the returned task only completes the contract.
            return Task.FromResult(false);
        }

        protected override Task LoadPageAsync()
        {
            // The exercises are already on the model, so loading binds them directly without a
            // network call.
            ListView.ItemsSource = Model.Excercises;
            return Task.FromResult(true);
        }
    }
}
