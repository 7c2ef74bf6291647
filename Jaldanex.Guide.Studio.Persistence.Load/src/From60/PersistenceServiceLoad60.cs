/*
 * Offers loading for application versions before 6.6.0, reusing the common load logic with a
 * DatabaseObjectReader60. Because the part is NonShared, every MEF import receives its own
 * instance.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load.From60
{
	[Export(typeof(IPersistenceServiceLoad))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	internal class PersistenceServiceLoad60 : AbstractPersistenceServiceLoad
	{
		private static readonly ApplicationVersion Version66 = new ApplicationVersion(6, 6, 0);

		[ImportingConstructor]
		public PersistenceServiceLoad60(IFileService fileService) : base(new DatabaseObjectReader60(fileService))
		{ }

		public override bool CanHandleVersion(ApplicationVersion version)
		{
			return version < Version66;
		}
	}
}
