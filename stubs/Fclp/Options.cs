// Stand-in for FluentCommandLineParser (Fclp): the option and formatter contracts this project calls.
using System.Collections.Generic;

namespace Fclp.Internals
{
    public interface ICommandLineOption
    {
        string ShortName { get; }
        string LongName { get; }
        string Description { get; }
    }
}

namespace Fclp
{
    using Fclp.Internals;

    public interface ICommandLineOptionFormatter
    {
        string Format(IEnumerable<ICommandLineOption> options);
    }
}
