/*
 * Sends app usage events to Google Analytics. The constructor stores the Android context and runs
 * Configure, which uses the resolved app configuration to build a tracker with its ID, version and
 * name. ReportAction then sends each action through that tracker as an event.
 */
using Android.Gms.Analytics;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using XLabs.Ioc;

namespace Member.Base.Android.Analytics
{
    public class Tracker : Member.Base.Analytics.Tracker
    {
        protected global::Android.Gms.Analytics.Tracker tracker;
        protected GoogleAnalytics googleAnalytics;
        protected Context context;

        public Tracker(Context context)
        {
            this.context = context;
            Configure();
        }

        protected override void Configure()
        {
            // With no context, no tracker is built, so ReportAction needs a non-null context at
            // construction.
            if (context == null)
            {
                return;
            }

            var configuration = Resolver.Resolve<Member.Base.Api.Configuration>();
            
            googleAnalytics = GoogleAnalytics.GetInstance(context);
            googleAnalytics.SetLocalDispatchPeriod(5);

            tracker = googleAnalytics.NewTracker(configuration.GoogleAnalyticsId);

            tracker.SetAppVersion(configuration.Version);
            tracker.SetAppName(configuration.App);
        }

        public override void ReportAction(string action)
        {
            var builder = new HitBuilders.EventBuilder();
            builder.SetCategory("Flow");
            builder.SetAction(action);
            builder.SetLabel("Action");
            tracker.Send(builder.Build());
        }
    }
}
