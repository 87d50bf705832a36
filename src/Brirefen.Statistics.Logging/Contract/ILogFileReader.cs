/*
 * Contract for reading the whole log as text and for clearing it.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Logging.Contract
{
    public interface ILogFileReader
    {
        Task<string> ReadLogFileAsync();

        Task ClearLogFileAsync();
    }
}
