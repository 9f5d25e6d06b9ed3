/*
 * Defines this app's side menu as one fixed list of items, shown in array order.
 */
namespace Member.OBDAVO.Pages.Menu
{
	using Base.Pages.Services;
	using Base.Pages.Feedback;
	using Base.Pages.ServicePackage;
	using Base.Pages.Home;
	using Base.Pages.Settings;
	using Base.Pages.Workouts;
	using Base.Pages.Announcement;
	using Base.Pages.Stopwatch;
	using App.Platform.Forms;
	using App.Platform.Ioc.SimpleAdvancedInjector;
	using XLabs.Ioc;
	using Base.Pages.Schedule;
	using Base.Pages.Menu;

	[Provides(typeof(Base.Pages.Menu.MenuPage))]
	public class MenuPage : Base.Pages.Menu.MenuPage
	{
		public MenuPage () : base()
		{
		}

		/// <summary>
		/// Replaces the base menu items wholesale; the base SetupMenuItems is not called.
		/// </summary>
		protected override void SetupMenuItems()
		{
			//MENU LIST
			this.List.ItemsSource = new Item[]
			{
				new PageItem<HomePage>()
				{
					Title = this.Localization.HomePage.Title,
				},
				this.PageItemWithServiceCategories<ClubSchedulePage>(Base.Api.Models.Serialize.MobileApplicationSection.Section.Timetable, this.Localization.SchedulePage.ClubScheduleTitle),
				this.PageItemWithServiceCategories<Base.Pages.Trainers.TrainersPage>(Base.Api.Models.Serialize.MobileApplicationSection.Section.Trainers, this.Localization.TrainersPage.Title),
				this.PageItemWithServiceCategories<ServicesPage>(Base.Api.Models.Serialize.MobileApplicationSection.Section.Services, this.Localization.ServicesPage.Title),
				this.PageItemWithServiceCategories<ServicePackagesPage>(Base.Api.Models.Serialize.MobileApplicationSection.Section.Packages, this.Localization.ServicePackagesPage.Title),
				new PageItem<MySchedulePage>()
				{
					Title = this.Localization.SchedulePage.MyScheduleTitle
				},
				new PageItem<ClientServicePackagesPage>()
				{
					Title = this.Localization.ClientServicePackagesPage.Title
				},
				new PageItem<AnnouncementsPage>()
				{
					Title = this.Localization.AnnouncementsPage.Title
				},
				new PageItem<WorkoutsPage>()
				{
					Title = this.Localization.WorkoutsPage.Title
				},
				new PageItem<StopwatchPage>()
				{
					Title = this.Localization.StopwatchPage.Title
				},
				new PageItem<FeedbackPage>()
				{
					Title = this.Localization.FeedbackPage.Title
				},
				new PageItem<SettingsPage>()
				{
					Title = string.Empty,
					Image = "Images/Buttons/Cog.svg",
					StyleId = "Settings Button"
				},
			};
		}
	}
}
