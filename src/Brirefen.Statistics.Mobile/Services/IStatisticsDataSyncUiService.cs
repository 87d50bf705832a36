/*
 * Declares an UpdateProgress event carrying ProgressEventArgs, an awaitable check that returns an
 * EStatisticsDataUpdateState, and an awaitable update that returns a bool.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.Services
{
    public interface IStatisticsDataSyncUiService
    {
        event EventHandler<ProgressEventArgs> UpdateProgress;

        Task<EStatisticsDataUpdateState> CheckForUpdatedStatisticsDataAsync();

        Task<bool> UpdateStatisticsDataWithAskingForUserCredentialsAsync();
    }
}
