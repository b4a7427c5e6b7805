using System;

namespace Landeno.PhotometryExport.Model.Enumerations
{
    /// <summary>
    /// Enumeration of the available extension file-types that are supported.
    /// </summary>
    [Flags]
    public enum FileType : ushort
    {
        /// <summary>
        /// Denotes that both supported file types should simultaneously be exported.
        /// </summary>
        Both = ushort.MaxValue,

        /// <summary>
        /// LDT file format
        /// </summary>
        Ldt = 1 << 0,

        /// <summary>
        /// IES file format
        /// </summary>
        Ies = 1 << 1
    }
}
