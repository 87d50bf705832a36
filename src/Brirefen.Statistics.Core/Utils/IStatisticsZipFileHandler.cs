/*
 * Asynchronously reads a Stream into a list of Statistic entities.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Utils
{
    public interface IStatisticsZipFileHandler
    {
        Task<IList<Statistic>> ExtractStatisticsFromZipStreamAsync(Stream stream);
    }
}
