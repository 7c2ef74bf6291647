/*
 * Request message with export number 44. It carries a byte RequestId and the language to switch
 * to.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Aspect
{
    [MessageExport(44)]
    public class SetLanguage : IRequest
    {
        /// <summary>
        /// The parameterless constructor leaves LanguageId null and RequestId at 0, so properties
        /// can be set one by one.
        /// </summary>
        public SetLanguage()
        { }

        /// <summary>
        /// Only LanguageId is set here; RequestId stays 0 until it is assigned.
        /// </summary>
        public SetLanguage(string languageId)
        {
            LanguageId = languageId;
        }

        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string LanguageId { get; set; }
    }
}
