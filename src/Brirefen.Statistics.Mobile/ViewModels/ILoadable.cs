/*
 * Declares an awaitable load that takes a first-time flag and Prism navigation parameters.
 */
using System.Threading.Tasks;

using Prism.Navigation;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public interface ILoadable
    {
        Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters);
    }
}
