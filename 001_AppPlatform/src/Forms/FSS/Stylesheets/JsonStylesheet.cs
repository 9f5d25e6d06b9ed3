/*
 * Builds a stylesheet from a JSON object. Each object deserializes into a Style, and each property
 * whose value is a nested object becomes a child rule whose name is parsed as a selector. Parsing
 * recurses depth-first: it registers every style and links it under its parent's child map, or
 * under the enclosing map for '&' rules. It then scores the style from its own selector and its
 * nesting depth.
 */
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Forms.FSS.Stylesheets.JsonConverters;

namespace App.Platform.Forms.FSS.Stylesheets {
	public class JsonStylesheet : Stylesheet {
		/// <summary>
		/// Optional '&gt;' or '&amp;' prefix, then tag, #id, .classes and a bracketed attribute
		/// list, as in "Label#title.big[Platform=iOS]". A name that does not fit leaves every group
		/// unmatched, giving an empty selector that matches any element.
		/// </summary>
		protected Regex ChildRegEx = new Regex (@"^(?<Nest>[>&])?(?<TagName>\w+)?(?<Id>#\w+)?(?<ClassNames>\.[\.\w]+)?(?<Attributes>\[.+\])?$", RegexOptions.CultureInvariant);

		public JsonStylesheet (JObject json) {
			// The root is parsed at level 0 with an empty selector and no enclosing map.
			root = ParseJson (json, 0, new Selector (), null);
		}

		protected Style ParseJson (JObject json, int level, Selector parentSelector = null, Dictionary<Selector, Style> subTree = null) {
			var style = json.ToObject<Style> (new JsonSerializer (){ Converters = { new ColorConverter (), new ThicknessConverter (),new LayoutOptionsConverter() } });
			var childStyles = json.Properties ().Where (property => property.Value is JObject).ToList ();

			// Add self
			styles.Add (style);

			// Recursively add its child styles
			foreach (var property in childStyles) {
				var childSelector = new Selector ();

				// Detect relationship between the parent and child
				string propertyName = property.Name.Replace (" ", string.Empty);
				// A name starting with '&' begins from a clone of the parent's selector, so
				// "&.big" under "Label" yields tag Label with class big.
				var immediate = propertyName.StartsWith ("&");
				if (immediate) {
					propertyName = propertyName.Substring (1);
					childSelector = parentSelector.Clone ();
				}

				// Compose a selector from the property name
				var patternMatch = ChildRegEx.Match (propertyName);
				if (patternMatch.Groups["TagName"].Success) {
					childSelector.TagName = patternMatch.Groups ["TagName"].Value;
				}
				if (patternMatch.Groups["ClassNames"].Success) {
					childSelector.Classes.AddRange (patternMatch.Groups["ClassNames"].Value.Split (new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries));
				}
				if (patternMatch.Groups["Id"].Success) {
					childSelector.Id = patternMatch.Groups ["Id"].Value.Substring (1);
				}
				if (patternMatch.Groups["Nest"].Success) {
					childSelector.Immediate = patternMatch.Groups ["Nest"].Value == ">";
				}
				if (patternMatch.Groups ["Attributes"].Success) {
					string value = patternMatch.Groups["Attributes"].Value;
					value = value.Substring (1, value.Length - 2);
					// "[Platform=iOS,Idiom=Phone]" loses its brackets and is split on commas. The
					// key is the text before the first '=' and the value the text after the last
					// '='; for a duplicate key the first pair wins.
					childSelector.Attributes = value.Split(',').GroupBy(pair => pair.Split('=').First ()).ToDictionary(g => g.Key, g => g.First().Split('=').Last());
				}

				// Build a tree out of these key-value pairs of selectors and styles
				// so that we can use them later when drawing an element
				var childSubTree = subTree;
				// '&' rules are stored in the same map as their parent, making them siblings
				// rather than children. At the root the enclosing map is null, so the style's own
				// map is used.
				if (!immediate || childSubTree == null) {
					childSubTree = GetChildStyles (style);
				}
				childSubTree [childSelector] = ParseJson (property.Value as JObject, level + 1, childSelector.Clone (), childSubTree);
			}

			// Calculate score to resolve conflicting styles
			style.Score = parentSelector.Score + (2L << level);

			return style;
		}
	}
}
