/*
 * Extends ILoadable with a FilterChanged event, the control's EFilterType and two read-only flags
 * about its filter values.
 */
using System;

using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    public interface IFilterControlViewModel : ILoadable
    {
        event EventHandler<EventArgs> FilterChanged;

        EFilterType FilterType { get; }

        bool HasFilterValues { get; }

        bool IsFilterSetAndFullyQualified { get; }
    }
}
