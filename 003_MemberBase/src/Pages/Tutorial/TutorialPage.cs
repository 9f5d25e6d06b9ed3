/*
 * A full-screen tutorial shows a logo, a carousel of localized pages and a row of page buttons
 * followed by a close button. SetupControls creates the controls and SetupLayout wires them up,
 * sizing each row against the parent. The close button, or a swipe made while the last page is
 * shown, completes taskSource. Callers await WaitForResult to learn that the tutorial was
 * dismissed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Platform.Forms;
using App.Platform.Forms.Pages;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Cells;
using Xamarin.Forms;
using XLabs.Ioc;
using ContentPage = App.Platform.Forms.Pages.ContentPage;
using CarouselView = App.Platform.Forms.CarouselView;

namespace Member.Base.Pages.Tutorial
{
    [Provides(typeof(TutorialPage))]
    public class TutorialPage : ContentPage
    {
        /// <summary>
        /// Created once per page instance, so after the first close every later WaitForResult call
        /// completes at once.
        /// </summary>
        protected TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();
        public List<Button> CarouselPageButtons { get; set; } = new List<Button>();

        public TutorialPage()
        {
            
        }

        public Image LogoImage { get; set; }
        public CarouselView Carousel { get; set; }
        public StackLayout CarouselControls { get; set; }
        public Button CloseButton { get; set; }

        protected override void SetupControls ()
        {
            LogoImage = new Image { ClassId = "Logo" };
            CloseButton = new Button { ClassId = "CloseTutorial", StyleId = "Close Tutorial Button", Command = new Command(CloseTutorial), };
            Carousel = new CarouselView 
            { 
                IndicatorStyle = CarouselView.IndicatorStyleEnum.None,
				ItemTemplate = new DataTemplate (() => Resolver.Resolve<TutorialCarouselPage>()),
            };
            CarouselControls = new StackLayout { ClassId = "CarouselControls" };

            // With the page as binding context, the carousel's SelectedIndex is bound to this
            // page's SelectedIndex property.
            Carousel.SetBinding (CarouselView.SelectedIndexProperty, "SelectedIndex");
            Carousel.BindingContext = this;

        }

        public int SelectedIndex {
            get {
                return selectedIndex;
            }
            set {
                selectedIndex = value;
                // The callback reads the field when it runs, not the value passed in, so if the
                // setter is called twice in quick succession both callbacks apply the latest
                // index. For example, index 2 with four buttons gives button 2 the ClassId
                // "Selected" and clears the other three.
                Device.BeginInvokeOnMainThread(()=>{
                    for (int i = 0; i < CarouselPageButtons.Count; i++) {
                        CarouselPageButtons[i].ClassId = selectedIndex == i ? "Selected" : string.Empty;
                    }
                });
            }
        }

        int selectedIndex;

        protected override void SetupLayout ()
        {

			Carousel.ItemsSource = Localization.TutorialPage.Pages;

            for (int i = 0; i < Carousel.ItemsSource.Count; i++) {
                // Gives each command its own copy of the index; capturing the loop variable would
                // make every button select the same page.
                int scopedI = i;
                CarouselPageButtons.Add (new Button {
                    Command = new Command (() => {
                        Carousel.SelectedIndex = scopedI;
                    })
                });

            }
            foreach (var b in CarouselPageButtons) {
                CarouselControls.Children.Add (b);
            }
            // The close button is added after the page buttons, so it sits at the end of the row.
            CarouselControls.Children.Add (CloseButton);
            // Sets the first button's ClassId to "Selected" before the user interacts.
            SelectedIndex = 0;

            StackLayout buttonsContainer = new StackLayout {
                Children = {
                    CarouselControls
                }
            };

            int logoHeight = 100;
            int carouselControlHeight = 70;

            var gestureView = new GestureView {
                Content = Carousel,
            };
            // The swipe direction is not checked, so any swipe on the last page closes the
            // tutorial.
            gestureView.Swiped += (sender, e) => {
                if (SelectedIndex == Carousel.ItemsSource.Count - 1) {
                    CloseTutorial ();
                }
            };

            // The logo sits at y 50 and is 100 high, the carousel fills the space between the logo
            // and the controls, and the controls take the bottom 70. With a parent height of 800,
            // the carousel is 580 high and the controls start at y 730.
            this.Content = new RelativeLayout {
                Children = {
                    {
                        LogoImage,
                        Constraint.RelativeToParent (parent => 0),
                        Constraint.RelativeToParent (parent => 50),
                        Constraint.RelativeToParent (parent => parent.Width),
                        Constraint.RelativeToParent (parent => logoHeight)
                    },
                    {
                        gestureView
                        ,Constraint.RelativeToParent (parent => 0)
                        ,Constraint.RelativeToParent (parent => 50 + logoHeight)
                        ,Constraint.RelativeToParent (parent => parent.Width)
                        ,Constraint.RelativeToParent (parent => parent.Height - 50 - logoHeight - carouselControlHeight)
                    },
                    {
                        buttonsContainer,
                        Constraint.RelativeToParent (parent => 0),
                        Constraint.RelativeToParent (parent => parent.Height - carouselControlHeight),
                        Constraint.RelativeToParent (parent => parent.Width),
                        Constraint.RelativeToParent (parent => carouselControlHeight)
                    }
                }
            };

        }

        protected void CloseTutorial ()
        {
            // TrySetResult ignores repeated closes, so pressing close and then swiping does not
            // throw.
            taskSource.TrySetResult (true);
        }

        public async Task<bool> WaitForResult ()
        {
            return await taskSource.Task;
        }
    }
}
