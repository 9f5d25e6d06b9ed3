/*
 * Builds the Android head's AppDomain with no arguments and checks, by simple assembly name, that
 * it reports the app and base assemblies and lists the platform and Android assemblies among all
 * the app's assemblies.
 */
using System.Linq;
using Xunit;

namespace Member.Tests.Android
{
	public class AppDomainTests
	{
		[Fact]
		public void TheAppsAssembliesAreFoundFromItsFolder()
		{
			var domain = new App.Platform.Android.Forms.AppDomain();

			Assert.Equal("Member.OBDAVO", domain.AppAssembly.GetName().Name);
			Assert.Equal("Member.Base", domain.BaseAssembly.GetName().Name);
			var names = domain.AppAssemblies.Select(assembly => assembly.GetName().Name).ToList();
			Assert.Contains("App.Platform", names);
			Assert.Contains("App.Platform.Android", names);
			Assert.Contains("Member.Base.Android", names);
		}
	}
}
