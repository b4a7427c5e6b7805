using System;

namespace Structure
{
    /// <summary>
    /// Heights of a light emitting object in the four C planes (table GeometryHeightLightEmittingObject).
    /// </summary>
    [Serializable]
    public class GeometryHeightLEO
    {
        public int ID { get; set; } = -1;

        public double HeightC0 { get; set; }

        public double HeightC90 { get; set; }

        public double HeightC180 { get; set; }

        public double HeightC270 { get; set; }
    }
}
