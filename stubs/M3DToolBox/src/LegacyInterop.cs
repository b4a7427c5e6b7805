// Stand-in for the COM interop of the native 3D toolbox as the ULD model sees it (Landeno.Ralneren.M3DToolBox).
namespace Landeno.Ralneren.M3DToolBox
{
    public struct tagAxisRotateParameters
    {
        public int bIsRotatable;
        public double dMin;
        public double dMax;
        public double dStep;
        public double dDefaultAngle;
    }
}

namespace Landeno.Ralneren.M3DToolBox.Abstract.Enums
{
    public enum Shape2D
    {
        Circle,
        Rectangle,
        Ring
    }
}
