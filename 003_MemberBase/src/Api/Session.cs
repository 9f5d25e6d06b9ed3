/*
 * Holds the signed-in user, club and club settings in one instance registered as a singleton
 * through the Provides attribute. It also keeps the shared clock's time zone in step with the
 * current club.
 */
using System;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;
using SQLite.Net.Attributes;
using Xamarin.Forms;
using XLabs.Ioc;
using Member.Base.Api.Models.Serialize.Club;
using NodaTime;

namespace Member.Base.Api
{
    [Provides(typeof(Session), Singleton = true)]
    public class Session
    {
        public Models.Serialize.User.Auth CurrentUser { get; protected set; }
        public Models.Serialize.Club.Auth CurrentClub { get; protected set; }
        public Models.Serialize.Club.Settings CurrentClubSettings { get; protected set; }

        public Session()
        { }

        /// <summary>
        /// Every argument defaults to null, so calling Update() with no arguments clears all three
        /// values and resets the clock to UTC.
        /// </summary>
        public void Update(Models.Serialize.User.Auth user = null, Models.Serialize.Club.Auth club = null, Models.Serialize.Club.Settings clubSettings = null)
        {
            CurrentUser = user;
            CurrentClub = club;
            CurrentClubSettings = clubSettings;

            // With no club the clock uses UTC; otherwise the club's TimeZone id is looked up in
            // the TZDB provider, which throws for an unknown id.
            Resolver.Resolve<App.Platform.Clock>().TimeZone
                = club == null ? DateTimeZone.Utc : DateTimeZoneProviders.Tzdb[club.TimeZone];
        }
    }
}
