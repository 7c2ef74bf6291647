/*
 * Switches the remote datapool to a given language in two awaited round trips through the injected
 * connection service: a SetLanguage message carrying the language's Id, then a Commit. Each step
 * expects a StatusResponse, and any error code other than Ok throws
 * DatapoolValueWriteFailedException with that code and the language's name. The commit is sent
 * only after the set step has returned Ok.
 */
using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Messages.Datapool;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public class DatapoolLanguageHandler
    {
        private readonly IConnectionService _connectionService;

        public DatapoolLanguageHandler(IConnectionService connectionService)
        {
            _connectionService = connectionService;
        }

        /// <summary>
        /// Builds the request with ContextId fixed at 0, the same context that the later Commit
        /// message uses.
        /// </summary>
        private SetLanguage CreateSetLanguageMessage(Language item)
        {
            var command = new SetLanguage
            {
                ContextId = 0,
                LanguageId = item.Id
            };
            return command;
        }

        /// <summary>
        /// The set step must finish first. If it throws, the exception propagates and no Commit is
        /// sent.
        /// </summary>
        public async Task SetLanguageAsync(Language language)
        {
            await SendSetLanguageMessageAsync(language);
            await SendLanguageCommitMessageFor(language);
        }

        private async Task SendSetLanguageMessageAsync(Language language)
        {
            var setLanguageMessage = CreateSetLanguageMessage(language);
            var response = await _connectionService.GetResponseAsync<StatusResponse>(setLanguageMessage);
            // The error code is read again for the exception rather than reusing a stored value,
            // so the response is queried twice on failure.
            var statusOk = (GtfDatapoolErrorCode.Ok == response.ErrorCode());
            if (!statusOk)
            {
                throw new DatapoolValueWriteFailedException(response.ErrorCode(), language.Name);
            }
        }

        private async Task SendLanguageCommitMessageFor(Language language)
        {
            // The Commit carries only the context id and no language data, so the language name
            // appears only in the failure exception.
            var commitMessage = new Commit {ContextId = 0};
            var response = await _connectionService.GetResponseAsync<StatusResponse>(commitMessage);
            if (GtfDatapoolErrorCode.Ok != response.ErrorCode())
            {
                throw new DatapoolValueWriteFailedException(response.ErrorCode(), language.Name);
            }
        }
    }
}
