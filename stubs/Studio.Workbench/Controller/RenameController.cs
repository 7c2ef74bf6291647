// Stand-in for the Studio editor (host program, not in this repository): renames a model element in a
// write session. A name must be a plain identifier and differ from its siblings' names; else the shown
// name is reset and the rename activated again.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Controller
{
    public interface IRenameController
    {
        Task RenameAsync(IProjectContext projectContext, IEnumerable<INamedModelElement> siblings, IModelElement element,
            INamedModelElement oldNamedElement, string newName, RenameMode mode, Action reset, Action activate);
    }

    [Export(typeof(IRenameController))]
    public class RenameController : IRenameController
    {
        private static readonly Regex Identifier = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        public async Task RenameAsync(IProjectContext projectContext, IEnumerable<INamedModelElement> siblings, IModelElement element,
            INamedModelElement oldNamedElement, string newName, RenameMode mode, Action reset, Action activate)
        {
            if (newName == oldNamedElement.Name)
            {
                reset?.Invoke();
                return;
            }

            bool taken = siblings.Any(sibling => !ReferenceEquals(sibling, oldNamedElement) && sibling.Name == newName);
            if (newName == null || !Identifier.IsMatch(newName) || taken)
            {
                reset?.Invoke();
                activate?.Invoke();
                return;
            }

            await ModelAction.Execute(projectContext, session =>
            {
                oldNamedElement.GetType().GetProperties().First(p => p.Name == nameof(INamedModelElement.Name) && p.CanWrite).SetValue(oldNamedElement, newName);
                session.Save(element);
            });
        }
    }
}
