// Stand-in for Prism (Prism.Logging): the logging contract this project implements.
namespace Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
