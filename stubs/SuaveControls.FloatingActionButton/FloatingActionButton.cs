// Stand-in for SuaveControls.FloatingActionButton: a Xamarin.Forms Button with ButtonColor and Image
// (no drawing: there is no renderer here). Clicked is the Button's own event; a host clicks it with
// SendClicked().
using Xamarin.Forms;

namespace SuaveControls.Views
{
    public class FloatingActionButton : Button
    {
        public static readonly BindableProperty ButtonColorProperty =
            BindableProperty.Create(nameof(ButtonColor), typeof(Color), typeof(FloatingActionButton), Color.Accent);

        /// <summary>The icon's file name; it also becomes the Button's ImageSource.</summary>
        public static new readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(FileImageSource), typeof(FloatingActionButton), null,
                propertyChanged: (b, o, n) => ((Button)b).ImageSource = (ImageSource)n);

        public Color ButtonColor { get => (Color)GetValue(ButtonColorProperty); set => SetValue(ButtonColorProperty, value); }
        public new FileImageSource Image { get => (FileImageSource)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
    }
}
