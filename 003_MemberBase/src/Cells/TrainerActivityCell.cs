/*
 * Row for one trainer activity: SetupUI builds a name label beside an arrow image, and each model
 * update shows the activity's service title.
 */
using System;
using App.Platform.Forms;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize.TrainerActivity;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Cells
{
    [Provides(typeof(TrainerActivityCell))]
    public class TrainerActivityCell : App.Platform.Forms.ViewCell
    {
        protected override void SetupUI()
        {
            NameLabel = new Label();

            View = new StackLayout
            {
                Children = { NameLabel, GetArrowImage() } 
            };
        }
            
        protected override void OnModelUpdated(object model)
        {
            // The model is treated as a trainer activity Index, and its Service title fills both
            // the label text and the row's StyleId.
            var service = model as Index;

            NameLabel.Text = service.Service.ServiceTitle;
            View.StyleId = service.Service.ServiceTitle;
        }
    }
}
