/*
 * Declares one awaitable call that shows a PDF by path and returns a bool.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Mobile.Interfaces
{
    public interface IPdfViewer
    {
        Task<bool> ShowPdfAsync(string path);
    }
}
