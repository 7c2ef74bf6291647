/*
 * Holds a temporary directory's Path and is IDisposable, so it can sit in a using block.
 */
using System;

namespace Jaldanex.Guide.Utilities
{
    public interface ITemporaryDirectory : IDisposable
    {
        string Path { get; }
    }
}
