/*
 * Exposes a read-only current EViewMode, which is set only through the SetCurrentViewMode method.
 */
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.Services
{
    public interface IViewModeService
    {
        EViewMode CurrentViewMode { get; }

        void SetCurrentViewMode(EViewMode viewMode);
    }
}
