/*
 * Applies a skin on the remote datapool by sending a SetSkin message with the skin's Id, then a
 * Commit with ContextId 0. Each message is awaited through the injected connection service as a
 * StatusResponse. A non-Ok error code from either step throws DatapoolValueWriteFailedException
 * carrying the code and the skin's name, which stops the sequence.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Messages.Datapool;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public class DatapoolSkinHandler
    {
        private readonly IConnectionService _connectionService;

        /// <summary>
        /// The ImportingConstructor attribute tells MEF composition to use this constructor, so the
        /// container supplies the connection service.
        /// </summary>
        [ImportingConstructor]
        public DatapoolSkinHandler(IConnectionService connectionService)
        {
            _connectionService = connectionService;
        }

        public async Task SetSkinAsync(Skin skin)
        {
            await SendSetSkinMessageAsync(skin);
            await SendSkinCommitMessageFor(skin);
        }

        /// <summary>
        /// Unlike the language request, SetSkin sets only SkinId, and no ContextId is assigned
        /// here.
        /// </summary>
        private SetSkin CreateSetLanguageMessage(Skin skin)
        {
            var command = new SetSkin
            {
                SkinId = skin.Id
            };
            return command;
        }

        private async Task SendSetSkinMessageAsync(Skin skin)
        {
            var setLanguageMessage = CreateSetLanguageMessage(skin);
            var response = await _connectionService.GetResponseAsync<StatusResponse>(setLanguageMessage);
            var statusOk = (GtfDatapoolErrorCode.Ok == response.ErrorCode());
            if (!statusOk)
            {
                throw new DatapoolValueWriteFailedException(response.ErrorCode(), skin.Name);
            }
        }

        /// <summary>
        /// Runs only after SendSetSkinMessageAsync has returned without throwing. Its own failure
        /// still reports the skin's name, so callers cannot tell from the exception arguments which
        /// step failed.
        /// </summary>
        private async Task SendSkinCommitMessageFor(Skin skin)
        {
            var commitMessage = new Commit {ContextId = 0};
            var response = await _connectionService.GetResponseAsync<StatusResponse>(commitMessage);
            if (GtfDatapoolErrorCode.Ok != response.ErrorCode())
            {
                throw new DatapoolValueWriteFailedException(response.ErrorCode(), skin.Name);
            }
        }
    }
}
