/*
 * Initialize is the only asynchronous member. The synchronous getters return nullable dates, three
 * keyed by application id and the statistics date by nothing.
 */
using System;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Services
{
    public interface ILastUpdateService
    {
        Task Initialize();

        DateTime? GetLastDocumentUpdateDate(string applicationId);

        DateTime? GetLastIconUpdateDate(string applicationId);

        DateTime? GetLastTranslationUpdateDate(string applicationId);

        DateTime? LastStatisticsUpdateDate();
    }
}
