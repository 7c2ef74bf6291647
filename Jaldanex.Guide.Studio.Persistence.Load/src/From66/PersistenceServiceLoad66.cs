/*
 * A MEF-exported IPersistenceServiceLoad, created fresh for each import, that loads through
 * DatabaseObjectReader66 and accepts versions from 6.6.0 upward.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load.From66
{
  [Export(typeof(IPersistenceServiceLoad))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  internal class PersistenceServiceLoad66 : AbstractPersistenceServiceLoad
  {
    private static readonly ApplicationVersion Version66 = new ApplicationVersion(6, 6, 0);

    [ImportingConstructor]
    public PersistenceServiceLoad66(IFileService fileService)
      : base(new DatabaseObjectReader66(fileService))
    {
    }

    public override bool CanHandleVersion(ApplicationVersion version)
    {
      // There is no upper bound, so a later version such as 7.0.0 also returns true.
      return version >= Version66;
    }
  }
}
