/*
 * Immutable value type holding the six doubles that PsdDescriptorBinaryReader.ReadTransformation
 * reads, in the order xx, xy, yx, yy, tx, ty. A default instance has all six set to zero.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    public struct Transformation
    {
        public readonly double Xx;

        public readonly double Xy;

        public readonly double Yx;

        public readonly double Yy;
        public readonly double Tx;
        public readonly double Ty;

        public Transformation(double xx, double xy, double yx, double yy, double tx, double ty)
        {
            Xx = xx;
            Xy = xy;
            Yx = yx;
            Yy = yy;
            Tx = tx;
            Ty = ty;
        }
    }
}
