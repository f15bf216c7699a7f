// Stands in for Prism's Prism.Services IPageDialogService and PageDialogService. With no platform
// renderer here, an alert goes out on Xamarin.Forms' own platform channel: AlertArguments sent
// through MessagingCenter under Page.AlertSignalName, from the main page. The host subscribes,
// shows it and answers with AlertArguments.SetResult (true: accept, false: cancel).
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return Alert(title, message, null, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return Alert(title, message, acceptButton, cancelButton);
        }

        static async Task<bool> Alert(string title, string message, string accept, string cancel)
        {
            var sender = Application.Current?.MainPage
                ?? throw new InvalidOperationException("An alert needs a main page to come from.");
            var args = new AlertArguments(title, message, accept, cancel);
            MessagingCenter.Send<Page, AlertArguments>(sender, Page.AlertSignalName, args);
            return await args.Result.Task;
        }
    }
}
