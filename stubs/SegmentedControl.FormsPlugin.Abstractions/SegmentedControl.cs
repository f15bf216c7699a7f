// Stand-in for SegmentedControl.FormsPlugin (its Abstractions assembly): SegmentedControl with its
// SegmentedControlOption children, as plain Xamarin.Forms views (no drawing: there is no renderer
// here). A host picks a segment by setting SelectedSegment, which raises ValueChanged.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SegmentedControl.FormsPlugin.Abstractions
{
    public class SegmentedControlOption : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SegmentedControlOption), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    [ContentProperty(nameof(Children))]
    public class SegmentedControl : View
    {
        public static readonly BindableProperty SelectedSegmentProperty =
            BindableProperty.Create(nameof(SelectedSegment), typeof(int), typeof(SegmentedControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SegmentedControl)b).ValueChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(SegmentedControl), Color.Default);

        /// <summary>Raised when SelectedSegment changes; read the new index from SelectedSegment.</summary>
        public event EventHandler ValueChanged;

        public IList<SegmentedControlOption> Children { get; } = new List<SegmentedControlOption>();
        public int SelectedSegment { get => (int)GetValue(SelectedSegmentProperty); set => SetValue(SelectedSegmentProperty, value); }
        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }
    }
}
