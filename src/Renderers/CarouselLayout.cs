using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Melvavel.Renderers
{
    /// <summary>
    /// Horizontal pager over the views in ItemsSource: one page shows at a time, a swipe shows the
    /// next or the previous one, and each change of page calls UpdateScreenTitle(index) on the
    /// page's view model held in BindableBase.
    /// </summary>
    public class CarouselLayout : ContentView
    {
        public enum IndicatorStyleEnum
        {
            None
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CarouselLayout), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselLayout)bindable).OnItemsSourceReplaced(oldValue, newValue));

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselLayout), 0,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselLayout)bindable).OnSelectedIndexChanged());

        public CarouselLayout()
        {
            var left = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
            left.Swiped += (sender, e) => SelectedIndex = System.Math.Min(SelectedIndex + 1, Count - 1);
            var right = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            right.Swiped += (sender, e) => SelectedIndex = System.Math.Max(SelectedIndex - 1, 0);
            GestureRecognizers.Add(left);
            GestureRecognizers.Add(right);
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The page shown; setting it from outside shows that page.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public IndicatorStyleEnum IndicatorStyle { get; set; }

        /// <summary>
        /// The page's view model, told of each change of page.
        /// </summary>
        public BindableBase BindableBase { get; set; }

        private int Count => ItemsSource?.Count ?? 0;

        /// <summary>
        /// Lays the views out again, keeping the page shown where it still exists.
        /// </summary>
        public void ItemsSourceChanged()
        {
            if (Count == 0)
            {
                Content = null;
                return;
            }
            if (SelectedIndex >= Count)
            {
                SelectedIndex = 0;
            }
            Content = ItemsSource.Cast<View>().ElementAt(SelectedIndex);
        }

        private void OnItemsSourceReplaced(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= OnItemsCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += OnItemsCollectionChanged;
            }
            ItemsSourceChanged();
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ItemsSourceChanged();
        }

        private void OnSelectedIndexChanged()
        {
            ItemsSourceChanged();
            BindableBase?.GetType().GetMethod("UpdateScreenTitle")?.Invoke(BindableBase, new object[] { SelectedIndex });
        }
    }
}
