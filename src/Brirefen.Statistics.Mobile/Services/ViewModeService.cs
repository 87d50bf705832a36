/*
 * Holds the current view mode in memory, starting at ChartAndTable, and reports each change to
 * metrics before storing it.
 */
using JetBrains.Annotations;

using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Required;

namespace Brirefen.Statistics.Mobile.Services
{
    public class ViewModeService : IViewModeService
    {
        private readonly IMetrics metrics;

        public ViewModeService(IMetrics metrics)
        {
            this.metrics = metrics;
            CurrentViewMode = EViewMode.ChartAndTable;
        }

        public EViewMode CurrentViewMode { get; private set; }

        public void SetCurrentViewMode(EViewMode viewMode)
        {
            // Tracked even when the new mode equals the current one.
            this.metrics.TrackViewModeChangedEvent(viewMode);
            CurrentViewMode = viewMode;
        }
    }
}
