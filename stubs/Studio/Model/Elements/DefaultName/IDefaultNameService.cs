// Stand-in for the Studio editor (host program, not in this repository): the names the Studio gives new
// elements.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Studio.Model.Elements.DefaultName
{
    public interface IDefaultNameService
    {
        /// <summary>The name itself if unused, else the name followed by the lowest free number.</summary>
        string FindUniqueName(string name, IEnumerable<string> usedNames);
    }

    [Export(typeof(IDefaultNameService))]
    public class DefaultNameService : IDefaultNameService
    {
        public string FindUniqueName(string name, IEnumerable<string> usedNames)
        {
            var used = new HashSet<string>(usedNames);
            string baseName = name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            string candidate = name;
            for (int i = 1; used.Contains(candidate); i++)
            {
                candidate = baseName + i;
            }
            return candidate;
        }
    }
}
