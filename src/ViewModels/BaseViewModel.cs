/*
 * Base for the view models: it holds the Prism navigation service, a bindable Title and an IsBusy
 * flag whose changes also notify IsNotBusy. Its navigation hooks are empty virtuals that
 * subclasses override.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Melvavel.Interfaces;
using Melvavel.Models;
using Xamarin.Forms;

namespace Melvavel.ViewModels
{
    public class BaseViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        private string _title;
        private bool _isBusy;
        protected INavigationService _navigationService { get; }

        public BaseViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// Leaves _navigationService null, so a view model built this way has no navigation
        /// service.
        /// </summary>
        public BaseViewModel() { }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            // The callback runs only when the value actually changes, so bindings to IsNotBusy
            // refresh together with IsBusy.
            set => SetProperty(ref _isBusy, value, () => RaisePropertyChanged("IsNotBusy"));
        }

        public bool IsNotBusy => !IsBusy;

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
