/*
 * Declares awaitable icon lookup by string key, which returns a Xamarin.Forms ImageSource, plus an
 * awaitable cache refresh.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Services
{
    public interface IIconService
    {
        Task<ImageSource> GetIconAsync(string key);

        Task RefreshCacheAsync();
    }
}
