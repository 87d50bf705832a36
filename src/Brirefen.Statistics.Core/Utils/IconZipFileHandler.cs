/*
 * Unpacks a stream into named entries and reads the icon list from the "icons.json" entry. Each
 * listed icon then gets the bytes of the entry whose name, without its extension, is the icon's
 * key, an underscore and its resolution.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Utils
{
    /// <summary>
    /// Unpacks packed icons: the entry "icons.json" lists the icon entries, the entry "&lt;key&gt;_&lt;resolution&gt;.&lt;extension&gt;" holds an icon's binary.
    /// </summary>
    public class IconZipFileHandler : IIconZipFileHandler
    {
        private const string IconEntriesFileName = "icons.json";

        public IList<IconEntry> ExtractIconsFromZipStream(System.IO.Stream stream)
        {
            Guard.ArgumentNotNull(stream, nameof(stream));

            var files = StreamHelper.ExtractPackedData(stream);
            var iconEntries = JsonHelper.Deserialize<IconEntry>(files[IconEntriesFileName]);
            foreach (var iconEntry in iconEntries)
            {
                var binaryName = $"{iconEntry.Key}_{iconEntry.Resolution}";
                // Single throws unless exactly one entry matches. For example, "logo_2x.png" and
                // "logo_2x.svg" would both match key "logo" with resolution "2x".
                iconEntry.IconBinary = files.Single(f => Path.GetFileNameWithoutExtension(f.Key) == binaryName).Value;
            }

            return iconEntries;
        }
    }
}
