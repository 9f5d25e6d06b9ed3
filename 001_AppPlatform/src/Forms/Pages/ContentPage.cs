/*
 * Provides a base page that owns a horizontal toolbar layout, attaches it to the page as a child,
 * and builds a stylesheet-driven Styler during construction. Subclasses customise the page by
 * overriding the virtual hooks: SetupStyler, ReportAction, UpdateView and OnKeyboardShown. The iOS
 * members are no-op delegates that platform code can replace. SendCustomDisappearing lets callers
 * run the page's disappearing logic on demand and then notify listeners.
 */
using System;
using System.Collections.Generic;
using App.Platform.Forms.FSS;
using XLabs.Ioc;
using Xamarin.Forms;

namespace App.Platform.Forms.Pages
{
	public class ContentPage : Xamarin.Forms.ContentPage
	{	
		/// <summary>
		/// The toolbar is tagged with ClassId "Toolbar", and ToolbarElements returns its Children
		/// list, so adding to that list changes the toolbar itself.
		/// </summary>
		public ToolbarLayout ToolbarStackLayout = new ToolbarLayout () { ClassId = "Toolbar" , Orientation = StackOrientation.Horizontal };

		/// <summary>
		/// iOS Part
		/// </summary>
		public System.Action<Action> IOSAnimate = x => {};
		/// <summary>
		/// The iOS delegates default to empty bodies, so callers can invoke them without null
		/// checks until platform code assigns real ones.
		/// </summary>
		public System.Action IOSDisablePageGestureRecognizer = () => {};
		public System.Action IOSHideKeyboard = () => {};

        public ContentPage() 
        {
            this.ToolbarStackLayout.Parent = this;            
			
			// SetupStyler is virtual and called from the constructor, so an override runs before
			// the body of any derived constructor.
			SetupStyler ();

			this.ToolbarStackLayout.Parent = this;

			// The toolbar is not placed in Content, so OnChildAdded is called by hand to register
			// it as a child of the page.
			OnChildAdded (this.ToolbarStackLayout);

			// An empty back-button title means pages pushed on top of this one show no text beside
			// their back arrow.
			NavigationPage.SetBackButtonTitle (this, string.Empty);
        }

        public event EventHandler CustomDisappearing;
        /// <summary>
        /// OnDisappearing runs first, then CustomDisappearing is raised with empty args; with no
        /// subscribers only OnDisappearing runs.
        /// </summary>
        public void SendCustomDisappearing()
        {
            OnDisappearing();

            if (this.CustomDisappearing != null)
                this.CustomDisappearing(this, EventArgs.Empty);
        }

        public static readonly BindableProperty PageIconProperty = BindableProperty.Create<ContentPage, string> (p => p.PageIcon, string.Empty);
        public string PageIcon
        {
            get { return (string)GetValue(PageIconProperty); }
            set 
            {
                // The icon is applied before the value is stored; a value containing ".svg" leaves
                // Icon unchanged.
                SetIconFromPageIcon (value); 
                SetValue(PageIconProperty, value); 
            }
        }

        public static readonly BindableProperty ToolbarUpdateDummyProperty = BindableProperty.Create<ContentPage, int> (p => p.ToolbarUpdateDummy, 0);
        public int ToolbarUpdateDummy
        {
            get { return (int)GetValue (ToolbarUpdateDummyProperty); }
            // SetValue raises property-change notifications only when the new number differs from
            // the stored one.
            set { SetValue (ToolbarUpdateDummyProperty, value); }
        }

        public IList<View> ToolbarElements
        {
            get { return this.ToolbarStackLayout.Children; }
        }

        public Styler Styler { get; protected set;}
        protected virtual void SetupStyler()
        {
			// The Stylesheet comes from the XLabs IoC Resolver and is wrapped by Node.Create
			// before the Styler receives it.
			var stylesheet = Node.Create (Resolver.Resolve<FSS.Stylesheet> ());

			this.Styler = new Styler (this, stylesheet);
        }

        public virtual void ReportAction(string action)
        {
        }

        protected void SetIconFromPageIcon(string icon)
        {
			if (icon.Contains(".svg"))
			{				
			} 
			else 
			{
	            this.Icon = icon;
			}
        }

		public virtual void UpdateView()
		{
		}

		public float KeyboardHeight { get; set; }

		public virtual void OnKeyboardShown()
		{
		}

		public class ToolbarLayout : StackLayout
		{
			/// <summary>
			/// Exposes the layout's Measure call so code outside the layout can size the toolbar
			/// under explicit width and height constraints.
			/// </summary>
			public SizeRequest ComputeSizeRequest (double widthConstraint, double heightConstraint)
			{
				return Measure (widthConstraint, heightConstraint);
			}	
		}
    }
}
