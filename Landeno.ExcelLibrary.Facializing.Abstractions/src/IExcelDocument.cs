using System;
using System.IO;


namespace Landeno.ExcelLibrary.Facializing.Abstractions
{
    /// <summary>
    /// Generic library of operations on excel files for . NET framework.
    /// </summary>
    public interface IExcelDocument : ICloneable, IDisposable
    {
        /// <summary>
        /// Includes all operations to read an excel file.
        /// </summary>
        IGetCellStage Read { get; }


        /// <summary>
        /// Includes all operations to write an excel file.
        /// </summary>
        ISetCellStage Write { get; }


        /// <summary>
        /// Includes all metadata retrievable of the excel file opened.
        /// </summary>
        IMetadata Metadata { get; }


        /// <summary>
        /// Opens an excel file.
        /// Make sure you have the credentials to open the Excel file<br/>
        /// or <i>(Just for NET Standard 2.0 and above)</i>
        /// create a new empty one with no data if the file not exists.
        /// </summary>
        /// <param name="filepath">The fullname,drive,path and extension of the file.</param>
        /// <exception cref="FileNotFoundException" />
        /// <exception cref="AccessViolationException" />
        void OpenDocument(string filepath);


        /// <summary>
        /// Opens an excel file from memory.
        /// Make sure that the memory stream is the content of an excel file.
        /// </summary>
        /// <param name="memoryStream">The excel file as memory stream.</param>
        /// <exception cref="ArgumentNullException" />
        void OpenDocument(MemoryStream memoryStream);


        /// <summary>
        /// Opens an excel file from a array of bytes.
        /// Make sure that the array of bytes is the content of an excel file.
        /// </summary>
        /// <param name="file">The excel file as array of bytes.</param>
        /// <exception cref="ArgumentNullException" />
        void OpenDocument(byte[] file);


        /// <summary>
        /// Add a new empty worksheet.
        /// </summary>
        /// <param name="worksheetName"></param>
        /// <exception cref="NullReferenceException" />
        void AddWorksheet(string worksheetName);


        /// <summary>
        /// Choose the active worksheet to persistent changes in it.
        /// </summary>
        /// <param name="worksheetName"></param>
        /// <exception cref="NullReferenceException" />
        void SelectWorksheetForProcessing(string worksheetName);


        /// <summary>
        /// Select the row which read by header will pick up the headers from the cells. <br/>
        /// Indeed this rule is bypassed by <see cref="IGetCellStage.FromCell(string, int)"/>.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <exception cref="ArgumentOutOfRangeException" />
        void SelectHeaderRowIndexForReadCellByHeader(int rowIndex);


        /// <summary>
        /// Remove a column by his columnIndex.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <exception cref="ArgumentOutOfRangeException" />
        void RemoveColumn(int columnIndex);


        /// <summary>
        /// Remove a column by his header name.
        /// </summary>
        /// <param name="headerName"></param>
        /// <exception cref="InvalidOperationException" />
        void RemoveColumn(string headerName);


        /// <summary>
        /// Save the excel file with path specified.
        /// </summary>
        /// <param name="filepath">The fullname,drive,path and extension of the file.</param>
        /// <exception cref="FileNotFoundException" />
        /// <exception cref="AccessViolationException" />
        void SaveAs(string filepath);


        /// <summary>
        /// Permantly save in the excel file.
        /// </summary>
        /// <exception cref="AccessViolationException" />
        void Save();


        /// <summary>
        /// Save the excel file with the file as array of bytes.
        /// </summary>
        byte[] SaveAsByteArray();
    }
}
