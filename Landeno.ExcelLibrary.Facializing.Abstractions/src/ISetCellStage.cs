using System;


namespace Landeno.ExcelLibrary.Facializing.Abstractions
{
    /// <summary>
    /// Includes all operations to write an excel file.
    /// </summary>
    public interface ISetCellStage
    {
        /// <summary>
        /// Select a cell by his position.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        /// <exception cref="NullReferenceException" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        ISetValueStage ToCell(int columnIndex, int rowIndex);


        /// <summary>
        /// Select a cell by his address.
        /// </summary>
        /// <param name="excelAddress"></param>
        /// <exception cref="NullReferenceException" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        ISetValueStage ToCell(string excelAddress);
    }
}
