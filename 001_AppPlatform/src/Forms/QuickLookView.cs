/*
 * A Xamarin.Forms view that exposes a bindable FilePath string, which defaults to null.
 */
using Xamarin.Forms;

namespace App.Platform.Forms
{
    public class QuickLookView : View
    {
        public QuickLookView()
        {
        }

        public string FilePath
        {
            get { return (string) GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        /// <summary>
        /// The FilePath property reads and writes this bindable entry, so bindings and code share
        /// one value.
        /// </summary>
        public static readonly BindableProperty FilePathProperty = 
            BindableProperty.Create("FilePath", typeof(string), typeof(QuickLookView), null);
    }
}
