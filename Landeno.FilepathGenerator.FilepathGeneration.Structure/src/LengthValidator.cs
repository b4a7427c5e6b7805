/*
 * Supplies length limits chosen once at construction from the running platform and checks string
 * lengths against them, limits included.
 */
using System;
using Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure
{
    public class LengthValidator : ILengthValidator
    {
        public int MaximumFilenameLength { get; }

        public int MaximumFilepathLength { get; }
        
        public LengthValidator()
        {
            // Unix gets separate limits of 255 for a name and 4096 for a path. Every other
            // platform uses 255 for both, so there a whole path may be no longer than a single
            // name.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                MaximumFilenameLength = 255;
                MaximumFilepathLength = 4096;
            }
            else
            {
                MaximumFilenameLength = 255;
                MaximumFilepathLength = 255;
            }
        }
        
        public bool IsFilenameValid(string filename)
        {
            // The check is inclusive, so a name of exactly 255 characters passes.
            return filename.Length <= MaximumFilenameLength;
        }

        public bool IsFilepathValid(string filepath)
        {
            return filepath.Length <= MaximumFilepathLength;
        }
    }
}
