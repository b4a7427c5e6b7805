namespace Structure.LUMsearchManufFeatures.Features
{
    using System.Collections.Generic;

    using Structure.LUMsearchManufFeatures.Container;

    /// <summary>The sketch image provider.</summary>
    public interface ISketchImageProvider : IFeatureDataProvider
    {
        /// <summary>Gets the sketch image file related to luminaire.</summary>
        /// <param name="articleReference">The article reference.</param>
        /// <returns>The picture related to a determined article.</returns>
        List<LUMsearchFile> GetFiles(Article articleReference);
    }
}
