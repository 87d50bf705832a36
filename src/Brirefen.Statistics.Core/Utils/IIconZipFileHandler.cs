/*
 * Synchronously reads a Stream of packed icons into IconEntry items, unlike the asynchronous
 * statistics zip handler.
 */
using System.Collections.Generic;
using System.IO;
using Brirefen.Statistics.Domain.ServicesApi.Models;

namespace Brirefen.Statistics.Core.Utils
{
    public interface IIconZipFileHandler
    {
        IList<IconEntry> ExtractIconsFromZipStream(System.IO.Stream stream);
    }
}
