/*
 * Models documents unpacked on the device. The base holds language, version, start file, root
 * folder and last update time. LicenseAgreement, FaqDocument and SamplePorgramm add only their
 * type, and an exception reports a missing document by its key.
 */
using System;

namespace Brirefen.Statistics.Core.Contract.Domain.Documents
{
    /// <summary>A document unpacked on the device: its start file and folder.</summary>
    public class StorageDocument
    {
        public string Language { get; set; }

        public Version Version { get; set; }

        public string StartFile { get; set; }

        public string RootPath { get; set; }

        /// <summary>
        /// Null when no update time is set.
        /// </summary>
        public DateTime? LastUpdate { get; set; }
    }

    public class LicenseAgreement : StorageDocument
    {
    }

    public class FaqDocument : StorageDocument
    {
    }

    public class SamplePorgramm : StorageDocument
    {
    }

    public class DocumentNotExistingException : Exception
    {
        public DocumentNotExistingException(string key)
            : base($"No document '{key}' exists.")
        {
        }
    }
}
