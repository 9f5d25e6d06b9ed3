/*
 * Two layouts, one stack and one relative, that each add a tap gesture recognizer when they are
 * built and expose its Command, so a tap anywhere on the layout runs the assigned command.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Member.Base.Views
{
    public class CommandStackLayout : StackLayout
    {
        protected TapGestureRecognizer gestureRecognizer;

        public CommandStackLayout()
        {
            gestureRecognizer = new TapGestureRecognizer();
            this.GestureRecognizers.Add(gestureRecognizer);
        }

        /// <summary>
        /// Reads and writes the recognizer's own command, so a command assigned after construction
        /// still takes effect.
        /// </summary>
        public ICommand Command
        {
            get { return gestureRecognizer.Command; }
            set { gestureRecognizer.Command = value; }
        }
    }

    public class CommandRelativeLayout : RelativeLayout
    {
        protected TapGestureRecognizer gestureRecognizer;

        public CommandRelativeLayout()
        {
            gestureRecognizer = new TapGestureRecognizer();
            this.GestureRecognizers.Add(gestureRecognizer);
        }

        public ICommand Command
        {
            get { return gestureRecognizer.Command; }
            set { gestureRecognizer.Command = value; }
        }
    }
}
