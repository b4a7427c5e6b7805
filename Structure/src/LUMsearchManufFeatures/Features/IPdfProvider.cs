namespace Structure.LUMsearchManufFeatures.Features
{
    using System.Collections.Generic;

    using Structure.LUMsearchManufFeatures.Container;

    /// <summary>The PdfProvider.</summary>
    public interface IPdfProvider : IFeatureDataProvider
    {
        /// <summary>Gets the PDFs related to luminaire.</summary>
        /// <param name="articleReference">The article reference.</param>
        /// <returns>The PDFs related to a defined article.</returns>
        List<AdditionalPDF> GetPdfs(Article articleReference);
    }
}
