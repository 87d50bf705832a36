// Stand-in for Acr.UserDialogs (no registry serves it): there is no screen, so a dialog answers what its caller
// queued for it in Answers (a bool for a confirm, a string for a prompt, null to cancel a prompt). With nothing
// queued an alert is acknowledged and a confirm or a prompt is cancelled. Every dialog shown is kept in Shown.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        Task AlertAsync(string message, string title = null, string okText = null);

        Task<PromptResult> PromptAsync(PromptConfig config);
    }

    public class PromptConfig
    {
        public string Message { get; set; }

        public string Title { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }

        public string Placeholder { get; set; }

        public string Text { get; set; }

        public Action<PromptTextChangedArgs> OnTextChanged { get; set; }
    }

    public class PromptTextChangedArgs
    {
        public string Value { get; set; }

        public bool IsValid { get; set; } = true;
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public static ConcurrentQueue<object> Answers { get; } = new ConcurrentQueue<object>();

        public static ConcurrentQueue<string> Shown { get; } = new ConcurrentQueue<string>();

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            Shown.Enqueue(message);
            return Task.FromResult(Answers.TryDequeue(out var answer) && answer is bool ok && ok);
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Shown.Enqueue(message);
            return Task.CompletedTask;
        }

        public Task<PromptResult> PromptAsync(PromptConfig config)
        {
            Shown.Enqueue(config.Message);
            if (!Answers.TryDequeue(out var answer) || !(answer is string text))
            {
                return Task.FromResult(new PromptResult(false, config.Text));
            }

            // An input the dialog marks invalid cannot be confirmed: the dialog is cancelled.
            var args = new PromptTextChangedArgs { Value = text };
            config.OnTextChanged?.Invoke(args);
            return Task.FromResult(new PromptResult(args.IsValid, text));
        }
    }
}
