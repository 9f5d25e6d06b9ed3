/*
 * Loads the location list and keeps the top-level entries, plus one chosen current location, in a
 * single shared instance. Initialize must be awaited before All or Current hold values; both stay
 * null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform;
using XLabs.Ioc;
using Member.Base.Api;
using Member.Base.Api.Controllers.Clubs;
using Member.Base.Api.Models;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Serialize = Member.Base.Api.Models.Serialize;

namespace Member.Base.Api
{
    [Provides(typeof(Locations), Singleton = true)]
    public class Locations
    {
        public List<Serialize.Location.Index> All { get; set; }

        public Serialize.Location.Index Current { get; set; }

        public async Task Initialize()
        {
            var request = new Models.Locations.Index.Request();
            request.UnifiedFilters = new global::Member.Base.Api.Models.Locations.Index.Request.UnifiedFiltersHash() { Hidden = false };
            var list = (await new LocationsController().IndexAsync(request)).Locations;

            // Entries with a ParentId are child locations and are dropped, so only roots remain.
            All = list.Where(x => !x.ParentId.HasValue).ToList();
            Current = All.Where(x => x.Id == Resolver.Resolve<Session>().CurrentUser.HomeLocationId).FirstOrDefault();
            // If the user's home location is not among the roots, or All is empty, the first root
            // not flagged hidden is used instead; Current stays null when there is none.
            if (Current == null)
            {
                Current = All.Where(x => !x.Hidden).FirstOrDefault();
            }
        }
    }
}
