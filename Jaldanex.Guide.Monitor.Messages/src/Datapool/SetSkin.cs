/*
 * Declares the request message exported under id 48, carrying a skin id string and a request id.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(48)]
    public class SetSkin : IRequest
    {
        /// <summary>
        /// Leaves SkinId null and RequestId zero until assigned.
        /// </summary>
        public SetSkin()
        {
        }

        public SetSkin(string skinId)
        {
            SkinId = skinId;
        }

        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string SkinId { get; set; }
    }
}
