// Stand-in of the phone host's screen: it shows the page in view as text, keeps the dialogs the
// app opens through Xamarin.Forms' platform messages, and finds the element a command names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// A picker's list, opened when the app focuses the picker, as a phone shows it.
    /// </summary>
    public class PickerChoice
    {
        public Picker Picker;
    }

    public class Screen
    {
        public readonly List<object> Dialogs = new List<object>();
        readonly List<string> events = new List<string>();
        readonly HashSet<Picker> watchedPickers = new HashSet<Picker>();
        Page shown;

        public void Event(string text)
        {
            lock (events)
                events.Add(text);
        }

        public void SubscribeDialogs()
        {
            // Only the arguments are kept, and this file sets no result on them; a phone's
            // platform draws each dialog and sets its result when the person answers.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Dialogs.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => Dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Dialogs.Add(args));
        }

        /// <summary>
        /// The page a person sees: the menu while it is presented, else the innermost page.
        /// </summary>
        public static Page Visible(Page page)
        {
            switch (page)
            {
                case MasterDetailPage md:
                    return md.IsPresented ? Visible(md.Master) : Visible(md.Detail);
                case NavigationPage nav:
                    return nav.CurrentPage == null ? nav : Visible(nav.CurrentPage);
                default:
                    return page;
            }
        }

        static Page Leaf(Page page)
        {
            switch (page)
            {
                case MasterDetailPage md:
                    return Leaf(md.Detail);
                case NavigationPage nav:
                    return nav.CurrentPage == null ? nav : Leaf(nav.CurrentPage);
                default:
                    return page;
            }
        }

        /// <summary>
        /// Sends Disappearing and Appearing when the page in view changes, as a phone's platform
        /// does, and watches the pickers of the new page. True when it changed.
        /// </summary>
        public bool Update()
        {
            var leaf = Application.Current?.MainPage == null ? null : Leaf(Application.Current.MainPage);
            if (leaf == shown)
                return false;
            var old = shown;
            shown = leaf;
            old?.SendDisappearing();
            if (leaf != null)
            {
                WatchPickers(leaf);
                leaf.SendAppearing();
            }
            return true;
        }

        void WatchPickers(Element root)
        {
            foreach (var picker in All(root).OfType<Picker>())
            {
                if (!watchedPickers.Add(picker))
                    continue;
                picker.FocusChangeRequested += (sender, e) =>
                {
                    if (e.Focus)
                    {
                        // Focus is granted without any native control; where a phone opens its own
                        // picker list, here the list is only added to Dialogs as a PickerChoice
                        // for the screen to print.
                        e.Result = true;
                        Dialogs.Add(new PickerChoice { Picker = picker });
                    }
                };
            }
        }

        /// <summary>
        /// Every element under root, hidden ones included.
        /// </summary>
        static IEnumerable<Element> All(Element root)
        {
            yield return root;
            foreach (var child in Children(root, false))
                foreach (var e in All(child))
                    yield return e;
        }

        static IEnumerable<Element> Children(Element element, bool visibleOnly)
        {
            IEnumerable<Element> children;
            switch (element)
            {
                // Every item's cell is taken from TemplatedItems, so all rows are listed, where a
                // phone shows only the rows scrolled into view.
                case ListView list:
                    children = Rows(list).Select(r => r.Item2);
                    break;
                case MasterDetailPage md:
                    children = new Element[] { md.IsPresented ? md.Master : md.Detail };
                    break;
                default:
                    children = ((IElementController)element).LogicalChildren;
                    break;
            }
            // IsVisible is the only test: with no layout here, an element a phone would size to
            // nothing or place off screen still counts as visible.
            return visibleOnly ? children.Where(c => !(c is VisualElement v) || v.IsVisible) : children;
        }

        static IEnumerable<(object, Element)> Rows(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < items.Count; i++)
            {
                var cell = items[i];
                yield return (cell.BindingContext, cell is ViewCell vc ? (Element)vc.View : cell);
            }
        }

        /// <summary>
        /// Visible elements in reading order.
        /// </summary>
        public IEnumerable<Element> VisibleElements()
        {
            // Reading order is the order of the logical tree; nothing is laid out here, so the
            // on-screen positions a phone would go by play no part.
            var page = Application.Current?.MainPage == null ? null : Visible(Application.Current.MainPage);
            return page == null ? Enumerable.Empty<Element>() : VisibleUnder(page);
        }

        static IEnumerable<Element> VisibleUnder(Element root)
        {
            yield return root;
            foreach (var child in Children(root, true))
                foreach (var e in VisibleUnder(child))
                    yield return e;
        }

        // ---- names ----

        static readonly FieldInfo NamesField = typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The x:Name an element was given in its XAML, found through the name scopes above it.
        /// </summary>
        public static string NameOf(Element element)
        {
            for (Element e = element; e != null; e = e.Parent)
            {
                if (NameScope.GetNameScope(e) is NameScope scope && NamesField?.GetValue(scope) is IDictionary names)
                {
                    foreach (DictionaryEntry entry in names)
                        if (entry.Value == element)
                            return (string)entry.Key;
                }
            }
            return null;
        }

        static string NameOrAutomationId(Element e)
        {
            return NameOf(e) ?? (string.IsNullOrEmpty((e as VisualElement)?.AutomationId) ? null : ((VisualElement)e).AutomationId);
        }

        /// <summary>What the screen shows for a button: its text, else its name, else its type name.</summary>
        static string Shown(Button button)
        {
            return string.IsNullOrEmpty(button.Text) ? NameOrAutomationId(button) ?? button.GetType().Name : button.Text;
        }

        public static string TextOf(Element e)
        {
            switch (e)
            {
                case Label label:
                    return label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
                case Button button:
                    return button.Text;
                case TextCell cell:
                    return cell.Text;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The visible element a command names: its x:Name, AutomationId or the text it shows; a
        /// button also answers to what the screen shows for it.
        /// </summary>
        public Element Find(string target, Func<Element, bool> wanted = null)
        {
            var elements = VisibleElements().Where(wanted ?? (e => true)).ToList();
            return elements.FirstOrDefault(e => NameOf(e) == target)
                ?? elements.FirstOrDefault(e => (e as VisualElement)?.AutomationId == target)
                ?? elements.FirstOrDefault(e => TextOf(e) == target)
                ?? elements.FirstOrDefault(e => e is Button button && Shown(button) == target)
                ?? elements.FirstOrDefault(e => e is Entry entry && entry.Placeholder == target)
                ?? elements.FirstOrDefault(e => e is Entry entry && !entry.IsPassword && entry.Text == target)
                ?? elements.FirstOrDefault(e => e is Image image && image.Source is FileImageSource file && file.File == target);
        }

        // ---- printing ----

        public string Render()
        {
            var sb = new StringBuilder();
            lock (events)
            {
                foreach (var e in events)
                    sb.AppendLine("* " + e);
                events.Clear();
            }
            var page = Application.Current?.MainPage == null ? null : Visible(Application.Current.MainPage);
            if (page != null)
            {
                var menu = Application.Current.MainPage is MasterDetailPage md && md.IsPresented;
                sb.AppendLine("== " + (menu ? Application.Current.MainPage : page).GetType().Name + (menu ? " (menu)" : "") + " ==");
                RenderElement(sb, page, 0);
            }
            foreach (var dialog in Dialogs)
                sb.AppendLine(RenderDialog(dialog));
            sb.AppendLine("--------");
            return sb.ToString();
        }

        static string RenderDialog(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    return "[dialog] " + alert.Title + ": " + alert.Message + " " + Buttons(alert.Accept, alert.Cancel);
                case PromptArguments prompt:
                    return "[prompt] " + prompt.Title + ": " + prompt.Message + " text=\"" + prompt.InitialValue + "\" " + Buttons(prompt.Accept, prompt.Cancel);
                case ActionSheetArguments sheet:
                    return "[choose] " + sheet.Title + ": " + string.Join(" | ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null));
                case PickerChoice choice:
                    return "[choose] " + (choice.Picker.Title ?? "") + ": " + string.Join(" | ", choice.Picker.Items);
                default:
                    return "[dialog] " + dialog;
            }
        }

        static string Buttons(string accept, string cancel)
        {
            return string.Join(" ", new[] { accept, cancel }.Where(b => b != null).Select(b => "[" + b + "]"));
        }

        static void Line(StringBuilder sb, int depth, string text)
        {
            sb.Append(' ', depth * 2).AppendLine(text);
        }

        static string Colour(VisualElement v)
        {
            var c = v.BackgroundColor;
            return c.IsDefault || c.A == 0 ? "" : " bg=" + c.ToHex();
        }

        static bool Tappable(Element e) =>
            e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        void RenderElement(StringBuilder sb, Element e, int depth)
        {
            var name = NameOrAutomationId(e);
            var named = name == null ? "" : name + ": ";
            switch (e)
            {
                case Label label:
                    var text = TextOf(label);
                    if (!string.IsNullOrEmpty(text))
                        Line(sb, depth, Tappable(label) ? "[tap " + text + "]" : text);
                    return;
                case Button button:
                    Line(sb, depth, "[button " + Shown(button) + "]" + (button.IsEnabled ? "" : " (disabled)"));
                    return;
                case Entry entry:
                    var value = entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text;
                    Line(sb, depth, "[entry " + named + (string.IsNullOrEmpty(value) ? "(" + entry.Placeholder + ")" : value) + "]");
                    return;
                case Picker picker:
                    Line(sb, depth, "[picker " + named + (picker.SelectedItem == null ? "" : picker.Items.ElementAtOrDefault(picker.SelectedIndex)) + "] choices: " + string.Join(" | ", picker.Items));
                    return;
                case Image image:
                    if (Tappable(image))
                        Line(sb, depth, "[tap " + name + " (" + (image.Source as FileImageSource)?.File + ")]");
                    return;
                case BoxView box when name != null && !box.Color.IsDefault:
                    Line(sb, depth, "[bar " + name + " " + box.Color.ToHex() + "]");
                    return;
                case ListView list:
                    Line(sb, depth, "list " + named + (list.IsRefreshing ? "(refreshing)" : ""));
                    int row = 0;
                    foreach (var (item, view) in Rows(list))
                    {
                        var texts = VisibleUnder(view).Select(TextOf).Where(t => !string.IsNullOrEmpty(t));
                        Line(sb, depth + 1, "row " + row++ + ": " + string.Join(" | ", texts));
                    }
                    return;
            }
            if (Extras.Render(e, named) is string extra)
            {
                if (extra.Length > 0)
                    Line(sb, depth, extra);
                return;
            }
            if (Tappable(e) && !(e is Page))
            {
                Line(sb, depth, "[tap " + (name ?? "") + "]" + Colour((VisualElement)e));
                depth++;
            }
            foreach (var child in Children(e, true))
                RenderElement(sb, child, depth);
        }
    }
}
