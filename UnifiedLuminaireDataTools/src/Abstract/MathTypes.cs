namespace UnifiedLuminaireDataTools.Abstract.MathTypes
{
    /// <summary>
    /// A colour held as 0x00RRGGBB.
    /// </summary>
    public interface IRgbColor
    {
        int ToInt32();
        void Load(int rgb);
    }
}
