// Stand-in for the native 3D toolbox's vector type.
namespace M3DToolBox.Impl.MathTypes
{
    public class Vector3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static Vector3D operator +(Vector3D a, Vector3D b)
        {
            return new Vector3D { X = a.X + b.X, Y = a.Y + b.Y, Z = a.Z + b.Z };
        }
    }
}
