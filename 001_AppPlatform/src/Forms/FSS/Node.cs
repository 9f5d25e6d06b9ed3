/*
 * Tracks which styles apply as a walk descends an element tree. A node made by Create holds the
 * stylesheet's top-level rules as potential styles. Each Derive call with a child element returns
 * a new node: its effective styles are the potential styles whose selectors match, plus matching
 * child rules of this node's effective styles, sorted by score. Its potential styles carry forward
 * every non-immediate selector. EffectiveStyle folds the effective list into one Style, and Static
 * freezes the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Utils;
using Xamarin.Forms;

namespace App.Platform.Forms.FSS {
	public class Node {
		protected Stylesheet stylesheet;
		protected List<Style> effectiveStyles = new List<Style>();
		/// <summary>
		/// Selectors that may still match this element or a descendant, each with the styles it
		/// brings. Selector compares by value, so rules with equal selectors share one list.
		/// </summary>
		protected Dictionary<Selector, List<Style>> potentialStyles = new Dictionary<Selector, List<Style>> ();

		public Node (Stylesheet stylesheet) {
			this.stylesheet = stylesheet;
		}

		public Node Static {
			get {
				return new StaticNode () {
					stylesheet = stylesheet,
					effectiveStyles = effectiveStyles,
					potentialStyles = potentialStyles
				};
			}
		}

		public Style EffectiveStyle {
			get {
				// Merges in list order, so after Derive's ascending sort the highest-scored styles
				// are merged last.
				var effectiveStyle = new Style ();
				foreach (var style in effectiveStyles) {
					effectiveStyle = effectiveStyle.Merge (style);
				}
				return effectiveStyle;
			}
		}

		/// <summary>
		/// Each top-level selector starts with a one-element list holding its style.
		/// </summary>
		public static Node Create (Stylesheet stylesheet) {
			return new Node (stylesheet) {
				potentialStyles = stylesheet.Root
					.Select (kvp => new KeyValuePair<Selector, List<Style>> (kvp.Key, new List<Style> { kvp.Value }))
					.ToDictionary (kvp => kvp.Key, kvp => kvp.Value)
			};
		}

		public virtual Node Derive (Element element) {
			var node = new Node (stylesheet);

			// Match effective rules
			foreach (var kvp in potentialStyles) {
				if (kvp.Key.ElementMatches (element)) {
					node.effectiveStyles.AddRange (kvp.Value);
				}
			}

			// Reevaluate extended rules
			foreach (var kvp in potentialStyles) {
				// Immediate ('>') selectors are not carried over, so they can match only the
				// element right below the rule's parent.
				if (!kvp.Key.Immediate) {
					if (!node.potentialStyles.ContainsKey (kvp.Key)) {
						node.potentialStyles [kvp.Key] = new List<Style> ();
					}
					node.potentialStyles [kvp.Key].AddRange (kvp.Value);
				}
			}

			// Apply the child styles of the current effective styles
			foreach (var style in effectiveStyles) {
				// Looks at this node's effective styles, not the new node's, so nested rules apply
				// one level below the element their parent rule matched.
				var subtree = stylesheet.GetChildStyles (style);
				foreach (var kvp in subtree) {
					if (kvp.Key.ElementMatches (element)) {
						// Match additional effective rules
						node.effectiveStyles.Add (kvp.Value);
					}
					if (!kvp.Key.Immediate) {
						// Add new extended rules
						if (!node.potentialStyles.ContainsKey (kvp.Key)) {
							node.potentialStyles [kvp.Key] = new List<Style> ();
						}
						node.potentialStyles [kvp.Key].Add (kvp.Value);
					}
				}
			}

			// Sort effective styles with regard to score
			node.effectiveStyles.Sort ((a, b) => a.Score.CompareTo (b.Score));

			// Return derived ("next") node
			return node;
		}

		#region Static Node
		protected class StaticNode : Node {
			public StaticNode () : base (null) {}
			/// <summary>
			/// Returns itself, so every descendant gets exactly the styles already captured.
			/// </summary>
			public override Node Derive (Element element) {
				return this;
			}
		}
		#endregion
	}
}
