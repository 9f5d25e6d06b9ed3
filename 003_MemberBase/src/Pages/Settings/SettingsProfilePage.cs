/*
 * Edits a profile. SetupUI fetches the profile Form from ProfileController and the countries from
 * CountriesController, then calls base.SetupUI. SetupControls builds one table section of cells
 * whose bindings read and write Model through the TableView's binding context, and the toolbar
 * Save button sends that same Model object back through UpdateAsync. Edits therefore land directly
 * in Model, with nothing copied between the cells and the request. When the update response lists
 * errors, only the first is shown, with its text looked up by the error's On and Type.
 */
using System;
using System.Collections.Generic;
using App.Platform.Forms.Controls;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Lookups;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Profile.Update;
using Member.Base.Api.Models.Serialize.Profile;
using Member.Base.Cells;
using Xamarin.Forms;
using EntryCell = Member.Base.Cells.EntryCell;
using TableView = App.Platform.Forms.Controls.TableView;

namespace Member.Base.Pages.Settings
{
    [ProvidesAttribute (typeof(SettingsProfilePage))]
    public class SettingsProfilePage : AsyncContentPage
    {
        public SettingsProfilePage ()
        {
        }

        /// <summary>
        /// Profile returned by ShowAsync; it is the binding context of every cell and the object
        /// that Save sends.
        /// </summary>
        public Member.Base.Api.Models.Serialize.Profile.Form Model {
            get;
            set;
        }

        /// <summary>
        /// Options for the country cell, which is configured to read Name, Description and Id from
        /// each item.
        /// </summary>
        public List<Member.Base.Api.Models.Serialize.Country.Index> CountriesList {
            get;
            set;
        }

        protected TableView TableView { get; set; }

        /// <summary>
        /// The two requests are awaited one after the other, and base.SetupUI is called only after
        /// both, so Model and CountriesList are filled before it runs.
        /// </summary>
        protected async override void SetupUI ()
        {
            var showResponse = await new ProfileController().ShowAsync();
            Form model = showResponse.User;

            Model = model;

            var countriesIndexResponse = await new CountriesController().IndexAsync();
            List<Member.Base.Api.Models.Serialize.Country.Index> countries = countriesIndexResponse.Countries;

            CountriesList = countries;

            base.SetupUI ();
        }

        protected override void SetupControls ()
        {
            Title = Localization.SettingsProfilePage.Title;

            NameAndAvatarCell nameAndAvatarCell = new NameAndAvatarCell {
                Placeholder = Localization.SettingsProfilePage.NamePlaceholder,
            };

            nameAndAvatarCell.View.StyleId = "Name And Avatar Cell";

            // SetBinding<Form> only names the Form property; the source is the BindingContext the
            // cells inherit from TableView, which is assigned at the end of this method.
            nameAndAvatarCell.NameEntry.SetBinding<Form>(Entry.TextProperty, m => m.Name);
            nameAndAvatarCell.SetBinding<Form>(NameAndAvatarCell.ImageProperty, m => m.Image.Url);

            EntryCell titleCell = new EntryCell {
                Label = Localization.SettingsProfilePage.TitleLabel,
                Placeholder = Localization.SettingsProfilePage.TitlePlaceholder,
            };

            titleCell.View.StyleId = "Title Cell";

            titleCell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.Title);

            // The three options map onto Form.Sex as true, false or null, so the nullable value
            // needs no separate not-declared flag.
            SelectOptionCell sexCell = new SelectOptionCell (Navigation) {
                Label = Localization.SettingsProfilePage.SexLabel,
                OptionList = new List<SelectOptionCell.GenericOption<Nullable<Boolean>>> {
                    new SelectOptionCell.GenericOption<Nullable<Boolean>> { Title = "Male", Value = true },
                    new SelectOptionCell.GenericOption<Nullable<Boolean>> { Title = "Female", Value = false },
                    new SelectOptionCell.GenericOption<Nullable<Boolean>> { Title = "Not declared", Value = null },
                },
                TitlePropertyName = "Title",
                ValuePropertyName = "Value",
            };

            sexCell.View.StyleId = "Gender Cell";

            sexCell.SetBinding<Form>(SelectOptionCell.SelectedOptionProperty, m => m.Sex);

            DatePickerCell dobCell = new DatePickerCell {
                Label = Localization.SettingsProfilePage.DateOfBirthLabel,
            };

            dobCell.View.StyleId = "Date Of Birth Cell";

            // Set before Dob arrives through the binding context assigned at the end of this
            // method, so the label is formatted without the weekday.
            dobCell.DateFormat = "dd MMMM yyyy";

            // DateProperty is two-way, so a date picked in the cell is written back to Model.Dob.
            dobCell.SetBinding<Form>(DatePickerCell.DateProperty, m => m.Dob);

            EntryCell mobileNoCell = new EntryCell {
                Label = Localization.SettingsProfilePage.MobileNumberLabel,
                Placeholder = Localization.SettingsProfilePage.MobileNumberPlaceholder,
            };

