namespace Structure.LUMsearchManufFeatures.Features
{
    using System.Collections.Generic;

    using Structure.LUMsearchManufFeatures.Container;

    /// <summary>The application image provider.</summary>
    public interface IApplicationImageProvider : IFeatureDataProvider
    {
        /// <summary>Gets the applications related to luminaire.</summary>
        /// <param name="articleReference">The article reference.</param>
        /// <returns>The applications related to a defined article.</returns>
        List<Application> GetApplications(Article articleReference);
    }
}
