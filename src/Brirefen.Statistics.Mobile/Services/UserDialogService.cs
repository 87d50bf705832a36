/*
 * Adapts Acr.UserDialogs to the core IUserDialogService contract for confirm, alert and text
 * prompt dialogs, each started through ThreadHelper.InvokeOnUiThread. Null titles and button texts
 * are passed straight to the library.
 */
using System;
using System.Threading.Tasks;

using Acr.UserDialogs;

using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Mobile.Helpers;

using PromptResult = Brirefen.Statistics.Core.Contract.Required.PromptResult;

namespace Brirefen.Statistics.Mobile.Services
{
    public class UserDialogService : IUserDialogService
    {
        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return await ThreadHelper.InvokeOnUiThread(() => UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText).ConfigureAwait(false));
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            return ThreadHelper.InvokeOnUiThread(() => UserDialogs.Instance.AlertAsync(message, title, okText));
        }

        public async Task<PromptResult> PromptAsync(
            string message,
            string title = null,
            string okText = null,
            string cancelText = null,
            string placeholder = null,
            string text = null,
            Func<string, bool> inputValidation = null)
        {
            var promptResult = await ThreadHelper.InvokeOnUiThread(() =>
            {
                var promptConfig = new PromptConfig
                {
                    Message = message,
                    Title = title,
                    OkText = okText,
                    CancelText = cancelText,
                    Placeholder = placeholder,
                    Text = text,
                    OnTextChanged = args =>
                    {
                        // Without a validator the callback leaves IsValid untouched; with one, its
                        // answer for the current text becomes IsValid on every change.
                        if (inputValidation != null)
                        {
                            args.IsValid = inputValidation(args.Value);
                        }
                    }
                };

                return UserDialogs.Instance.PromptAsync(promptConfig);
            }).ConfigureAwait(false);

            // The library result is copied into the core PromptResult aliased above, keeping only
            // Ok and Text so that callers need no Acr types.
            return new PromptResult(promptResult.Ok, promptResult.Text);
        }
    }
}
