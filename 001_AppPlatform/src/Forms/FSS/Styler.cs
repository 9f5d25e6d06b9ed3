using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using App.Platform.Forms.Pages;

namespace App.Platform.Forms.FSS
{
	public class Styler
	{
        /// <summary>
        /// Contains the matching nodes for controls which are needed to resolve the style
        /// </summary>
		protected Element rootElement;
		protected Node rootNode;

		// set to true if we don't want style updates when an element is added, removed or changed
		protected bool paused = false;

		/// <summary>
		/// A change to any of these properties drops the cache and restyles the sender's subtree;
		/// other property changes are ignored.
		/// </summary>
		protected HashSet<string> PropertiesAffectingStyles = new HashSet<string>{"StyleId", "ClassId", "Header", "Footer", "IsVisible"};
		protected Dictionary<Guid,Node> nodeCache = new Dictionary<Guid,Node>();

		// protection so we don't mess with other's styles
		protected HashSet<Guid> myStyledNodes = new HashSet<Guid>();

		/// <summary>
		/// Thrown when the walk up the tree hits a null parent; RestyleSubtree catches it, leaves
		/// that element unstyled and still styles its children.
		/// </summary>
		class OrphanNodeException : Exception
		{
			public OrphanNodeException() : base()
			{
			}

		}

		public Styler(Element rootElement, Node rootNode)
		{
			this.rootElement = rootElement;
			this.rootNode = rootNode;

			// set up the events
			SetupEvents();

			// Runs the discovery once on the root so that elements present before the handler was
			// attached get styled too.
			OnDescendantAdded(null, new ElementEventArgs(rootElement));
		}

		public void Pause(Action action)
		{
			paused = true;
			// If action throws, paused stays true and later DescendantAdded events are ignored.
			action();
			paused = false;
		}


		internal void ReplaceStylesheet(Node rootNode)
		{
			this.rootNode = rootNode;
		    // Cached nodes come from the old stylesheet and must go before restyling.
		    nodeCache.Clear();
			RestyleSubtree(rootElement);

		    var page = rootElement as Xamarin.Forms.ContentPage;
            if (page != null)
                RestyleSubtree(page.Content);
		}

		protected void SetupEvents()
		{
			rootElement.DescendantAdded += OnDescendantAdded;
		}


		/// <summary>
		/// Static, so an element found by one Styler is skipped by every other one and never gets a
		/// second PropertyChanged handler.
		/// </summary>
		static protected HashSet<Guid> styledNodes = new HashSet<Guid>();

		public void OnDescendantAdded(Object sender, ElementEventArgs args)
		{
			if(paused)
				return;

			DiscoverNestedElements(args.Element);
		}

		protected void DiscoverNestedElements(Element element)
		{
			// Elements are visited once, so handlers are not stacked when the same element is
			// added again.
			if(styledNodes.Contains(element.Id))
				return;

			styledNodes.Add(element.Id);

			// set an event watcher for id changes
			(element as INotifyPropertyChanged).PropertyChanged += OnPropertyChanged;

			ILayoutController layout = element as ILayoutController;

			if(element is ViewCell)
			{
				// A ViewCell is not a layout itself; its View's children are walked instead.
				layout = ((element as ViewCell).View as ILayoutController);
			}

			if(element is ListView)
			{
				var list = element as ListView;
				if(list.Header is Element)
				{
					DiscoverNestedElements(list.Header as Element);
				}

				if(list.Footer is Element)
				{
					DiscoverNestedElements(list.Footer as Element);
				}
			}

			if(layout != null)
				foreach(var child in layout.Children)
				{
					DiscoverNestedElements(child);
				}


            var page = element as Pages.ContentPage;
            if (page != null)
				DiscoverNestedElements(page.ToolbarStackLayout);

			// Children are discovered and styled before the parent's own RestyleSubtree styles the
			// whole subtree again.
			RestyleSubtree(element);
		}

		protected void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if(!PropertiesAffectingStyles.Contains(args.PropertyName))
				return;

			RemoveNodeFromCache(sender as Element);

			RestyleSubtree(sender as Element);
		}

		// restyle
		public void RestyleSubtree(Element subTreeRoot)
		{
			var isListCell = subTreeRoot is ViewCell;

			ILayoutController parent = subTreeRoot as ILayoutController;
			if (isListCell)
			{
			    var listViewCell = subTreeRoot as ViewCell;
				parent = (listViewCell.View as ILayoutController);
				subTreeRoot = listViewCell.View;
			}

			try
			{
				var styleNode = ComputeStyleNodeFor(subTreeRoot);
				styleNode.EffectiveStyle.Apply(subTreeRoot);
			}
			catch(OrphanNodeException)
			{
			}

			if(parent != null)
				foreach(var child in parent.Children)
				{
					RestyleSubtree(child);
				}

            var page = subTreeRoot as Pages.ContentPage;
            if (page != null)
				RestyleSubtree(page.ToolbarStackLayout);

		}

		// traverse the hierarchy up to compute the style node
		protected Node ComputeStyleNodeFor(Element element)
		{
			if(element == null)
				throw new OrphanNodeException();

			if (element == rootElement)
			{
				return rootNode.Derive(element);
			}

		    // A nested page with its own Styler takes its style from that Styler's stylesheet
		    // instead of this one's.
		    if (element is Pages.ContentPage && ((Pages.ContentPage)element).Styler != null)
			{
				// Special case: The corresponding rootNode for the rootElement
				// can be specified directly, please use due care!
				Styler styler = ((Pages.ContentPage)element).Styler;
				return styler.rootNode.Derive(styler.rootElement);
			}

		    var contentPage = rootElement as Xamarin.Forms.ContentPage;
            if (contentPage != null && contentPage.Content == element)
            {
                // special case: the root element is the element which contains the ContentPage.Content.
                return rootNode.Derive(rootElement).Derive(element);
            }

            if (nodeCache.ContainsKey(element.Id))
				return nodeCache[element.Id];


            Element parent = element.Parent;
			if(element is ViewCell)
				parent = (element as ViewCell).ParentListView ?? element.Parent;

			var node = ComputeStyleNodeFor(parent).Derive(element);
			nodeCache[element.Id] = node;

			return node;
		}


		protected void RemoveNodeFromCache(Element element)
		{
            nodeCache.Clear(); // must be done, i.e. when a sibling node changes its classid, than also the class of the sibling and all its children is changed. That must be updated!
		}
	}
}
