/*
 * Writes import log lines as UTF-8 text to a supplied stream while tracking the most severe status
 * seen, which ImportProgressStatus reads.
 */
using Jaldanex.Guide.Studio.Photoshop.Utils;
using System;
using The = System.IO;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    internal class StreamLogger : IPsdImportLogger, IDisposable
    {
        private readonly The.StreamWriter _stream;

        public PsdImportStatus Status
        {
            get; set;
        }

        public StreamLogger(The.Stream stream)
        {
            _stream = new The.StreamWriter(stream, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Disposing the writer also closes the underlying stream, so the caller's stream is
        /// unusable afterwards.
        /// </summary>
        public void Dispose()
        {
            _stream.Flush();
            _stream.Dispose();
        }

        public void Log(string message)
        {
            _stream.WriteLine(message);
        }

        public void LogError(string message)
        {
            Log(message);
            // Unlike warnings, this assignment is unconditional and overrides any earlier status.
            Status = PsdImportStatus.Failed;
        }

        public void LogWarning(string message)
        {
            Log(message);

            // A warning only raises Status; if its enum value is already Warning or higher, it is
            // left unchanged.
            if (Status >= PsdImportStatus.Warning)
            {
                return;
            }

            Status = PsdImportStatus.Warning;
        }

        public void LogRetryError(string message)
        {
            Log(message);

            if (Status >= PsdImportStatus.Retry)
            {
                return;
            }

            Status = PsdImportStatus.Retry;
        }
    }
}
