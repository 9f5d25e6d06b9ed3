using App.Platform.Forms;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize.Occurrence;
using XLabs.Ioc;
using Member.Base.Headers.GroupingCollections;
using Member.Base.Api.Models.Serialize.TimeSlot;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Member.Base.Api;

namespace Member.Base.Headers
{
    /// <summary>
    /// Creates a view cell containing contents
    /// </summary>
    public class TextHeader : App.Platform.Forms.ViewCell
    {
        public Label Label { get; set; } = new Label();

        /// <summary>
        /// Initializes a new instance of the <see cref="TextHeader"/> class. Sets the cell's view to a layout holding the label.
        /// </summary>
        public TextHeader() : base()
        {
            View = new StackLayout
            {
                Children =
                {
                    Label,
                }
            };
        }

        /// <summary>
        /// Updates the cell with the model
        ///
        /// Format based on model type.
        /// </summary>
        /// <param name="model"></param>
        protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

            // These checks are not chained with else. Only one can match, because the generic
            // types differ. A model of any other type leaves the label's earlier text in place.
            if (model is Day<Api.Models.Serialize.Occurrence.Index>)
            {
                Day<Api.Models.Serialize.Occurrence.Index> day = model as Day<Api.Models.Serialize.Occurrence.Index>;
                Label.Text = day.Date.ToString(Resolver.Resolve<Localization>().SchedulePage.HeaderFormat, null);
            }

            if (model is Day<Api.Models.Serialize.ClientServicePackage.Index>)
            {
                Day<Api.Models.Serialize.ClientServicePackage.Index> day = model as Day<Api.Models.Serialize.ClientServicePackage.Index>;
                // The club name is joined straight to the formatted date with no separator, so any
                // spacing must come from the format string. This throws if the session has no
                // current club.
                Label.Text = Resolver.Resolve<Api.Session>().CurrentClub.Name + day.Date.ToString(Resolver.Resolve<Localization>().ClientServicePackagesPage.HeaderFormat, null);
            }

            if (model is Day<Api.Models.Serialize.TimeSlot.Index>)
            {
                Day<Api.Models.Serialize.TimeSlot.Index> day = model as Day<Api.Models.Serialize.TimeSlot.Index>;
                Label.Text = day.Date.ToString(Resolver.Resolve<Localization>().SchedulePage.HeaderFormat, null);
            }
        }
    }
}
