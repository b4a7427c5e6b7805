using System;
using Landeno.PhotometryExport.Model.Abstractions;

namespace Landeno.PhotometryExport.Model
{
    /// <inheritdoc />
    public abstract class CloneableBase<T> : ICloneable<T>
            where T: CloneableBase<T>
    {
        /// <inheritdoc />
        public abstract T Clone();

        /// <inheritdoc />
        object ICloneable.Clone() => Clone();
    }
}
