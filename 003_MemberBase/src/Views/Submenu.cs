/*
 * Slide-up overlay of buttons. ShowAsync rebuilds the layout from Title and Entries, shows the
 * overlay, and animates the items up from below over 250 ms. Each button runs its entry's command
 * together with HideAsync, which slides the items back down and then hides the overlay.
 */
using System;
using Xamarin.Forms;
using App.Platform.Forms;
using System.Windows.Input;
using System.Collections.Generic;
using App.Platform.Commands;

namespace Member.Base.Views
{
    public class Submenu : Overlay
    {
        protected StackLayout itemsLayout = new StackLayout();
        public List<SubmenuItem> Entries { get; set; } = new List<SubmenuItem>();
        public string Title { get; set; }

        async public System.Threading.Tasks.Task ShowAsync()
        {
            // Children and itemsLayout are cleared, so a second call shows the entries once.
            Children.Clear();
            itemsLayout.Children.Clear();
            Children.Add(itemsLayout);
            if (!string.IsNullOrEmpty(Title))
            {
                itemsLayout.Children.Add(new Label
                {
                    Text = Title
                });
            }
            foreach (var item in Entries)
            {
                var children = itemsLayout.Children;
                // Pairing each entry's command with HideAsync in one CompositeCommand means
                // choosing any entry also closes the menu.
                children.Add(new Button
                {
                    Text = item.Title,
                    Command = new CompositeCommand(item.Command, new Command(HideAsync)),
                    StyleId = item.StyleId,
                    ClassId = item.ClassId
                });
            }

            Show();
            // Forces a layout pass so Height is measured before it is used as the starting offset.
            itemsLayout.ForceLayout();
            // Starts the items one full height below their resting place, and the next line slides
            // them up to 0.
            itemsLayout.TranslationY = itemsLayout.Height;
            await itemsLayout.TranslateTo(0, 0, 250);
        }

        /// <summary>
        /// Being async void, this cannot be awaited. Hide runs only after the slide-down finishes.
        /// </summary>
        async public void HideAsync()
        {
            await itemsLayout.TranslateTo(0, itemsLayout.Height, 250);
            Hide();
        }

        public class SubmenuItem
        {
            public SubmenuItem()
            {
            }

            public string Title { get; set; }
            public ICommand Command { get; set; }
            public string StyleId { get; set; }
            public string ClassId { get; set; }
        }
    }
}
