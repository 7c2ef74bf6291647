/*
 * Keeps error messages in the order they arrive and marks the import failed, while plain, warning
 * and retry messages are dropped.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Tests
{
    internal class TestLogger : IPsdImportLogger
    {
        public List<string> Errors { get; } = new List<string>();

        public PsdImportStatus Status { get; set; }

        public void Log(string message)
        {
        }

        public void LogError(string message)
        {
            Errors.Add(message);
            // Status stays Failed once any error is logged; nothing here resets it.
            Status = PsdImportStatus.Failed;
        }

        public void LogWarning(string message)
        {
        }

        public void LogRetryError(string message)
        {
        }
    }
}
