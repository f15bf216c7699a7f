// Stand-in of the phone host's renderers for the controls of other libraries: how the screen
// shows them and how a person's taps, typing and picks reach them.
using System.Linq;
using Melvavel.Messages;
using Melvavel.Renderers;
using Prism.DryIoc;
using Prism.Events;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Host
{
    public static class Extras
    {
        /// <summary>
        /// Registers for push as a phone would, with the tag the app publishes.
        /// </summary>
        public static void Started(PrismApplication app, Screen screen)
        {
            // A phone would register with a push service once the tag is published; here nothing
            // registers, and each published tag only becomes a line among the screen's events.
            var events = (IEventAggregator)app.Container.GetService(typeof(IEventAggregator));
            events.GetEvent<PushMessageEvent>().Subscribe(message => screen.Event("push registered with tag " + message.UserTag));
        }

        public static string Render(Element e, string named)
        {
            switch (e)
            {
                case SfAutoComplete auto:
                    return "[autocomplete " + named + (string.IsNullOrEmpty(auto.Text) ? "(" + auto.Watermark + ")" : auto.Text) + "] offers: " + string.Join(" | ", auto.FilteredItems);
                case SfChart chart:
                    return "chart " + named + string.Join("; ", chart.Series.OfType<XyDataSeries>().Select(s => s.Label + " " + string.Join(" ", s.Points.Select(p => p.ToString()))));
                case SfCheckBox box:
                    return (box.IsChecked ? "[x] " : "[ ] ") + (box.Text ?? named);
                case Checkbox box:
                    return (box.Checked ? "[x] " : "[ ] ") + named;
                case SegmentedControl.FormsPlugin.Abstractions.SegmentedControl segments:
                    return "[segments " + named + string.Join(" | ", segments.Children.Select((o, i) => i == segments.SelectedSegment ? "*" + o.Text + "*" : o.Text)) + "]";
                case SfBusyIndicator busy:
                    return busy.IsBusy ? "(busy " + busy.Title + ")" : "";
                default:
                    return null;
            }
        }

        public static bool Tap(Element e)
        {
            switch (e)
            {
                case SfCheckBox box:
                    box.IsChecked = !box.IsChecked;
                    return true;
                case Checkbox box:
                    box.Checked = !box.Checked;
                    return true;
                default:
                    return false;
            }
        }

        public static bool Type(Element e, string text)
        {
            if (!(e is SfAutoComplete auto))
                return false;
            auto.Text = text;
            return true;
        }

        public static bool Enter(Element e)
        {
            if (!(e is SfAutoComplete auto))
                return false;
            auto.SendCompleted();
            return true;
        }

        /// <summary>
        /// The number given goes straight into SelectedSegment, where a phone only changes the
        /// selection through a tap on one of the segments it shows.
        /// </summary>
        public static bool Pick(Element e, int n)
        {
            if (!(e is SegmentedControl.FormsPlugin.Abstractions.SegmentedControl segments))
                return false;
            segments.SelectedSegment = n;
            return true;
        }
    }
}
