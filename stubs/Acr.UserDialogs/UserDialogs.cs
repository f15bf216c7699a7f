// Stand-in for Acr.UserDialogs: IUserDialogs and UserDialogs.Instance. There is no native dialog
// here; every dialog goes to the host through Xamarin.Forms' own platform messages (AlertArguments,
// PromptArguments, ActionSheetArguments sent with MessagingCenter under Page.AlertSignalName,
// Page.PromptSignalName and Page.ActionSheetSignalName), and the host's answer completes args.Result.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void Alert(string message, string title = null, string okText = null);
        void Alert(AlertConfig config);
        Task AlertAsync(string message, string title = null, string okText = null);
        void Confirm(ConfirmConfig config);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task<bool> ConfirmAsync(ConfirmConfig config);
        void Prompt(PromptConfig config);
        void ActionSheet(ActionSheetConfig config);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogsImplementation();
    }

    /// <summary>
    /// The fire-and-forget forms (Alert, Confirm, Prompt, ActionSheet) return at once; their
    /// OnAction / option Action runs when the host answers.
    /// </summary>
    public class UserDialogsImplementation : IUserDialogs
    {
        public void Alert(string message, string title = null, string okText = null)
        {
            _ = AlertAsync(message, title, okText);
        }

        public void Alert(AlertConfig config)
        {
            _ = AlertAsync(config.Message, config.Title, config.OkText);
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            // An alert has a single button, sent as the cancel button as Page.DisplayAlert does.
            var args = new AlertArguments(title, message, null, okText ?? AlertConfig.DefaultOkText);
            Send(Page.AlertSignalName, args);
            return args.Result.Task;
        }

        public async void Confirm(ConfirmConfig config)
        {
            bool ok = await ConfirmAsync(config);
            config.OnAction?.Invoke(ok);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return ConfirmAsync(new ConfirmConfig
            {
                Message = message,
                Title = title,
                OkText = okText ?? ConfirmConfig.DefaultOkText,
                CancelText = cancelText ?? ConfirmConfig.DefaultCancelText
            });
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            var args = new AlertArguments(config.Title, config.Message, config.OkText, config.CancelText);
            Send(Page.AlertSignalName, args);
            return args.Result.Task;
        }

        public async void Prompt(PromptConfig config)
        {
            PromptResult result = await PromptAsync(config);
            config.OnAction?.Invoke(result);
        }

        static async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var args = new PromptArguments(config.Title, config.Message, config.OkText,
                config.IsCancellable ? config.CancelText : null, config.Placeholder, -1,
                Keyboard.Default, config.Text ?? "");
            Send(Page.PromptSignalName, args);
            // The host answers with the text typed, or null for cancel.
            string text = await args.Result.Task;
            return new PromptResult(text != null, text ?? "");
        }

        public async void ActionSheet(ActionSheetConfig config)
        {
            var args = new ActionSheetArguments(config.Title, config.Cancel?.Text, null,
                config.Options.Select(o => o.Text).ToList());
            Send(Page.ActionSheetSignalName, args);
            string chosen = await args.Result.Task;

            ActionSheetOption option = config.Options.FirstOrDefault(o => o.Text == chosen);
            if (option == null && config.Cancel != null && (chosen == null || config.Cancel.Text == chosen))
                option = config.Cancel;
            option?.Action?.Invoke();
        }

        static void Send<T>(string signal, T args)
        {
            Page sender = Application.Current?.MainPage ?? new ContentPage();
            MessagingCenter.Send(sender, signal, args);
        }
    }
}
