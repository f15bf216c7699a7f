// Stands in for Prism's Prism.Mvvm.ViewModelLocator: the AutowireViewModel attached property that
// XAML sets on a page. Setting it to True asks the factory that PrismApplication installs for the
// view's view model and makes it the BindingContext, while the page is being built.
using System;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: OnAutowireViewModelChanged);

        /// <summary>
        /// Makes the view model for a view (null when the view has none). PrismApplication installs it.
        /// </summary>
        public static Func<BindableObject, object> ViewModelFactory { get; set; }

        public static bool GetAutowireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue || ViewModelFactory == null)
                return;
            var viewModel = ViewModelFactory(bindable);
            if (viewModel != null)
                bindable.BindingContext = viewModel;
        }
    }
}
