/*
 * Encodes a WPF bitmap source as a single-frame PNG and writes it to the given path through the
 * injected file service. MEF supplies that service through the importing constructor and exports
 * the writer as the image writer implementation.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Photoshop.PsdPlugin
{
    [Export(typeof(IImageWriter))]
    internal class PngImageWriter : IImageWriter
    {
        private readonly IFileService _fileService;

        [ImportingConstructor]
        public PngImageWriter(IFileService fileService)
        {
            _fileService = fileService;
        }

        public bool Save(string file, BitmapSource source)
        {
            // A null source returns false before any folder or file is touched.
            if (source == null)
            {
                return false;
            }

            var encoder = GetEncoder(source);
            Save(file, encoder);

            return true;
        }

        private void Save(string file, BitmapEncoder encoder)
        {
            var folder = Path.GetDirectoryName(file);
            // The folder is requested before the stream opens, so nested output paths have a
            // directory to land in.
            _fileService.CreateDirectory(folder);

            using (var stream = _fileService.CreateNewFileStream(file))
            {
                encoder.Save(stream);
            }
        }

        private static PngBitmapEncoder GetEncoder(BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            // The source is wrapped as the encoder's only frame.
            encoder.Frames.Add(BitmapFrame.Create(source));

            return encoder;
        }
    }
}
