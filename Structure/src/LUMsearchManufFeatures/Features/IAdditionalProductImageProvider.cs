namespace Structure.LUMsearchManufFeatures.Features
{
    using System.Collections.Generic;

    using Structure.LUMsearchManufFeatures.Container;

    /// <summary>The additional product image provider.</summary>
    public interface IAdditionalProductImageProvider : IFeatureDataProvider
    {
        /// <summary>Gets the files related file if existing.</summary>
        /// <param name="articleReference">The article reference.</param>
        /// <returns>The pictures related to a definite article.</returns>
        List<LUMsearchFile> GetFiles(Article articleReference);
    }
}
