using System;


namespace Landeno.ExcelLibrary.Facializing.Abstractions
{
    /// <summary>
    /// Includes all the operations to write a value of a cell.
    /// </summary>
    public interface ISetValueStage
    {
        /// <summary>
        /// Write the value into a cell as string.
        /// Make sure that the formatted cell allowed to whatever value you want.
        /// </summary>
        /// <param name="value"></param>
        void TheValue(string value);


        /// <summary>
        /// Write the value into a cell as double.
        /// Make sure that the formatted cell allowed to whatever value you want.
        /// </summary>
        /// <param name="value"></param>
        void TheValue(double value);


        /// <summary>
        /// Write the value into a cell as date.
        /// Make sure that the formatted cell allowed to whatever value you want.
        /// </summary>
        /// <param name="value"></param>
        void TheValue(DateTime value);


        /// <summary>
        /// Write the value into a cell as boolean.
        /// Make sure that the formatted cell allowed to whatever value you want.
        /// </summary>
        /// <param name="value"></param>
        void TheValue(bool value);
    }
}
