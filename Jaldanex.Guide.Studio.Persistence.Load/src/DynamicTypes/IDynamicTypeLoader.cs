using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes
{
    /// <summary>Makes the name of a stored type, such as objectref(GtfLabel), from its type arguments.</summary>
    public interface IDynamicTypeLoader
    {
        void SetArguments(IReadOnlyList<IDynamicTypeLoader> arguments);
        string GetName();
        bool IsReferenceType();
    }

    /// <summary>Exported for each generic type name (Id) of the stored formats.</summary>
    public interface IDynamicTypeCreator
    {
        string Id { get; }
        IDynamicTypeLoader CreateLoader();
    }
}
