using Xamarin.Forms;

namespace Melvavel.Renderers
{
    /// <summary>
    /// A check box drawn by the platform; Checked is bindable.
    /// </summary>
    public class Checkbox : View
    {
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(nameof(Checked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }
    }
}
