namespace Structure.LUMsearchManufFeatures.Features
{
    /// <summary>Base of the feature data providers that the factory creates.</summary>
    public interface IFeatureDataProvider
    {
    }
}
