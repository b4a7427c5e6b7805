namespace Landeno.ExcelLibrary.Facializing.Abstractions
{
    /// <summary>
    /// Include all the operations to read a value of a cell.
    /// </summary>
    public interface IGetValueStage
    {
        /// <summary>
        /// Read the value of a cell as string.
        /// You will manage the casting for other types.
        /// </summary>
        string TheValue();


        /// <summary>
        /// Try to read the value of a cell as string.
        /// So long the function returns true the value of the cell was read properly.
        /// If the cell selected not exists the function will return true.
        /// Cast exception has no effect for it.
        /// </summary>
        /// <param name="cellValue"></param>
        bool TryReading(out string cellValue);
    }
}
