// Stand-in of the phone host's input: a person's taps, typing, swipes, the back button and
// answers to dialogs, one command a line.
using System;
using System.Linq;
using Melvavel.Renderers;
using Prism.DryIoc;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Commands
    {
        readonly Screen screen;

        public Commands(Screen screen)
        {
            this.screen = screen;
        }

        static string Unquote(string s) => s.Length > 1 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : s;

        /// <summary>
        /// Splits "target n" where the target may hold spaces.
        /// </summary>
        static (string, int) TargetAndNumber(string rest)
        {
            var cut = rest.LastIndexOf(' ');
            if (cut < 0 || !int.TryParse(rest.Substring(cut + 1), out var n))
                throw new ArgumentException("expected: <target> <n>");
            return (Unquote(rest.Substring(0, cut).Trim()), n);
        }

        /// <summary>
        /// Splits "target text": a quoted target may hold spaces.
        /// </summary>
        static (string, string) TargetAndText(string rest)
        {
            if (rest.StartsWith("\""))
            {
                var close = rest.IndexOf('"', 1);
                return (rest.Substring(1, close - 1), rest.Substring(close + 1).TrimStart());
            }
            var cut = rest.IndexOf(' ');
            return cut < 0 ? (rest, "") : (rest.Substring(0, cut), rest.Substring(cut + 1));
        }

        Element Find(string target) =>
            screen.Find(target) ?? throw new ArgumentException("nothing on the screen is called " + target);

        /// <summary>
        /// Runs one command.
        /// </summary>
        public void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            var cut = line.IndexOf(' ');
            var verb = cut < 0 ? line : line.Substring(0, cut);
            var rest = cut < 0 ? "" : line.Substring(cut + 1).Trim();
            switch (verb)
            {
                case "tap":
                    Tap(Find(Unquote(rest)));
                    break;
                case "type":
                {
                    var (target, text) = TargetAndText(rest);
                    // An entry answering to the target comes before a label showing the same text.
                    var element = screen.Find(target, e => e is InputView) ?? Find(target);
                    // The whole text is set in one step, so the entry raises a single change
                    // carrying the full text, not one change per keystroke as typing on a phone
                    // would.
                    if (element is InputView input)
                        input.Text = text;
                    else if (!Extras.Type(element, text))
                        throw new ArgumentException(target + " takes no text");
                    break;
                }
                case "enter":
                {
                    var element = Find(Unquote(rest));
                    if (element is Entry entry)
                        entry.SendCompleted();
                    else if (!Extras.Enter(element))
                        throw new ArgumentException(rest + " is not an entry");
                    break;
                }
                case "select":
                {
                    var (target, n) = TargetAndNumber(rest);
                    var list = Find(target) as ListView ?? throw new ArgumentException(target + " is not a list");
                    var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    if (n < 0 || n >= items.Count)
                        throw new ArgumentException(target + " has no row " + n);
                    // As on a phone, tapping the row already selected raises no selection event.
                    list.SelectedItem = items[n].BindingContext;
                    break;
                }
                case "pick":
                {
                    var (target, n) = TargetAndNumber(rest);
                    var element = Find(target);
                    if (element is Picker picker)
                        picker.SelectedIndex = n;
                    else if (!Extras.Pick(element, n))
                        throw new ArgumentException(target + " is not a picker");
                    break;
                }
                case "swipe":
                {
                    var (target, n) = TargetAndNumber(rest);
                    var carousel = Find(target) as CarouselLayout ?? throw new ArgumentException(target + " is not a carousel");
                    // The index is set directly, so this can jump several pages at once, without
                    // the one-step clamp of the carousel's own swipe recognizers; an index at or
                    // past the last page makes the carousel show the first page instead.
                    carousel.SelectedIndex = n;
                    break;
                }
                case "refresh":
                {
                    var list = Find(Unquote(rest)) as ListView ?? throw new ArgumentException(rest + " is not a list");
                    list.BeginRefresh();
                    break;
                }
                case "back":
                    if (screen.Dialogs.Count > 0)
                        Answer("cancel");
                    else if (Application.Current.MainPage is MasterDetailPage menu && menu.IsPresented)
                        menu.IsPresented = false;
                    else
                        GoBack();
                    break;
                case "answer":
                    Answer(Unquote(rest));
                    break;
                default:
                    throw new ArgumentException("unknown command " + verb);
            }
        }

        async void GoBack()
        {
            // Prism's navigation pops the page, so the view models hear of it as on a phone.
            if (!await ((PrismApplication)Application.Current).NavigationService.GoBackAsync())
                screen.Event("back: nothing left to go back to");
        }

        static void Tap(Element element)
        {
            if (element is Button button)
            {
                // A tap on a disabled button throws here, where on a phone it would simply do
                // nothing.
                if (!button.IsEnabled)
                    throw new ArgumentException("the button is disabled");
                button.SendClicked();
                return;
            }
            if (Extras.Tap(element))
                return;
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    return;
                }
            }
            throw new ArgumentException("nothing happens on a tap there");
        }

        void Answer(string answer)
        {
            if (screen.Dialogs.Count == 0)
                throw new ArgumentException("no dialog is open");
            var dialog = screen.Dialogs[0];
            bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            switch (dialog)
            {
                case AlertArguments alert:
                    // Unlike a phone, where only the shown buttons can be pressed, any word other
                    // than ok or the accept text counts as cancel, and an alert with no accept
                    // button always gives false.
                    alert.SetResult(alert.Accept != null && (Is(answer, "ok") || Is(answer, alert.Accept)));
                    break;
                case PromptArguments prompt:
                    // Answering ok or the accept text submits the prompt's starting text
                    // unchanged; any other word is taken as the typed text and submitted.
                    prompt.SetResult(Is(answer, "cancel") || Is(answer, prompt.Cancel) ? null : Is(answer, "ok") || Is(answer, prompt.Accept) ? prompt.InitialValue ?? "" : answer);
                    break;
                case ActionSheetArguments sheet:
                {
                    var choices = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).ToList();
                    var choice = choices.FirstOrDefault(c => Is(c, answer)) ?? (Is(answer, "cancel") ? sheet.Cancel : null);
                    if (choice == null && answer != "cancel")
                        throw new ArgumentException("choose one of: " + string.Join(" | ", choices));
                    sheet.SetResult(choice);
                    break;
                }
                case PickerChoice choice:
                {
                    var index = choice.Picker.Items.IndexOf(choice.Picker.Items.FirstOrDefault(i => Is(i, answer)));
                    if (index < 0 && !Is(answer, "cancel"))
                        throw new ArgumentException("choose one of: " + string.Join(" | ", choice.Picker.Items));
                    if (index >= 0)
                        choice.Picker.SelectedIndex = index;
                    choice.Picker.Unfocus();
                    break;
                }
            }
            screen.Dialogs.Remove(dialog);
        }
    }
}
