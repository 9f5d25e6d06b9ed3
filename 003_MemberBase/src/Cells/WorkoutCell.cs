/*
 * Shows a workout's title and a star button in a list cell, and lets the user star or unstar the
 * workout. SetupUI builds the views. OnModelUpdated fills them from the Index model. Both it and
 * the star click go through UpdateStyles, which sets the cell's ClassId and the button's StyleId
 * from Starred and Visibility.
 */
using System;
using App.Platform.Api;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.Workout;
using Xamarin.Forms;

namespace Member.Base.Cells
{
   [Provides(typeof(WorkoutCell))]
   public class WorkoutCell : App.Platform.Forms.ViewCell
   {
      public WorkoutCell()
      {
      }

      public Button StarButton { get; set; }
      public App.Platform.Forms.Controls.LoadingStackLayout LoadingLayout { get; set; }

      protected override void SetupUI()
      {
         NameLabel = new Label();

         StarButton = new Button
         {
            Command = new Command(StarButtonClick)
         };


         LoadingLayout = new App.Platform.Forms.Controls.LoadingStackLayout
         {
            Children =
            {
               StarButton
            }
         };


         View = new StackLayout
         {
            Children =
            {
               NameLabel,
               LoadingLayout
            }
         };
      }

      protected void UpdateStyles(Index workout)
      {
         // ClassId is rebuilt from empty on every call, so a starred private workout gets "
         // Starred Private" and an unstarred public one gets an empty string.
         ClassId = string.Empty;

         if (workout.Starred)
         {
            ClassId += " Starred";
         }

         if (workout.Visibility == Index.VisibilityEnum.Private)
         {
            ClassId += " Private";
         }

         if (StarButton != null)
         {
            StarButton.StyleId = workout.Starred ? "Filled Star Button" : "Empty Star Button";
         }
      }

      protected override void OnModelUpdated(object model)
      {
         var workout = model as Index;

         NameLabel.Text = workout.Title;

         UpdateStyles(workout);
      }

      protected async void StarButtonClick()
      {
         var workout = Model as Index;
         // The flag is flipped on the model before the request is sent, and styles are redrawn
         // only after the LoadingLayout task completes.
         workout.Starred = !workout.Starred;

         await this.LoadingLayout.WaitForTask(
            new Api.Controllers.Tags.StarsController()
               .StarWorkout(workout.Id, workout.Starred)
         );

         UpdateStyles(workout);
      }
   }
}
