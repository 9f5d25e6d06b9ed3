/*
 * Stores parsed styles as a tree in which each style maps selectors to its child styles. The root
 * style's map holds the top-level rules. Root and GetChildStyles both create an empty map on a
 * first lookup, so they never fail and also add tree entries.
 */
using System.Collections.Generic;
using App.Platform.Utils;
using Newtonsoft.Json.Linq;
using Formatting = Newtonsoft.Json.Formatting;
using Newtonsoft.Json;
using App.Platform.Forms.FSS.Stylesheets.JsonConverters;
using Xamarin.Forms;

namespace App.Platform.Forms.FSS {
	// A stylesheet is a trie of selectors and styles with inheritence and scoring
	public class Stylesheet {
		protected Style root;
		protected List<Style> styles = new List<Style> ();
		/// <summary>
		/// Children of each style, keyed by the selector written for them.
		/// </summary>
		protected Dictionary<Style, Dictionary<Selector, Style>> tree = new Dictionary<Style, Dictionary<Selector, Style>> ();

		public Stylesheet () {}

		public Dictionary<Selector, Style> Root {
			get {
				return GetChildStyles (root);
			}
		}

		public Dictionary<Selector, Style> GetChildStyles (Style style) {
			if (!tree.ContainsKey (style)) {
				tree [style] = new Dictionary<Selector, Style> ();
			}
			return tree [style];
		}
	}
}
