using System;


namespace Landeno.ExcelLibrary.Facializing.Abstractions
{
    /// <summary>
    /// Includes all metadata retrievable of the excel file opened.
    /// </summary>
    public interface IMetadata
    {
        /// <summary>
        /// Return the count of rows opened in the Excel file.
        /// </summary>
        int GetRowsCount();


        /// <summary>
        /// Return the count of columns opened in the Excel file.
        /// </summary>
        int GetColumnCount();


        /// <summary>
        /// Return the name of the current worksheet.
        /// </summary>
        string GetCurrentWorksheet();


        /// <summary>
        /// Set the current cell by his excel address.
        /// </summary>
        /// <param name="worksheetName"></param>
        /// <param name="excelAddress"></param>
        /// <exception cref="NullReferenceException" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        void SetActiveCell(string worksheetName, string excelAddress);


        /// <summary>
        /// Set the current cell by his position.
        /// </summary>
        /// <param name="worksheetName"></param>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        /// <exception cref="NullReferenceException" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        void SetActiveCell(string worksheetName, int columnIndex, int rowIndex);
    }
}
