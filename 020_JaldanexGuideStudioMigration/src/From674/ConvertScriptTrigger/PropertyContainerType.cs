using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Storage.Persistence.Legacy.Objects;
using Jaldanex.Guide.Studio.Storage.Persistence.ObjectDatabase;
using static Jaldanex.Guide.Studio.Storage.Persistence.ObjectDatabase.ObjectDatabaseNames;
using static Jaldanex.Guide.Studio.Storage.Persistence.Legacy.Objects.ProjectSerializationNames;
using Guardian = Jaldanex.Guide.Studio.Storage.Persistence.Legacy.Objects.Guardian;
using static Jaldanex.Guide.Studio.Storage.Persistence.XmlSerializationNames;

namespace Jaldanex.Guide.Studio.Migration.From674.ConvertScriptTrigger
{
    public enum PropertyContainerType
    {
        Feature,
        Widget
    }
}
