using Jaldanex.Guide.Studio.ObjectDatabase;
using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    /// <summary>
    /// The rendered picture of a scene; <see cref="Bitmap"/> is null until rendered.
    /// </summary>
    public class Thumbnail : BindableBase
    {
        private TargetBitmap _bitmap;

        public Thumbnail(ObjectId id)
        {
            Id = id;
        }

        public ObjectId Id { get; }

        public TargetBitmap Bitmap
        {
            get => _bitmap;
            set => SetProperty(ref _bitmap, value);
        }
    }
}
