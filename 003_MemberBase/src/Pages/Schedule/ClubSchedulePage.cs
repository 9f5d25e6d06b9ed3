/*
 * Club-wide schedule page. Its title is the current service category's member-app name, or a
 * localized fallback when no category is current. The base schedule request is narrowed by setting
 * Individual to false, where MySchedulePage clears it to null.
 */
using System;
using App.Platform.Forms.Controls;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;
using Member.Base.Api.Models.Occurrences.Index;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.Occurrence;
using Member.Base.Api;
using Member.Base.Api.Models.Serialize.ServiceCategory;

namespace Member.Base.Pages.Schedule
{
    [Provides(typeof(ClubSchedulePage))]
    public class ClubSchedulePage : BaseSchedulePage
    {
        public ClubSchedulePage()
        {
        }

        public override void UpdateView()
        {
            Title = Resolver.Resolve<ServiceCategories>().Current?.NameInMemberApp ?? Localization.SchedulePage.ClubScheduleTitle;
            // The title is set first so the base update sees the final value.
            base.UpdateView();
        }

        async protected override System.Threading.Tasks.Task<Base.Api.Models.Occurrences.Index.Request> PrepareRequestMessageAsync()
        {
            Request filters = await base.PrepareRequestMessageAsync();
            filters.UnifiedFilters.Individual = false;
            return filters;
        }

        protected override bool ShouldShowNoOccurrencesLabel()
        {
            // Returns true so the base page may show its no-occurrences label for an empty club
            // schedule.
            return true;
        }
    }
}
