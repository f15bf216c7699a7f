// Stand-in for Syncfusion.SfAutoComplete.XForms: SfAutoComplete as a plain Xamarin.Forms view with
// the bindable properties and events the app uses (no drawing: there is no renderer here). It offers
// the DataSource items that match its Text (FilteredItems); a host types by setting Text, picks an
// offered item by setting SelectedItem, and finishes the entry with SendCompleted().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public enum AutoCompleteMode
    {
        Suggest,
        Append,
        SuggestAppend
    }

    /// <summary>How an item's text must match the typed text (case is ignored).</summary>
    public enum SuggestionMode
    {
        StartsWith,
        Contains,
        EndsWith,
        Equals
    }

    public enum SuggestionBoxPlacement
    {
        Top,
        Bottom
    }

    public class SfAutoComplete : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete), null);
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete), null, BindingMode.TwoWay);
        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfAutoComplete), null);
        public static readonly BindableProperty AutoCompleteModeProperty =
            BindableProperty.Create(nameof(AutoCompleteMode), typeof(AutoCompleteMode), typeof(SfAutoComplete), AutoCompleteMode.Suggest);
        public static readonly BindableProperty SuggestionModeProperty =
            BindableProperty.Create(nameof(SuggestionMode), typeof(SuggestionMode), typeof(SfAutoComplete), SuggestionMode.StartsWith);
        public static readonly BindableProperty SuggestionBoxPlacementProperty =
            BindableProperty.Create(nameof(SuggestionBoxPlacement), typeof(SuggestionBoxPlacement), typeof(SfAutoComplete), SuggestionBoxPlacement.Bottom);
        public static readonly BindableProperty ShowSuggestionsOnFocusProperty =
            BindableProperty.Create(nameof(ShowSuggestionsOnFocus), typeof(bool), typeof(SfAutoComplete), false);
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfAutoComplete), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfAutoComplete)b).OnSelectedItemChanged(n));

        public SfAutoComplete()
        {
            SyncfusionLicenseProvider.CheckOnControlCreated();
        }

        /// <summary>Raised when an offered item is chosen (SelectedItem set).</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Raised when the person finishes the entry (SendCompleted).</summary>
        public event EventHandler Completed;

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
        public AutoCompleteMode AutoCompleteMode { get => (AutoCompleteMode)GetValue(AutoCompleteModeProperty); set => SetValue(AutoCompleteModeProperty, value); }
        public SuggestionMode SuggestionMode { get => (SuggestionMode)GetValue(SuggestionModeProperty); set => SetValue(SuggestionModeProperty, value); }
        public SuggestionBoxPlacement SuggestionBoxPlacement { get => (SuggestionBoxPlacement)GetValue(SuggestionBoxPlacementProperty); set => SetValue(SuggestionBoxPlacementProperty, value); }
        public bool ShowSuggestionsOnFocus { get => (bool)GetValue(ShowSuggestionsOnFocusProperty); set => SetValue(ShowSuggestionsOnFocusProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        /// <summary>
        /// The DataSource items whose text matches Text under SuggestionMode, in DataSource order;
        /// an empty Text offers every item.
        /// </summary>
        public IReadOnlyList<object> FilteredItems
        {
            get
            {
                string typed = Text ?? "";
                return (DataSource ?? Array.Empty<object>()).Cast<object>()
                    .Where(item => item != null && Matches(item.ToString(), typed))
                    .ToList();
            }
        }

        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }

        bool Matches(string item, string typed)
        {
            const StringComparison ignoreCase = StringComparison.OrdinalIgnoreCase;
            switch (SuggestionMode)
            {
                case SuggestionMode.Contains: return item.Contains(typed, ignoreCase);
                case SuggestionMode.EndsWith: return item.EndsWith(typed, ignoreCase);
                case SuggestionMode.Equals: return typed.Length == 0 || string.Equals(item, typed, ignoreCase);
                default: return item.StartsWith(typed, ignoreCase);
            }
        }

        void OnSelectedItemChanged(object item)
        {
            if (item == null)
                return;
            // The chosen item's text becomes the control's text before listeners hear of it.
            Text = item.ToString();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
