/*
 * Shows one tappable row per account from a login response and hands back the result of switching
 * to whichever account the user taps. SetLogin rebuilds the rows in accountsLayout, which
 * SetupLayout installs as the page content. Each row's tap command completes taskSource with the
 * switch-account response. Callers await WaitForResult to get that response, and the task stays
 * pending until a row is tapped.
 */
namespace Member.Base.Pages.Auth
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using Api;
    using Api.Controllers;
    using Api.Models.Sessions;
    using Api.Models.Serialize;
    using Base.Pages;
    using App.Platform;
    using XLabs.Ioc;
    using XLabs.Platform.Device;
    using Xamarin.Forms;
    using Cells;
    using Base;
    using Commands;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using XLabs.Forms.Controls;
    using Response = Api.Models.Sessions.Auth.Response;

    /// <summary>
    ///   Implements the page for choosing one of several accounts.
    /// </summary>
    [Provides(typeof(MultipleUserLoginPage))]
    public class MultipleUserLoginPage
        : Member.Base.Pages.ContentPage
    {
        /// <summary>
        /// Created once per page instance and never replaced, so once it completes, WaitForResult
        /// returns that same response on every later call.
        /// </summary>
        protected TaskCompletionSource<Response> taskSource;
        // Created with the page, before the base constructor lays it out.
        protected StackLayout accountsLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    StyleId = "AccountsLayout"
                };

        public MultipleUserLoginPage()
        {
            taskSource = new TaskCompletionSource<Response>();
        }

        public async Task<Response> WaitForResult()
        {
            return await taskSource.Task;
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            Content = accountsLayout;

      }
        /// <summary>
        /// Clears the previous rows first, so calling it again with a new response replaces the
        /// list rather than appending to it.
        /// </summary>
        public virtual void SetLogin(Response login)
        {
            accountsLayout.Children.Clear();
            // One row per entry in login.Users, in their order; an empty list leaves the page
            // blank.
            foreach(var user in login.Users)
            {
                var userStack = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new CircleImage
                            {
                                // An empty or missing image URL leaves the image without a source
                                // instead of building a Uri from it.
                                Source = string.IsNullOrEmpty(user.ImageUrl) ? null : ImageSource.FromUri(new Uri(user.ImageUrl)),
                                
                            },
                            
                            new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                                Children =
                                {
                                    new Label
                                    {
                                        // Null names and club names are shown as empty labels.
                                        Text = user.Name ?? string.Empty,
                                        VerticalOptions = LayoutOptions.CenterAndExpand
                                    },
                                    new Label
                                    {
                                        Text = user.ClubName ?? string.Empty,
                                        VerticalOptions = LayoutOptions.CenterAndExpand
                                    }
                                }
                            }
                            
                        }
                    };
                // The tap awaits SwitchAccountAsync before completing the task, so WaitForResult
                // resumes only after that call finishes.
                userStack.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command(async (param) =>
                        {
                            // Each row captures its own user, so the tap switches to the account
                            // shown in that row; only the first answer is taken.
                            taskSource.TrySetResult(await new SessionsController().SwitchAccountAsync(new Api.Models.Sessions.SwitchAccount.Request
                            {
                                UserId = user.Id
                            }));
                        }), 
                    });
                accountsLayout.Children.Add(userStack);
            }

            
        }
    }
}
