/*
 * Sort order constants for logger categories, rising in steps of ten from the state machine
 * category at 10 to the generic one at 50.
 */
namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider
{
    internal static class LoggerCategoryOrderDefinitions
    {
        public const int STATEMACHINE_ORDER = 10;
        public const int EVENT_ORDER = 20;
        public const int DATAPOOL_ORDER = 30;
        public const int TRACEMESSAGE_ORDER = 40;
        public const int GENERIC_ORDER = 50;
    }
}
