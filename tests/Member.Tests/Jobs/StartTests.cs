/*
 * Starts a bare Phone without the App harness and checks the first page, then that Get Started
 * opens a login form with both entries, both buttons and no error.
 */
using Xunit;

namespace Member.Tests.Jobs
{
	public class StartTests
	{
		[Fact]
		public void TheAppStartsOnGettingStartedAndGetStartedShowsTheLoginPage()
		{
			var phone = new Phone.Phone();
			phone.Start();
			Assert.Contains("GettingStartedPage", phone.Screen());

			phone.Tap("Get Started");

			var screen = phone.Screen();
			Assert.Contains("LoginPage", screen);
			Assert.Contains("Entry <Your e-mail>", screen);
			Assert.Contains("Entry <Your password>", screen);
			Assert.Contains("Button [Sign In]", screen);
			Assert.Contains("Button [Forgot password?]", screen);
			Assert.DoesNotContain("! Error", screen);
		}
	}
}
