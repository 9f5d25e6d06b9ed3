/*
 * Full-screen picker that lists options, highlights the one whose value equals SelectedOption and
 * lets a tap move the highlight. Done or Cancel pops the page and completes a one-shot task, which
 * a caller awaits through WaitForResult. SelectedOption holds the chosen option's value, as read
 * through ValuePropertyName.
 */
namespace Member.Base.Pages
{
	using App.Platform.Utils;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using Member.Base.Pages;
	using Member.Base.Cells;

	public class SelectOptionPage : AsyncBaseListViewPage<OptionCell>
	{
		/// <summary>
		/// Completes once per page, so Close may run only once; a second SetResult throws.
		/// </summary>
		protected TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();

		public SelectOptionPage ()
		{
		}

		public IEnumerable<object> OptionList { get; set; }

		public object SelectedOption { get; set; }

		public string TitlePropertyName { get; set; }

		public string DescriptionPropertyName { get; set; }

		public string ValuePropertyName { get; set; }

		protected override void SetupUI()
		{
			base.SetupUI();

			Title = "SELECT OPTION PAGE";
			ListView.SeparatorVisibility = SeparatorVisibility.Default;
		}

		public override void UpdateView()
		{
			base.UpdateView();

			// Cells are built with the property names that are set when UpdateView runs.
			ListView.ItemTemplate = new DataTemplate(() => {
				return new OptionCell(TitlePropertyName, DescriptionPropertyName);
			});
			ListView.ItemTapped += (sender, e) => {
				// Keeps the tapped option's value, not the wrapper or the option.
				SelectedOption = ((OptionWithSelectedStatus)e.Item).Option.GetPropertyValue(ValuePropertyName);
				// Rebuilding the rows recomputes each Selected flag, so the highlight moves to the
				// tapped row.
				ReloadListView();
			};
			ReloadListView();
		}

		protected void ReloadListView()
		{
			// Each option is wrapped with a Selected flag; with values 1, 2 and 3 and
			// SelectedOption 2, only the second row is flagged.
			var options = OptionList
				.Select(option => new OptionWithSelectedStatus {
					Option = option,
					Selected = object.Equals(option.GetPropertyValue(ValuePropertyName), SelectedOption) })
				.ToList();
			ListView.ItemsSource = options;
		}

		protected override void SetupToolbar()
		{
			// Done answers true, so the last tapped option is kept; Cancel answers false.
			var doneButton = new Button() {
					Command = new Command(() => Close(true)),
					Text = "Done"
				};
			var cancelButton = new Button () {
				Command = new Command (() => Close(false)),
				Text = "Cancel"
			};

			ToolbarElements.Add(doneButton);
			ToolbarElements.Add(cancelButton);
		}

		protected void Close(bool result)
		{
			// The pop is not awaited, so the result is set without waiting for the page to leave.
			Navigation.PopAsync();
			taskSource.SetResult(result);
		}

		public async Task<bool> WaitForResult()
		{
			// Done gives true and Cancel gives false.
			var result = await taskSource.Task;
			return result;
		}

		public class OptionWithSelectedStatus {
			public object Option { get; set; }
			public bool Selected { get; set; }
		}
	}
}
