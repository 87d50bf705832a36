/*
 * Declares two awaitable report calls. One takes a sequence of ChartViewModel items with a flag
 * that chooses chart or table, and the other takes InteractiveTableData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Mobile.ViewModels;

namespace Brirefen.Statistics.Mobile.Services
{
    public interface IReportUiService
    {
        Task CreateAndShowReportAsync(IEnumerable<ChartViewModel> chartViewModels, bool showChartInsteadOfTable);

        Task CreateAndShowInteractiveTableReportAsync(InteractiveTableData interactiveTableData);
    }
}
