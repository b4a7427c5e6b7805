namespace Landeno.FilepathGenerator.GenerationPattern.Enums
{
    /// <summary>
    /// Values of the article and of its lamp data, module or channel that a fragment can take.
    /// </summary>
    public enum DynamicPatternOptions
    {
        Manufacturer,
        ArticleId,
        ArticleNumber,
        ArticleName,
        ArticleInternalIdentifier,
        ArticleEAN,
        EquipmentPower,
        LampName,
        LampNumber,
        LampFluxPower,
        LampColorTemperature,
        LampPower
    }
}
