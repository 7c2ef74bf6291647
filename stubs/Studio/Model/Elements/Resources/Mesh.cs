// Stand-in for the Studio editor (host program, not in this repository): resources that widget properties
// hold: a mesh file and an image-based-light file.
namespace Jaldanex.Guide.Studio.Model.Elements.Resources
{
    public class Mesh : ResourceElement
    {
        public Mesh() : base("mesh")
        {
        }

        /// <summary>The mesh file, relative to the project folder.</summary>
        public string File { get; set; }
    }

    public class IBL : ResourceElement
    {
        public IBL() : base("ibl")
        {
        }

        /// <summary>The image-based-light file, relative to the project folder.</summary>
        public string File { get; set; }
    }
}
