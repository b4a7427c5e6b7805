namespace Structure
{
    /// <summary>Modifies a given operand.</summary>
    /// <typeparam name="T">The type of the operand.</typeparam>
    public interface IObjectModificator<in T>
    {
        /// <summary>Modifies the operand.</summary>
        /// <param name="operand">The operand to modify.</param>
        void Modify(T operand);
    }
}
