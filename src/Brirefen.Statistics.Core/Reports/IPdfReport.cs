/*
 * Writes PDF reports to a file path, either from a report configuration or from interactive table
 * data; both methods return Task.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.InteractiveTable;

namespace Brirefen.Statistics.Core.Reports
{
    public interface IPdfReport
    {
        Task CreateReportAsync(string path, ReportConfig config);
        Task CreateInteractiveTableReport(string path, InteractiveTableData interactiveTableData);
    }
}
