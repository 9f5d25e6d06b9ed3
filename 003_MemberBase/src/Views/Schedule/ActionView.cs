/*
 * Shows one button for the first action listed on a model and raises ActionRequested with that
 * model and action when tapped. The model's list is read through Kvc.GetPropertyValue with the
 * name "Actions", so T needs no common base type. UpdateView sets the caption, command parameter
 * and ClassId from that list. Locked swaps the button for a running spinner.
 */
using System;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Xamarin.Forms;
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.Occurrence;
using System.Linq;
using App.Platform.Utils;
using Member.Base.Exceptions;

namespace Member.Base.Views.Schedule
{
    public class ActionView<T> : StackLayout
    {
        protected Button ActionButton { get; set; }
        protected ActivityIndicator ActivityIndicator { get; set; }

        /// <summary>
        /// Maps each action to its button caption. UpdateView looks the caption up by indexer, so
        /// the first action must be a key here.
        /// </summary>
        private Dictionary<Member.Base.Api.Models.Serialize.Occurrence.Action, string> actionTranslations;

        public ActionView()
        {
            // The swiped row slides by WidthRequest, the width its action view is laid out in.
            WidthRequest = 80;
            this.actionTranslations = new Dictionary<Member.Base.Api.Models.Serialize.Occurrence.Action, string>
            {
                { Member.Base.Api.Models.Serialize.Occurrence.Action.Join, "JOIN" },
                { Member.Base.Api.Models.Serialize.Occurrence.Action.Cancel, "CANCEL" },
                { Member.Base.Api.Models.Serialize.Occurrence.Action.Leave, "LEAVE" },
                { Member.Base.Api.Models.Serialize.Occurrence.Action.Decline, "DECLINE" },
                { Member.Base.Api.Models.Serialize.Occurrence.Action.LateCancel, "LATE CANCEL" },
                { Member.Base.Api.Models.Serialize.Occurrence.Action.Wait, "WAIT" },
            };
            // The command casts its parameter back to T. That works because UpdateView stores the
            // occurrence itself as CommandParameter.
            this.ActionButton = new Button { Command = new Command(parameter => OnActionButtonClicked((T)parameter)) };
            // The spinner is always running, and only its visibility is toggled by Locked.
            this.ActivityIndicator = new ActivityIndicator { IsRunning = true, IsVisible = false };
            Children.Add(this.ActionButton);
            Children.Add(this.ActivityIndicator);
        }

        /// <summary>
        /// Locking blanks the caption and unlocking does not restore it. UpdateView has to run
        /// again to put the text back.
        /// </summary>
        public bool Locked
        {
            set
            {
                this.ActivityIndicator.IsVisible = value;
                this.ActionButton.IsVisible = !value;
                if (value)
                {
                    this.ActionButton.Text = string.Empty;
                }
            }
        }

        public void UpdateView(T occurrence)
        {
            var actions = Kvc.GetPropertyValue(occurrence, "Actions") as List<Member.Base.Api.Models.Serialize.Occurrence.Action>;
            // For Actions [LateCancel, Leave], the button reads "LATE CANCEL" and ClassId becomes
            // "LateCancel". An empty list sets ClassId "Readonly" and hides the button.
            if (actions.Count > 0)
            {
                var action = actions.First();
                this.ActionButton.Text = this.actionTranslations[action];
                this.ActionButton.CommandParameter = occurrence;

                this.ClassId = action.ToString();
                this.ActionButton.IsVisible = true;
            }
            else
            {
                this.ClassId = "Readonly";
                this.ActionButton.IsVisible = false;
            }
        }

        public event Action<T, Member.Base.Api.Models.Serialize.Occurrence.Action> ActionRequested;

        protected void OnActionButtonClicked(T sender)
        {
            var actions = Kvc.GetPropertyValue(sender, "Actions") as List<Member.Base.Api.Models.Serialize.Occurrence.Action>;
            // Reads Actions again at tap time and raises the first entry, which is the one
            // UpdateView captioned if the list has not changed since.
            this.ActionRequested(sender, actions.First());
        }
    }
}
