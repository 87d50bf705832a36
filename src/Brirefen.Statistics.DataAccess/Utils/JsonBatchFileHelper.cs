/*
 * Builds and finds numbered batch files that sit next to a base JSON file path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brirefen.Statistics.DataAccess.Utils
{
    public static class JsonBatchFileHelper
    {
        public static IList<string> GetExistingBatchFiles([System.Diagnostics.CodeAnalysis.NotNull] string filePath)
        {
            string fileNameNoExtension = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);
            DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(filePath));
            FileInfo[] existingFilesWithBatch = directoryInfo.GetFiles($"{fileNameNoExtension}.*{extension}");

            return existingFilesWithBatch.Select(d => d.FullName).ToList();
        }

        public static string CreateBatchFileName([System.Diagnostics.CodeAnalysis.NotNull] string filePath, int index)
        {

            string fileNameNoExtension = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);
            // Index 3 on data/charts.json gives data/charts.3.json, which the search pattern above
            // matches.
            return Path.Combine(Path.GetDirectoryName(filePath), $"{fileNameNoExtension}.{index}{extension}");
        }
    }
}
