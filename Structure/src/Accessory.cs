using StructureEnums;
using System;

namespace Structure
{
    /// <summary>
    /// An accessory of a luminaire or lamp: its type, pictures, flux correction and spectrum.
    /// </summary>
    [Serializable]
    public class Accessory : BasicFilesObject
    {
        public AccessoryType AccessoryType { get; set; }

        public File Picture { get; set; }

        public File Picture2 { get; set; }

        public double FluxCorrectionFactor { get; set; } = 1;

        public Spectrum SpectrumRef { get; set; }
    }
}
