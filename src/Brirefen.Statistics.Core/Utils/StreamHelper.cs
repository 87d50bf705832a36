using Brirefen.Statistics.Helpers;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Brirefen.Statistics.Core.Utils {
	/// <summary>
	/// Helper class for asynchronous operation on streams.
	/// </summary>
	public static class StreamHelper {
		/// <summary>
		/// Unpacks all the files saved in the zip file from stream.
		/// </summary>
		/// <param name="stream">The stream containing zip file.</param>
		/// <returns></returns>
		public static IDictionary<string, byte[]> ExtractPackedData(Stream stream) {
			Guard.ArgumentNotNull(stream, nameof(stream));

			using (ZipInputStream zipInputStream = new ZipInputStream(stream)) {
				return ExtractData(zipInputStream);
			}
		}

		private static IDictionary<string, byte[]> ExtractData(ZipInputStream zipInputStream) {
			Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
			ZipEntry entry;
			// Each entry is read to its end before the next GetNextEntry call, because the zip is
			// read forward only.
			while ((entry = zipInputStream.GetNextEntry()) != null) {
				using (MemoryStream memoryStream = new MemoryStream()) {
					zipInputStream.CopyTo(memoryStream);
					// A second entry with the same name makes Add throw ArgumentException.
					files.Add(entry.Name, memoryStream.ToArray());
				}
			}

			return files;
		}
	}
}
