/*
 * Supplies the home page by reusing ModernHomePage as is.
 */
namespace Member.OBDAVO.Pages.Home
{
    using Xamarin.Forms;
    using App.Platform.Ioc.SimpleAdvancedInjector;

    [Provides(typeof(Base.Pages.Home.HomePage))]
    public class HomePage : Base.Pages.Home.ModernHomePage
    {
        public HomePage() : base()
        {
        }
    }
}
