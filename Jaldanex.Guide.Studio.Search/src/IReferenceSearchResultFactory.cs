/*
 * Declares the queries a factory answers to turn a model part into a reference search result: its
 * reference name, result and reference types, referencing part, jump target and icon part, plus
 * further parts to report as virtual references. Each query takes the project context along with
 * the part.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    public interface IReferenceSearchResultFactory : ISearchFactory
    {
        IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart);

        string GetReferenceName(IProjectContext projectContext, IModelPart modelPart);

        string GetResultType(IProjectContext projectContext, IModelPart modelPart);

        IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart);

        string GetReferenceType(IProjectContext projectContext, IModelPart modelPart);

        IModelPart GetReferenceJumpTarget(IProjectContext projectContext, IModelPart modelPart);

        IModelPart GetReferenceIconPart(IProjectContext projectContext, IModelPart modelPart);
    }
}
