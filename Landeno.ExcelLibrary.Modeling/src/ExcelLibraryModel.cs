using ClosedXML.Excel;
using System;
using System.IO;
using System.Linq;

namespace Landeno.ExcelLibrary.Modeling
{
    /// <summary>
    /// Holds the workbook, the worksheet that reads and writes go to and the row that holds the
    /// headers. An opened workbook starts on its first worksheet, a new one on none.
    /// </summary>
    public class ExcelLibraryModel : IDisposable
    {
        public ExcelLibraryModel() : this(new XLWorkbook())
        {
        }

        public ExcelLibraryModel(string filepath) : this(new XLWorkbook(filepath))
        {
        }

        public ExcelLibraryModel(MemoryStream memoryStream) : this(new XLWorkbook(memoryStream))
        {
        }

        public ExcelLibraryModel(byte[] file) : this(new MemoryStream(file))
        {
        }

        private ExcelLibraryModel(XLWorkbook spreadsheetDocument)
        {
            SpreadsheetDocument = spreadsheetDocument;
            CurrentWorksheet = spreadsheetDocument.Worksheets.FirstOrDefault();
        }

        public XLWorkbook SpreadsheetDocument { get; }

        public IXLWorksheet CurrentWorksheet { get; private set; }

        public int HeaderRowIndex { get; private set; } = 1;

        public void SetCurrentWorksheet(string worksheetName)
        {
            CurrentWorksheet = SpreadsheetDocument.Worksheet(worksheetName);
        }

        public void SetHeaderRowIndex(int headerRowIndex)
        {
            HeaderRowIndex = headerRowIndex;
        }

        public void Dispose()
        {
            SpreadsheetDocument.Dispose();
        }
    }
}
