/*
 * Exception carrying only a message, for errors when saving a screenshot.
 */
using System;

namespace Jaldanex.Guide.Monitor.Service.Exceptions
{
    public class ScreenshotSavingException : Exception
    {
        public ScreenshotSavingException(string message) : base(message)
        {
        }
    }
}
