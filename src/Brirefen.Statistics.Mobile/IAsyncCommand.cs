/*
 * Extends ICommand with an awaitable, parameterless ExecuteAsync and a ChangeCanExecute call.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace Brirefen.Statistics.Mobile
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();

        void ChangeCanExecute();
    }
}
