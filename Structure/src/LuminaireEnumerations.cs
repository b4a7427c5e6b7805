namespace Structure
{
    /// <summary>
    /// There is no [Flags] attribute even though the values are distinct bits. Down | Front gives
    /// 3, which ToString prints as a number.
    /// </summary>
    public enum LightDirection
    {
        Down = 0x1,
        Front = 0x2,
        Side = 0x4,
    }

    /// <summary>
    /// Explicit values: 1 and 3 are the model variants, 2 and 3 the LED variants.
    /// </summary>
    public enum LuminaireType
    {
        /// <summary>
        /// simple
        /// </summary>
        Simple = 0,

        /// <summary>
        /// simple with extra lamp to resemble the shape
        /// </summary>
        SimpleWithModel = 1,

        /// <summary>
        /// simple with potential LED specific fields
        /// </summary>
        SimpleLED = 2,

        /// <summary>
        /// simple with extra lamp to resemble the shape and potential LED specific fields
        /// </summary>
        SimpleWithModelLED = 3,

        /// <summary>
        /// complex
        /// </summary>
        Complex = 4,
    }
}
