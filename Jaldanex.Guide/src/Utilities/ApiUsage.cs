/*
 * Names kinds of API usage; it holds one member, SpeechExtension.
 */
namespace Jaldanex.Guide.Utilities
{
    public enum ApiUsage
    {
        SpeechExtension,
    }
}
