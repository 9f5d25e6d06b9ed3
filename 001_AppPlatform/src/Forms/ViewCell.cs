/*
 * Base list cell that binds its binding context to a Model property and passes each non-null model
 * to a subclass hook.
 */
using Xamarin.Forms;

namespace App.Platform.Forms
{
    public class ViewCell : Xamarin.Forms.ViewCell
    {
        /// <summary>
        /// The changing callback pushes each new bound value through the Model setter, which is
        /// what makes OnModelUpdated run on binding changes.
        /// </summary>
        public static BindableProperty ModelProperty = BindableProperty.Create("Model", typeof(object), typeof(ViewCell), null,
                                                           BindingMode.TwoWay, propertyChanging: (bindable, oldValue, newValue) =>
            {
                var cell = (ViewCell)bindable;
                cell.Model = newValue;
            });

        public Label NameLabel { get; set; }

        public Image ArrowImage { get; set; }

        internal ListView ParentListView;

        internal AbsoluteLayout ActionsLayout;

        internal View ActionsView;

        internal View ContentView;

        public ViewCell()
        {
            // Binding to "." ties Model to the cell's whole binding context, such as the list item
            // it displays.
            SetBinding(ModelProperty, new Binding("."));
            // Because this is called from the base constructor, a subclass override runs before
            // the subclass constructor body.
            SetupUI();
        }

        public object Model
        {
            get { return GetValue(ModelProperty); }
            set
            {
                SetValue(ModelProperty, value);
                if (value != null)
                {
                    OnModelUpdated(value);
                }
            }
        }

        protected virtual void SetupUI()
        {
        }

        protected virtual void OnModelUpdated(object model)
        {
        }

        protected virtual Image GetArrowImage()
        {
            if (ArrowImage == null)
            {
                ArrowImage = new Image()
                {
                    ClassId = "ViewCellArrowImage"
                };
            }
            return ArrowImage;
        }
    }
}
