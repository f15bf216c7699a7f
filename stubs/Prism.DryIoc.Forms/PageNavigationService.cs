// Stands in for Prism's page navigation service (Prism.Navigation.PageNavigationService in
// Prism.Forms): navigation by registered name, relative to the page (view) it belongs to, or to the
// main page when it belongs to none.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    internal sealed class PageNavigationService : INavigationService
    {
        readonly ContainerRegistry _registry;
        readonly Element _source;

        /// <param name="source">The view this service navigates from; null: the main page.</param>
        public PageNavigationService(ContainerRegistry registry, Element source)
        {
            _registry = registry;
            _source = source;
        }

        public async Task NavigateAsync(string name, NavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            try
            {
                await Navigate(name, parameters);
            }
            catch (Exception e)
            {
                // Callers often don't await; say why the page did not change.
                Console.Error.WriteLine($"Prism: navigation to '{name}' failed: {e}");
                throw;
            }
        }

        async Task Navigate(string name, NavigationParameters parameters)
        {
            var app = Application.Current;
            bool absolute = name.StartsWith("/") || name.StartsWith("app:///");
            string path = name.StartsWith("app:///") ? name.Substring("app:///".Length) : name;
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
                throw new ArgumentException($"'{name}' names no page.", nameof(name));

            NavigationPage target = null;
            if (!absolute)
            {
                if (!IsShown(_source))
                    return; // a page no longer shown has nowhere to navigate from
                target = HoldingNavigationPage();
            }

            var left = target != null ? new List<Page> { target.CurrentPage } : ShownChain(app.MainPage);
            var created = new List<Page>();
            for (int i = 0; i < segments.Length; i++)
            {
                var page = _registry.CreatePage(segments[i]);
                Call<INavigatingAware>(new[] { page }, a => a.OnNavigatingTo(parameters));
                created.Add(page);
                if (i == 0)
                {
                    if (target != null)
                        await target.PushAsync(page);
                }
                else
                {
                    await Attach(created[i - 1], page);
                }
            }
            if (target == null)
                app.MainPage = created[0];

            Call<INavigatedAware>(left, a => a.OnNavigatedFrom(parameters));
            Call<INavigatedAware>(created, a => a.OnNavigatedTo(parameters));
            ApplyMasterDetailOptions(app.MainPage);
        }

        public async Task<bool> GoBackAsync(NavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            if (!IsShown(_source))
                return false;
            var navigation = HoldingNavigationPage();
            if (navigation == null || navigation.StackDepth < 2)
                return false;

            var left = navigation.CurrentPage;
            // As Prism does on going back, the page coming back into view hears OnNavigatingTo first.
            var stack = navigation.Navigation.NavigationStack;
            Call<INavigatingAware>(new[] { stack[stack.Count - 2] }, a => a.OnNavigatingTo(parameters));
            await navigation.PopAsync();
            Call<INavigatedAware>(new[] { left }, a => a.OnNavigatedFrom(parameters));
            Call<INavigatedAware>(new[] { navigation.CurrentPage }, a => a.OnNavigatedTo(parameters));
            ApplyMasterDetailOptions(Application.Current.MainPage);
            return true;
        }

        /// <summary>
        /// The NavigationPage that holds the source view, else the main page's own NavigationPage
        /// (a MasterDetailPage's Detail); null when there is none.
        /// </summary>
        NavigationPage HoldingNavigationPage()
        {
            for (var element = _source; element != null; element = element.Parent)
                if (element is NavigationPage holder)
                    return holder;

            var page = Application.Current.MainPage;
            while (page is FlyoutPage flyout)
                page = flyout.Detail;
            return page as NavigationPage;
        }

        /// <summary>True for no source (the main page), or a source whose parents reach the application.</summary>
        static bool IsShown(Element source)
        {
            if (source == null)
                return true;
            for (var element = source; element != null; element = element.Parent)
                if (element is Application)
                    return true;
            return false;
        }

        /// <summary>Places page after previous in a path: a MasterDetailPage's Detail, else a push.</summary>
        static async Task Attach(Page previous, Page page)
        {
            if (previous is FlyoutPage flyout)
                flyout.Detail = page;
            else if (previous is NavigationPage navigation)
                await navigation.PushAsync(page);
            else if (previous.Parent is NavigationPage holder)
                await holder.PushAsync(page);
            else
                throw new InvalidOperationException(
                    $"{page.GetType().Name} cannot follow {previous.GetType().Name}: it is in no NavigationPage.");
        }

        /// <summary>The page shown and the pages holding it, from the outside in.</summary>
        static List<Page> ShownChain(Page page)
        {
            var chain = new List<Page>();
            while (page != null)
            {
                chain.Add(page);
                page = page is FlyoutPage flyout ? flyout.Detail
                    : page is NavigationPage navigation ? navigation.CurrentPage
                    : null;
            }
            return chain;
        }

        static void ApplyMasterDetailOptions(Page page)
        {
            foreach (var shown in ShownChain(page))
            {
                if (shown is FlyoutPage flyout
                    && (flyout as IMasterDetailPageOptions ?? flyout.BindingContext as IMasterDetailPageOptions) is IMasterDetailPageOptions options)
                    flyout.IsPresented = options.IsPresentedAfterNavigation;
            }
        }

        /// <summary>Calls each page and each page's view model once (a NavigationPage shares its holder's).</summary>
        static void Call<T>(IEnumerable<Page> pages, Action<T> call) where T : class
        {
            var called = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (var page in pages)
            {
                if (page == null)
                    continue;
                foreach (var target in new object[] { page, page.BindingContext })
                    if (target is T aware && called.Add(target))
                        call(aware);
            }
        }
    }
}
