/*
 * LdcData is a read-only record of luminaire data: case and Leo sizes on three axes, a 2D shape
 * ID, heights at C0, C90, C180 and C270, lamp count, total load, an image, LumDistTypeId, a lamp
 * name and an error flag. The constructor sets every value once, and the private setters keep
 * outside code from changing them.
 */
using System.Drawing;

namespace Structure
{
    public class LdcData
    {
        /// <summary>
        /// Arguments are positional and mostly double, so their order matters: hasError and image
        /// follow totalLoad, and lumDistTypeId and lampName come last, which differs from the order
        /// of the properties.
        /// </summary>
        public LdcData(double caseSizeX, double caseSizeY, double caseSizeZ,
                       double leoSizeX, double leoSizeY, double leoSizeZ,
                       int shape2DId, double c0Height, double c90Height,
                       double c180Height, double c270Height, int nrLamps,
                       double totalLoad, bool hasError, Image image,
                       int lumDistTypeId, string lampName)
        {
            CaseSizeX = caseSizeX;
            CaseSizeY = caseSizeY;
            CaseSizeZ = caseSizeZ;
            LeoSizeX = leoSizeX;
            LeoSizeY = leoSizeY;
            LeoSizeZ = leoSizeZ;
            Shape2DId = shape2DId;
            LumDistTypeId = lumDistTypeId;
            C0Height = c0Height;
            C90Height = c90Height;
            C180Height = c180Height;
            C270Height = c270Height;
            LampName = lampName;
            NrLamps = nrLamps;
            TotalLoad = totalLoad;
            // The Image reference is kept as passed, so disposing it elsewhere also affects this
            // object.
            Image = image;
            HasError = hasError;
        }

        public int LumDistTypeId { get; private set; }
        public bool HasError { get; private set; }
        public double CaseSizeX { get; private set; }
        public double CaseSizeY { get; private set; }
        public double CaseSizeZ { get; private set; }
        public double LeoSizeX { get; private set; }
        public double LeoSizeY { get; private set; }
        public double LeoSizeZ { get; private set; }
        public int Shape2DId { get; private set; }
        public double C0Height { get; private set; }
        public double C90Height { get; private set; }
        public double C180Height { get; private set; }
        public double C270Height { get; private set; }
        public int NrLamps { get; private set; }
        public double TotalLoad { get; private set; }
        public Image Image { get; private set; }
        public string LampName { get; private set; }
    }
}
