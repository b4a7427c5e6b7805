namespace Landeno.PhotometryExport.Model.Abstractions
{
    /// <inheritdoc />
    /// <summary>
    /// Denotes an interface capable of being cloned.
    /// </summary>
    public interface ICloneable<T> : System.ICloneable
    {
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        new T Clone();
    }
}
