// Stand-in for Syncfusion.Buttons.XForms: SfCheckBox as a plain Xamarin.Forms view with the
// bindable properties the app's XAML sets (no drawing: there is no renderer here). A host toggles
// it by setting IsChecked, which a two-way binding carries back to the view model.
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfCheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(SfCheckBox), false, BindingMode.TwoWay);
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfCheckBox), null);

        public SfCheckBox()
        {
            SyncfusionLicenseProvider.CheckOnControlCreated();
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }
}
