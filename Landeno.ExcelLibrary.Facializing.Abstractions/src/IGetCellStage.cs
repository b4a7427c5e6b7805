using System;


namespace Landeno.ExcelLibrary.Facializing.Abstractions
{
    /// <summary>
    /// Includes all operations to read an excel file.
    /// </summary>
    public interface IGetCellStage
    {
        /// <summary>
        /// Select a cell by his position.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        /// <exception cref="NullReferenceException" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        IGetValueStage FromCell(int columnIndex, int rowIndex);


        /// <summary>
        /// Select a cell by his address.
        /// </summary>
        /// <param name="excelAddress"></param>
        /// <exception cref="NullReferenceException" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        IGetValueStage FromCell(string excelAddress);


        /// <summary>
        /// Select a cell by header name.
        /// Make sure that the row specified is lower than header row.
        /// The row is not read by this rule <br/> but you can specified the header row index <br/>
        /// after opening the file <br/> with
        /// <see cref="IExcelDocument.SelectHeaderRowIndexForReadCellByHeader(int)"/>.
        /// </summary>
        /// <exception cref="NullReferenceException" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="InvalidOperationException" />
        /// <exception cref="ArgumentException"/>
        IGetValueStage FromCell(string headerName, int rowIndex);
    }
}
