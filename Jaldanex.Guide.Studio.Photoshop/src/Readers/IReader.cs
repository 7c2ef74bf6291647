/*
 * Common contract for reading from a stream into a PsdFile while reporting to a logger.
 */
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers {

	internal interface IReader {
		void Read(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger);
	}
}
