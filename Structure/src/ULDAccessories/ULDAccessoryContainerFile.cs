/*
 * Describes a stored file as an id, a type and its content in compressed Base64 form; the spectrum
 * variant adds a spectrum type and a label.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;

namespace Structure.ULDAccessories
{
    [Serializable]
    public class ULDAccessoryContainerFile
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string CompressedBase64Content { get; set; }

        [JsonIgnore]
        public string Hash { get; set; }
    }

    [Serializable]
    public class ULDAccessoryContainerSpectrum : ULDAccessoryContainerFile
    {
        public int SpectrumType { get; set; }
        public string Label { get; set; }
        public ULDAccessoryContainerSpectrum()
        {
            // Spectra default to file type 0.
            Type = 0;
        }
    }
}
