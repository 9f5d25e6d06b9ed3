/*
 * Describes a selector by tag name, ordered class list, id, attributes and an Immediate flag, and
 * tests it against a Xamarin.Forms element. Platform, Idiom and iPhone5 attributes are checked
 * first as device conditions, then the tag, id and classes. Score weights the parts so more
 * specific selectors rank higher. Value equality and a cached hash let selectors act as keys in
 * the stylesheet and node dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Utils;
using Xamarin.Forms;

namespace App.Platform.Forms.FSS {
	public class Selector {
		/// <summary>
		/// Filled on the first GetHashCode call and never reset, so properties must not change once
		/// the selector is used as a key.
		/// </summary>
		protected int? hashCode;

		public string TagName { get; set; } = string.Empty;
		public List<string> Classes { get; set; } = new List<string> ();
		public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string> ();
		public string Id { get; set; } = string.Empty;
		public bool Immediate { get; set; }

		/// <summary>
		/// Example: tag "Label", id "title", classes "big" and "bold" give 1 + 64 + 2 * 2 = 69.
		/// </summary>
		public long Score {
			get {
				return (string.IsNullOrEmpty (TagName) ? 0 : 1) +
					(string.IsNullOrEmpty (Id) ? 0 : 64) +
					Classes.Count * 2 +
					Attributes.Count * 2;
			}
		}

		/// <summary>
		/// A generic type name such as "List`1" becomes "List", so a tag name written without the
		/// arity still matches.
		/// </summary>
		protected string CropGenericTypenameSuffix (string typeName) {
			int index = typeName.IndexOf ('`');
			return index >= 0 ? typeName.Substring (0, index) : typeName;
		}

		public bool ElementMatches (Element element) {
			if (Attributes.ContainsKey ("Platform")) {
				string value = Attributes ["Platform"];
				// For example, [Platform=iOS] passes only when Device.OS prints as "iOS". An
				// element with none of these attributes skips straight to the tag, id and class
				// test.
				if (Device.OS.ToString() != value) {
					return false;
				}
			}
			if (Attributes.ContainsKey ("Idiom")) {
				string value = Attributes ["Idiom"];
				if (Device.Idiom.ToString () != value) {
					return false;
				}
			}
			if (Attributes.ContainsKey ("iPhone5")) {
				var device = XLabs.Ioc.Resolver.Resolve<IDevice> ();
				// Passes only on an iOS phone whose resolved IDevice reports a display of 640 by
				// 1136.
				if (Device.OS != TargetPlatform.iOS || Device.Idiom != TargetIdiom.Phone || device.DisplayHeight != 1136 || device.DisplayWidth != 640) {
					return false;
				}
			}

			// Id matching removes spaces from StyleId, and class matching looks for whole words in
			// ClassId, so class "big" matches "big title" but not "bigger".
			return (string.IsNullOrEmpty (TagName) || CropGenericTypenameSuffix (element.GetType ().Name) == TagName) && 
			       (string.IsNullOrEmpty (Id) || (element.StyleId ?? string.Empty).Replace (" ", string.Empty) == Id) &&
			       (Classes == null ? true : Classes.TrueForAll (name => (element.ClassId ?? string.Empty).Split (' ').Contains (name)));
		}

		/// <summary>
		/// Copies the class list and attribute dictionary, so the parser can extend a clone without
		/// changing the original. The cached hash is not copied.
		/// </summary>
		public Selector Clone () {
			return new Selector () {
				TagName = TagName,
				Classes = new List<string> (Classes),
				Id = Id,
				Immediate = Immediate,
				Attributes = new Dictionary<string, string> (Attributes)
			};
		}

		public override int GetHashCode () {
			if (hashCode == null) {
				// Joins classes in order and weights each part with a different multiplier.
				hashCode = (TagName == null ? 0 : TagName.GetHashCode ()) * 3 +
				(string.Join ("-", Classes).GetHashCode ()) * 5 +
				(Id == null ? 0 : Id.GetHashCode ()) * 7 +
				(Immediate ? 11 : 13) +
				(string.Join ("@", Attributes.Keys) + string.Join ("@", Attributes.Values)).GetHashCode() * 17;
			}
			return (int)hashCode;
		}

		/// <summary>
		/// Classes are compared in order, as the hash joins them.
		/// </summary>
		public override bool Equals (object obj) {
			if (obj == null) {
				return false;
			}
			if (!(obj is Selector)) {
				return false;
			}
			var other = obj as Selector;
			return Id == other.Id &&
				TagName == other.TagName &&
				Attributes.Count == other.Attributes.Count &&
				Immediate == other.Immediate &&
				Attributes.Keys.ToList ().TrueForAll (k => other.Attributes.ContainsKey (k) && other.Attributes[k] == Attributes[k]) &&
				Classes.SequenceEqual (other.Classes);
		}
	}
}
