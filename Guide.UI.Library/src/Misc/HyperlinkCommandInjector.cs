/*
 * Rewrites XAML markup text so that every Hyperlink element binds a command instead of navigating.
 * CreateCommandInjectedString runs two regex passes in order: the first normalizes closing tags
 * and the second rewrites opening tags. For each opening tag, the second pass appends a Command
 * binding built from the stored command name and renames NavigateUri to CommandParameter. It also
 * collapses whitespace outside quoted values and turns a parameter value that starts with "." into
 * an absolute file URI under the application folder. The command name lives in _command and must
 * be set through SetCommand before conversion; while it is empty, tags are only renamed and
 * tidied.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Jaldanex.Guide.Utilities;
using log4net;

namespace Jaldanex.Guide.Ui.Misc
{
    /// <summary>
    ///     This class injects a command to a given xaml-string for Hyperlink elements
    ///     so the Hyperlinks are supposed to be commandable.
    /// </summary>
    public class HyperlinkCommandInjector
    {
        #region Constants

        /// <summary>
        /// Group 1 is the tag body without the angle brackets and without a self-closing slash, so
        /// an appended attribute lands before "/&gt;" as well as before "&gt;".
        /// </summary>
        private const string HYPERLINK_PATTERN = @"<(\s*Hyperlink(\s+.*?)*)\/?>";
        /// <summary>
        /// Group 2 is the quoted value with surrounding whitespace trimmed, while group 1 also
        /// holds the attribute name and quotes.
        /// </summary>
        private const string COMMAND_PARAMETER_PATTERN = @"(\s*CommandParameter=""\s*(.*?)\s*"")";
        /// <summary>
        /// Matches closing tags that contain stray whitespace, such as "&lt;/ Hyperlink &gt;".
        /// </summary>
        private const string CLOSE_HYPERLINK_PATTERN = @"<\/\s*Hyperlink\s*>";

        #endregion

        #region Fields

        /// <summary>
        /// Binding path inserted into each tag; an empty value turns injection off.
        /// </summary>
        private string _command = string.Empty;

        #endregion

        #region Methods

        /// <summary>
        ///     Creates the command injected string.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public string CreateCommandInjectedString(string input)
        {
            var actions = new Func<string, string>[] {CreateClosingHyperlink, CreateHyperlink};
            return actions.Aggregate(input, (current, action) => action(current));
        }

        private static bool IsRelativePath(string originalPath)
        {
            return !Path.IsPathRooted(originalPath) && originalPath.StartsWith(".");
        }

        private string BeautifyWhiteSpaces(string replace)
        {
            // Collapses each whitespace run to one space only where the rest of the string holds
            // an even number of quotes, that is, outside quoted attribute values, so "a  b" inside
            // quotes keeps both spaces.
            var first = Regex.Replace(replace, @"\s+(?=[^""]*(?:""[^""]*""[^""]*)*$)", " ");
            // Then removes whitespace right after "<", turning "< Hyperlink" into "<Hyperlink".
            return Regex.Replace(first, @"<\s+", "<");
        }

        private string CreateClosingHyperlink(string originalHyperlink)
        {
            return Regex.Replace(originalHyperlink, CLOSE_HYPERLINK_PATTERN, CreateClosingHyperlinkForMatch);
        }

        private string CreateClosingHyperlinkForMatch(Match match)
        {
            return "</Hyperlink>";
        }

        private string CreateHyperlink(string originalHyperlink)
        {
            return Regex.Replace(originalHyperlink, HYPERLINK_PATTERN, InjectCommand);
        }

        private string InjectCommand(Match match)
        {
            var originalGroupValue = match.Groups[1].Value;

            var injectedGroupValue = originalGroupValue;
            // "Command" also matches "CommandParameter", so a tag that already carries either
            // attribute gets no extra binding.
            if (IsInjectionNeeded(originalGroupValue))
            {
                injectedGroupValue += GetCommand();
            }

            // Works because group 1 is the whole tag minus its delimiters, so the replacement
            // keeps "<" and ">" or "/>" around it.
            var replacedCommandString = match.Value.Replace(originalGroupValue, injectedGroupValue);

            // Replace NavigateUri= with CommandParameter=
            var replaced = replacedCommandString.Replace("NavigateUri", "CommandParameter");
            // The rename hits every occurrence of "NavigateUri" in the tag text, values included.
            // With command "OpenCommand", <Hyperlink  NavigateUri="./a.pdf"> becomes <Hyperlink
            // CommandParameter="./a.pdf" Command="{Binding OpenCommand}"> at this point.
            replaced = BeautifyWhiteSpaces(replaced);
            // In that example, "./a.pdf" is then replaced by the file URI of a.pdf in the
            // application folder.
            return Regex.Replace(replaced, COMMAND_PARAMETER_PATTERN, MakeRelativePathesAbsolute);
        }

        private string MakeRelativePathesAbsolute(Match match)
        {
            var originalGroupValue = match.Groups[2].Value;
            var newGroupValue = IsRelativePath(originalGroupValue) ? CorrectRelativePath(originalGroupValue) : originalGroupValue;
            // Replaces only the value inside the matched attribute text, keeping the attribute
            // name and quotes.
            return match.Value.Replace(originalGroupValue, newGroupValue);
        }

        private string CorrectRelativePath(string originalGroupValue)
        {
            var applicationFolder = GuideApplicationInfo.GetApplicationFolder();
            var combinedPath = Path.Combine(applicationFolder, originalGroupValue);
            var fullPath = Path.GetFullPath(combinedPath);
            var uri = new Uri(fullPath);
            return uri.ToString();
        }

        private bool IsInjectionNeeded(string originalGroupValue)
        {
            // Already existing command
            // Command should be set
            return !originalGroupValue.Contains("Command") && !string.IsNullOrEmpty(_command);
        }

        private string GetCommand()
        {
            // Produces text such as ' Command="{Binding OpenCommand}"'; the doubled braces emit
            // literal braces, and the leading space separates it from the previous attribute.
            return $" Command=\"{{Binding {_command}}}\"";
        }

        /// <summary>
        ///     Sets the command. Replaces the given string command with the current command
        /// </summary>
        /// <param name="newCommand">The new command.</param>
        public void SetCommand(string newCommand)
        {
            // The text is used as a binding path; null or empty stops injection.
            _command = newCommand;
        }

        /// <summary>
        ///     Sets the command. Replaces the given object command with the current command
        /// </summary>
        /// <param name="newCommand">The new command.</param>
        public void SetCommand(object newCommand)
        {
        }

        /// <summary>
        ///     Sets the command.
        /// </summary>
        /// <param name="expression">The expression with command as property name.</param>
        /// <exception cref="System.ArgumentException">
        /// </exception>
        public void SetCommand(Expression<Func<ICommand>> expression)
        {
            // Expression<T> derives from LambdaExpression, so this cast yields null only when
            // expression itself is null.
            var lambda = expression as LambdaExpression;
            if (lambda == null)
            {
                throw new ArgumentException();
            }

            // Accepts only a plain member access such as () => OpenCommand; a method call or
            // conversion in the body throws.
            var member = lambda.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException();
            }

            // Only the member name is kept, so () => Vm.OpenCommand binds "OpenCommand", which
            // resolves against the data context.
            var propertyName = member.Member.Name;

            SetCommand(propertyName);
        }
        #endregion
    }
}
