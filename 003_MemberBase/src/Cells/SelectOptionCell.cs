/*
 * Form cell that shows a label and the title of the current choice and, when tapped, opens a
 * SelectOptionPage over the same options. The three property names tell both the cell and the page
 * which properties of each option hold its title, description and value. SelectedOption stores an
 * option's value, not the option itself, and the cell's text is looked up by matching that value
 * against OptionList. The page signals Done or Cancel through WaitForResult, and only Done writes
 * the choice back.
 */
using System;
using System.Collections.Generic;
using App.Platform;
using App.Platform.Forms;
using App.Platform.Utils;
using Member.Base.Pages;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Member.Base.Cells
{
	public class SelectOptionCell : App.Platform.Forms.ViewCell
	{
		/// <summary>
		/// Simple option shape whose Title, Value and Description can be named by the property-name
		/// settings.
		/// </summary>
		public class GenericOption<Type>
		{
			public string Title { get; set; }
			public Type Value { get; set; }
			public string Description { get; set; }
		}

		public IEnumerable<object> OptionList { get; set; }

		protected Label TitleLabel { get; set; }

		protected Label ValueLabel { get; set; }

		protected Image OptionalImage { get; set; }

		public string Label {
			set {
				TitleLabel.Text = value;
			}
			get {
				return TitleLabel.Text;
			}
		}

		public string TitlePropertyName { get; set; }

		public string DescriptionPropertyName { get; set; }

		public string ValuePropertyName { get; set; }

		/// <summary>
		/// A value set through a binding is routed through the SelectedOption setter, so the shown
		/// title follows bound changes too.
		/// </summary>
		public static readonly BindableProperty SelectedOptionProperty = BindableProperty.Create("SelectedOption", typeof(object), typeof(SelectOptionCell), null, BindingMode.TwoWay, propertyChanging: (bindable, oldValue, newValue) => {
			var cell = (SelectOptionCell)bindable;
			cell.SelectedOption = newValue;
		});

		public object SelectedOption {
			get {
				return GetValue(SelectedOptionProperty);
			}
			// OptionList and the property names must be set before this runs, since every option
			// is searched for a matching value.
			set {
				SetValue(SelectedOptionProperty, value);
				foreach(var option in OptionList) {
					// Values are compared with object.Equals; for options with values 1 and 2,
					// choosing 2 shows the second title. With no match the old text stays, and
					// with several matches the last one wins.
					if (object.Equals(option.GetPropertyValue(ValuePropertyName), value)) {
						// The title property must hold a string for this cast.
						ValueLabel.Text = (string)option.GetPropertyValue(TitlePropertyName);
					}
				}
			}
		}

		public SelectOptionCell (INavigation navigation)
		{
			TitleLabel = new Label { ClassId = "Title", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
			ValueLabel = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
			OptionalImage = new Image { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };
			var layout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(Device.OnPlatform(15, 0, 0), 0, 0, 0),
				Children = {
					TitleLabel,
					ValueLabel,
					OptionalImage
				}
			};
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += async (sender, e) => {
				// The page gets the cell's current list, choice and property names; the choice is
				// copied back only later.
				var optionView = new SelectOptionPage() {
					OptionList = OptionList,
					SelectedOption = SelectedOption,
					TitlePropertyName = TitlePropertyName,
					DescriptionPropertyName = DescriptionPropertyName,
					ValuePropertyName = ValuePropertyName
				};
				// Must run before the push so the page's template, tap handler and rows exist when
				// it shows.
				optionView.UpdateView();
				await navigation.PushAsync(optionView);
				// Waits until the page closes, then copies back the value chosen there on Done only.
				if (await optionView.WaitForResult()) {
					SelectedOption = optionView.SelectedOption;
				}
			};

			layout.GestureRecognizers.Add(tapGestureRecognizer);
			View = layout;
		}
	}
}
