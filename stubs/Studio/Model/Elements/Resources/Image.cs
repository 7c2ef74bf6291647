// Stand-in for the Studio editor (host program, not in this repository): resources that widget properties
// hold: an image file and a font.
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Resources
{
    public interface IImage : IModelElement
    {
        /// <summary>The image file, relative to the project's resource folder.</summary>
        string File { get; }
    }

    /// <summary>A resource element of the type the name gives, held by a widget property.</summary>
    public abstract class ResourceElement : IModelElement
    {
        private readonly string _typeName;

        protected ResourceElement(string typeName)
        {
            _typeName = typeName;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;

        public ObjectId Id { get; set; }

        public IModelElement Parent { get; set; }

        public IType ResolveType(IProjectContext projectContext)
        {
            return projectContext.TypeManager.FindType(_typeName);
        }
    }

    public class Image : ResourceElement, IImage
    {
        public Image() : base("image")
        {
        }

        public string File { get; set; }
    }

    public class Font : ResourceElement
    {
        public Font() : base("font")
        {
        }

        public int Size { get; set; }
    }
}
