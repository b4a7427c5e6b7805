namespace Structure.LUMsearchManufFeatures.Features
{
    using System.Collections.Generic;

    using Structure.LUMsearchManufFeatures.Container;

    /// <summary>The photometric files provider.</summary>
    public interface IPhotometricFilesProvider : IFeatureDataProvider
    {
        /// <summary>Gets the Photometric files related to luminaire, format 3 LDT If 4, FXP If 5, IES If 6 and format 7 UGR</summary>
        /// <param name="articleReference">The article reference.</param>
        /// <returns>The photometric files related to a defined article.</returns>
        List<LUMsearchFile> GetFiles(Article articleReference);
    }
}