            mobileNoCell.View.StyleId = "Mobile No Cell";

            mobileNoCell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.MobileNo);

            EntryCell phoneNoCell = new EntryCell {
                Label = Localization.SettingsProfilePage.PhoneNumberLabel,
                Placeholder = Localization.SettingsProfilePage.PhoneNumberPlaceholder
            };

            phoneNoCell.View.StyleId = "Phone No Cell";

            phoneNoCell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.PhoneNo);

            EntryCell workNoCell = new EntryCell {
                Label = Localization.SettingsProfilePage.WorkNumberLabel,
                Placeholder = Localization.SettingsProfilePage.WorkNumberPlaceholder
            };

            workNoCell.View.StyleId = "Work No Cell";

            workNoCell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.WorkNo);

            EntryCell address1Cell = new EntryCell {
                Label = Localization.SettingsProfilePage.Address1Label,
                Placeholder = Localization.SettingsProfilePage.Address1Placeholder
            };

            address1Cell.View.StyleId = "Address 1 Cell";

            address1Cell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.Address1);

            EntryCell address2Cell = new EntryCell {
                Label = Localization.SettingsProfilePage.Address2Label,
                Placeholder = Localization.SettingsProfilePage.Address2Placeholder
            };

            address2Cell.View.StyleId = "Address 2 Cell";

            address2Cell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.Address2);

            EntryCell address3Cell = new EntryCell {
                Label = Localization.SettingsProfilePage.Address3Label,
                Placeholder = Localization.SettingsProfilePage.Address3Placeholder
            };

            address3Cell.View.StyleId = "Address 3 Cell";

            address3Cell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.Address3);

            EntryCell townCell = new EntryCell {
                Label = Localization.SettingsProfilePage.TownLabel,
                Placeholder = Localization.SettingsProfilePage.TownPlaceholder
            };

            townCell.View.StyleId = "Town Cell";

            townCell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.Town);

            EntryCell postcodeCell = new EntryCell {
                Label = Localization.SettingsProfilePage.PostcodeLabel,
                Placeholder = Localization.SettingsProfilePage.PostcodePlaceholder
            };

            postcodeCell.View.StyleId = "Postcode Cell";

            postcodeCell.ValueEntry.SetBinding<Form>(Entry.TextProperty, m => m.Postcode);

            // Reads CountriesList at construction, so the list must already be filled when
            // SetupControls runs.
            SelectOptionCell countryCell = new SelectOptionCell (Navigation) {
                Label = Localization.SettingsProfilePage.CountryLabel,
                OptionList = CountriesList,
                TitlePropertyName = "Name",
                DescriptionPropertyName = "Description",
                ValuePropertyName = "Id",
            };

            countryCell.View.StyleId = "Country Cell";

            // The selection is bound to Form.CountryId, and the cell is told to take each option's
            // Id as its value.
            countryCell.SetBinding<Form>(SelectOptionCell.SelectedOptionProperty, m => m.CountryId);
            
            // Cells appear in this list order in one section, and both TableRoot and TableSection
            // get empty titles.
            TableView = new TableView {
                Root = new TableRoot (string.Empty) {
                    new TableSection (string.Empty) {
                        nameAndAvatarCell,
                        titleCell,
                        sexCell,
                        dobCell,
                        mobileNoCell,
                        phoneNoCell,
                        workNoCell,
                        address1Cell,
                        address2Cell,
                        address3Cell,
                        townCell,
                        postcodeCell,
                        countryCell,
                    },
                },
            };

            // Assigned last so that every binding declared above resolves against Model at once,
            // with the cells taking the context through inheritance.
            TableView.BindingContext = Model;
        }

        protected override void SetupLayout ()
        {
            // The base layout runs first, and then Content is replaced with a stack that holds
            // only the table.
            base.SetupLayout ();

            Content = new StackLayout {
                Children = {
                    TableView,
                },
            };
        }

        protected override void SetupToolbar ()
        {
            // Command(Save) is given no can-execute predicate, so the button is always enabled.
            ToolbarElements.Add (new Button { 
                ClassId = "ToolbarSaveButton",
                Command = new Command (Save),
                Text = Localization.SettingsProfilePage.SaveButtonText,
            });
        }

        public async void Save ()
        {
            // The request carries the same Model instance the cells edit, so whatever the bindings
            // have written is what gets sent.
            Request request = new Request ();

            request.User = Model;

            Response response = await new ProfileController().UpdateAsync(request);

            // Feedback appears only when the Errors list is not empty; a successful update returns
            // without any message.
            if (response.User.Errors.Count > 0) {
                Member.Base.Api.Models.Serialize.Error.Index err = response.User.Errors [0];
                String errString = "Unkown error";

                try {
                    // Localized text is looked up first by the field the error is on and then by
                    // its type; if either lookup throws, the catch keeps the fallback text.
                    errString = Localization.SettingsProfilePage.Errors[err.On][err.Type];
                } catch { }

                await DisplayAlert("Error", errString, "OK");
            }
        }
    }
}
