/*
 * Pairs a parsed value with a flag telling whether parsing succeeded.
 */
namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    internal struct ParserResult<T>
    {
        public bool Success;
        public T Value;
    }
}
