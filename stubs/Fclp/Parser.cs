// Stand-in for FluentCommandLineParser (Fclp): a small parser for options set up with a short and a
// long name and a callback. "-x" names a short option, "--name" a long one; a value option takes the
// next argument (a list option every following one) that does not start with '-', a bool option
// takes none. Arguments outside an option are orphans. Unknown options, missing or invalid values
// and orphans nobody captures are errors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fclp.Internals;

namespace Fclp
{
    public class FluentCommandLineParser
    {
        private readonly List<CommandLineOption> _options = new List<CommandLineOption>();
        private readonly List<Action<string>> _orphanCallbacks = new List<Action<string>>();

        public IEnumerable<ICommandLineOption> Options => _options;

        public ICommandLineOptionFluent<T> Setup<T>(char shortName, string longName)
        {
            var option = new CommandLineOption<T>(shortName.ToString(), longName);
            _options.Add(option);
            return option;
        }

        public void CaptureOrphans(Action<string> callback)
        {
            _orphanCallbacks.Add(callback);
        }

        public ICommandLineParserResult Parse(string[] args)
        {
            var errors = new List<string>();
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                if (!arg.StartsWith("-") || arg.Length < 2)
                {
                    if (_orphanCallbacks.Count == 0)
                    {
                        errors.Add($"Unexpected argument '{arg}'.");
                    }
                    _orphanCallbacks.ForEach(callback => callback(arg));
                    continue;
                }

                // Only "-" and "--" mark an option here, and a value is always the next argument;
                // Fclp also takes a "/" prefix and a value joined by "=" or ":".
                var name = arg.StartsWith("--") ? arg.Substring(2) : arg.Substring(1);
                var matches = _options.Where(o => arg.StartsWith("--") ? o.LongName == name : o.ShortName == name).ToList();
                if (matches.Count == 0)
                {
                    // An unknown option is an error in this stub, so it sets HasErrors; Fclp
                    // instead lists such options in its result and does not count them as errors.
                    errors.Add($"Unknown option '{arg}'.");
                    continue;
                }

                var values = new List<string>();
                var wanted = matches[0].ValueCount;
                while (values.Count < wanted && i + 1 < args.Length && !args[i + 1].StartsWith("-"))
                {
                    values.Add(args[++i]);
                }
                if (wanted > 0 && values.Count == 0)
                {
                    errors.Add($"Option '{arg}' needs a value.");
                    // A color name that no Color element defines gives null in this stub, so the
                    // rule matches but paints nothing; AvalonEdit rejects such a reference as an
                    // invalid definition.
                    continue;
                }

                try
                {
                    matches.ForEach(o => o.Bind(values));
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    errors.Add($"Option '{arg}' has an invalid value '{string.Join(" ", values)}'.");
                }
            }
            return new CommandLineParserResult(errors);
        }
    }

    public interface ICommandLineOptionFluent<T>
    {
        ICommandLineOptionFluent<T> WithDescription(string description);
        ICommandLineOptionFluent<T> Callback(Action<T> callback);
    }

    public interface ICommandLineParserResult
    {
        bool HasErrors { get; }
        string ErrorText { get; }
    }

    internal class CommandLineParserResult : ICommandLineParserResult
    {
        private readonly List<string> _errors;

        public CommandLineParserResult(List<string> errors)
        {
            _errors = errors;
        }

        public bool HasErrors => _errors.Count > 0;
        public string ErrorText => string.Join(Environment.NewLine, _errors);
    }

    internal abstract class CommandLineOption : ICommandLineOption
    {
        protected CommandLineOption(string shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public string ShortName { get; }
        public string LongName { get; }
        public string Description { get; protected set; }

        /// <summary>How many values the option takes: none for a bool, any number for a list, else one.</summary>
        public abstract int ValueCount { get; }

        public abstract void Bind(List<string> values);
    }

    internal class CommandLineOption<T> : CommandLineOption, ICommandLineOptionFluent<T>
    {
        private static readonly Type ElementType = typeof(T).IsGenericType ? typeof(T).GetGenericArguments()[0] : null;
        private Action<T> _callback;

        public CommandLineOption(string shortName, string longName) : base(shortName, longName)
        {
        }

        public override int ValueCount => typeof(T) == typeof(bool) ? 0 : ElementType != null ? int.MaxValue : 1;

        public ICommandLineOptionFluent<T> WithDescription(string description)
        {
            Description = description;
            return this;
        }

        public ICommandLineOptionFluent<T> Callback(Action<T> callback)
        {
            _callback = callback;
            return this;
        }

        public override void Bind(List<string> values)
        {
            object value;
            if (typeof(T) == typeof(bool))
            {
                value = true;
            }
            else if (ElementType != null)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(T));
                values.ForEach(v => list.Add(Convert(v, ElementType)));
                value = list;
            }
            else
            {
                value = Convert(values[0], typeof(T));
            }
            _callback?.Invoke((T)value);
        }

        private static object Convert(string value, Type type)
        {
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
