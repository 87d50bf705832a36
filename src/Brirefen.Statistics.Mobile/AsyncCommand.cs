using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Mobile.Helpers;
using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile
{
#if false // the fuller copy (with ChangeCanExecute) is IAsyncCommand.cs
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
    }
#endif

    public class AsyncCommand : IAsyncCommand
    {
        private readonly IBusyIndicator busyIndicator;
        private readonly Func<Task> execute;

        private readonly Func<bool> canExecute;

        private bool currentlyInExecution;

        public AsyncCommand(Func<Task> execute, IBusyIndicator busyIndicator = null)
        {
            Guard.ArgumentNotNull(execute, nameof(execute));
            this.execute = execute;
            this.busyIndicator = busyIndicator;
        }

        public AsyncCommand(Action execute, IBusyIndicator busyIndicator = null)
        {
            Guard.ArgumentNotNull(execute, nameof(execute));
            this.execute = () =>
            {
                execute();
                return Task.CompletedTask;
            };
            this.busyIndicator = busyIndicator;
        }

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute, IBusyIndicator busyIndicator = null)
        {
            Guard.ArgumentNotNull(execute, nameof(execute));
            this.execute = execute;
            this.canExecute = canExecute;
            this.busyIndicator = busyIndicator;
        }

        public AsyncCommand(Action execute, Func<bool> canExecute, IBusyIndicator busyIndicator = null)
        {
            Guard.ArgumentNotNull(execute, nameof(execute));
            this.execute = delegate
            {
                execute();
                return Task.CompletedTask;
            };
            this.canExecute = canExecute;
            this.busyIndicator = busyIndicator;
        }

        public bool CanExecute(object parameter)
        {
            if (currentlyInExecution)
            {
                return false;
            }

            return canExecute?.Invoke() ?? true;
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync().ConfigureAwait(false);
        }

        public async Task ExecuteAsync()
        {
            currentlyInExecution = true;
            ChangeCanExecute();

            if (busyIndicator != null)
            {
                busyIndicator.IsBusy = true;
            }

            var isFailedTask = false;
            await Task.Run(execute)
                .ContinueWith(task =>
                {
                    currentlyInExecution = false;
                    ChangeCanExecuteOnMainThread();

                    if (busyIndicator != null)
                    {
                        busyIndicator.IsBusy = false;
                    }

                    isFailedTask = task.IsFaulted;

                }).ConfigureAwait(false);

            if(isFailedTask)
            {
                GC.Collect();
            }

        }

        public event EventHandler CanExecuteChanged;

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ChangeCanExecuteOnMainThread()
        {
            ThreadHelper.InvokeOnUiThread(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
        }
    }

}
