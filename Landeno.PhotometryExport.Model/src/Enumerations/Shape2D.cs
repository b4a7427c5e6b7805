namespace Landeno.PhotometryExport.Model.Enumerations
{
    /// <summary>
    /// An enumeration representing the supported 2D shapes supported by IES
    /// </summary>
    public enum Shape2D : short
    {
        /// <summary>
        /// This is not a valid 2D shape
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// No 2D defined
        /// </summary>
        None = 0,

        /// <summary>
        /// Rectangle (e.g. A = Length, B = Width)
        /// </summary>
        Rectangle = 1,

        /// <summary>
        /// Circle (A = radius)
        /// </summary>
        Circle = 1 << 1,

        /// <summary>
        /// In place of a fixed luminaire area, the luminous area of the LED PCB can be simulated.<br/>
        /// TiLA must identify the maximum luminous area used. For this purpose, the luminous flux of the luminaire is calculated as follows:<br/>
        /// Using the near field measurement data, TiLA generates the 22x22 matrix of the luminous area of the LED PCB used in
        /// the luminous flux distribution curve of the near field. The values of the matrix are as follows:<br/>
        /// (maximum LED PCB luminous intensity of all LEDs -> near field luminous intensity distribution curve of the LED PCB at
        /// a given measuring point)/(LEDs with maximum specific luminous intensity - near field luminous intensity distribution
        /// curve of the LED PCB at a given measuring point)<br/>
        /// Matrix interpolation of the luminous areas up to 100x100<br/>
        /// In case of two-sided LED PCBs (e.g. on a cooling fin), the relevant number is added to the real (height of the LED PCB)
        /// and then divided by 2.<br/>
        /// On the basis of the calculation of the luminous flux for the geometric nominal luminous flux within the LID program,
        /// the value is converted as a surface (visible for the far field) of the luminaire in luxmeters.
        /// </summary>
        FromPhotometry = 1 << 2
    }
}
