/*
 * Builds the configuration Json from a list of parsed JObjects and reads the merged result from
 * Data. Later objects override earlier ones key by key and nested objects merge. A "$path" string
 * is replaced by the value at that path. "$include" copies another object's keys without
 * overriding the target's own. Device expressions are worked out from the IDevice in the global
 * resolver.
 */
using System.Collections.Generic;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Utils;
using Newtonsoft.Json.Linq;
using Xunit;
using Json = App.Platform.Forms.Configuration.Json;

namespace Member.Tests.Platform
{
	public class JsonConfigurationTests
	{
		/// <summary>
		/// A fixed device of 1080×1920 pixels at scale 3, which is 360×640 layout units.
		/// </summary>
		class Device : IDevice
		{
			public bool IsSimulator() => true;
			public int DisplayWidth => 1080;
			public int DisplayHeight => 1920;
			public double DisplayScale => 3;
		}

		[Fact]
		public void LaterJsonsWinAndNestedObjectsMerge()
		{
			var json = new Json(new List<JObject> {
				JObject.Parse("{ 'a': 1, 'nested': { 'x': 1, 'y': 1 } }"),
				JObject.Parse("{ 'a': 2, 'nested': { 'y': 2 } }"),
			});

			Assert.Equal(2, (int)json.Data["a"]);
			Assert.Equal(1, (int)json.Data["nested"]["x"]);
			Assert.Equal(2, (int)json.Data["nested"]["y"]);
		}

		[Fact]
		public void PathsAreSubstitutedAndIncludesKeepTheTargetsOwnKeys()
		{
			var json = new Json(new List<JObject> {
				JObject.Parse("{ 'colors': { 'main': '#FF0000' }, 'base': { 'size': 10, 'weight': 'bold' }, " +
					"'title': { 'color': '$colors.main', '$include': 'base', 'size': 20 } }"),
			});

			var title = json.Data["title"];
			Assert.Equal("#FF0000", (string)title["color"]);
			Assert.Equal(20, (int)title["size"]);
			Assert.Equal("bold", (string)title["weight"]);
		}

		[Fact]
		public void DeviceSizesAreComputedInLayoutUnitsAndRoundedToHalves()
		{
			var container = new Container();
			container.Register<IDevice>(new Device());
			// The global XLabs resolver is set to this container before the Json is built, so the
			// device is found there.
			XLabs.Ioc.Resolver.SetResolver(container.GetResolver());

			var json = new Json(new List<JObject> {
				JObject.Parse("{ 'width': '$device-width * 0.33', 'padding': \"'$device-width * 0.1, 5, device-height * 0.25'\" }"),
			});

			// 360 × 0.33 = 118.8, which rounds to the nearest half as 119.
			Assert.Equal(119.0, (double)json.Data["width"]);
			// 360 × 0.1 = 36, the plain 5 stays, and 640 × 0.25 = 160. The quoted list is worked
			// out part by part, even the part without a leading $, and joined with commas.
			Assert.Equal("36,5,160", (string)json.Data["padding"]);
		}
	}
}
