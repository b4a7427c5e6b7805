namespace Structure.LUMsearchManufFeatures.Features
{
    using System.Collections.Generic;

    /// <summary>The deep link provider.</summary>
    public interface IDeepLinkProvider : IFeatureDataProvider
    {
        /// <summary>Gets the texts to a deep links.</summary>
        /// <param name="articleReference">The article reference.</param>
        /// <returns>The texts to a deep link.</returns>
        Dictionary<string, string> GetTexts(Article articleReference);
    }
}
