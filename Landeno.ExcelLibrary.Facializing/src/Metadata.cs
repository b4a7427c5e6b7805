/*
 * Reports row and column counts and the current sheet name from the shared model, and marks a
 * worksheet tab and cell as active in the workbook. Setting the active cell goes through the named
 * worksheet directly and does not change the model's current worksheet used by Read and Write.
 */
using Landeno.ExcelLibrary.Facializing.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using System.Linq;

namespace Landeno.ExcelLibrary.Facializing
{
    public class Metadata : IMetadata
    {
        private ExcelLibraryModel _excelLibraryModel;
        public Metadata(ExcelLibraryModel excelLibraryModel)
        {
            _excelLibraryModel = excelLibraryModel;
        }

        public int GetRowsCount()
        {
            return _excelLibraryModel.CurrentWorksheet.Rows().Count();
        }

        public int GetColumnCount()
        {
            return _excelLibraryModel.CurrentWorksheet.Columns().Count();
        }

        public string GetCurrentWorksheet()
        {
            // Returns an empty string rather than failing when no worksheet has been selected yet.
            if (_excelLibraryModel.CurrentWorksheet != null)
                return _excelLibraryModel.CurrentWorksheet.Name;
            else
                return string.Empty;
        }

        public void SetActiveCell(string worksheetName, string excelAddress)
        {
            SetActiveWorksheet(worksheetName);
            _excelLibraryModel.SpreadsheetDocument
                .Worksheet(worksheetName).Cell(excelAddress).SetActive();
        }

        public void SetActiveCell(string worksheetName, int columnIndex, int rowIndex)
        {
            SetActiveWorksheet(worksheetName);
            // Cell takes the row first, so the column and row arguments are passed in swapped
            // order.
            _excelLibraryModel.SpreadsheetDocument
                .Worksheet(worksheetName).Cell(rowIndex, columnIndex).SetActive();
        }

        private void SetActiveWorksheet(string worksheetName)
        {
            // Marks only the sheet whose name matches exactly (ordinal, case-sensitive) as active
            // and selected, and clears both flags on every other sheet.
            foreach (var worksheet in _excelLibraryModel.SpreadsheetDocument.Worksheets)
            {
                var setActive = worksheet.Name.Equals(worksheetName);
                worksheet.SetTabActive(setActive);
                worksheet.SetTabSelected(setActive);
            }
        }
    }
}
