/*
 * Declares one getter for each kind of feature data provider, each returning the matching provider
 * interface. Implementations decide which concrete objects they return.
 */
namespace Structure.LUMsearchManufFeatures.Features
{
    /// <summary>Interface for the factory that creates the file provider objects.</summary>
    public interface IFeatureDataProviderFactory
    {
        IPdfProvider GetAdditionalPdfProvider();

        IApplicationImageProvider GetApplicationImageProvider();

        IPhotometricFilesProvider GetPhotometricFilesProvider();

        ISketchImageProvider GetSketchImageProvider();

        IDeepLinkProvider GetDeepLingProvider();

        IAdditionalProductImageProvider GetAdditionalProductImagesProvider();
    }
}
