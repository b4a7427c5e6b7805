/*
 * Wraps a spreadsheet model behind a facade whose Read, Write and Metadata objects all point at
 * one ExcelLibraryModel, which every method reads or changes. Opening a file, stream or byte array
 * builds a new model and passes it to InitializeExcelDocument, which rebuilds those three helpers.
 * Helpers fetched before an open therefore keep pointing at the old model. Worksheet and
 * header-row choices are stored in the model and steer later Read, Write and RemoveColumn calls.
 */
using Landeno.ExcelLibrary.Facializing.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using System;
using System.IO;

namespace Landeno.ExcelLibrary.Facializing
{
    public class ExcelDocument : IExcelDocument, ICloneable, IDisposable
    {
        public ExcelDocument()
        {
            InitializeExcelDocument(new ExcelLibraryModel());
        }

        /// <summary>
        /// Sets the model first, because the three helpers are built from it; each helper keeps
        /// this model until the next call.
        /// </summary>
        public void InitializeExcelDocument(ExcelLibraryModel excelLibraryModel)
        {
            ExcelLibraryModel = excelLibraryModel;
            Read = new GetStages(ExcelLibraryModel);
            Write = new SetStages(ExcelLibraryModel);
            Metadata = new Metadata(excelLibraryModel);
        }

        public IGetCellStage Read { get; private set; }
        public ISetCellStage Write { get; private set; }
        public IMetadata Metadata { get; private set; }
        internal ExcelLibraryModel ExcelLibraryModel { get; private set; }

        public void OpenDocument(string filepath)
        {
            InitializeExcelDocument(new ExcelLibraryModel(filepath));
        }

        public void OpenDocument(MemoryStream memoryStream)
        {
            InitializeExcelDocument(new ExcelLibraryModel(memoryStream));
        }

        public void OpenDocument(byte[] file)
        {
            InitializeExcelDocument(new ExcelLibraryModel(file));
        }

        public void AddWorksheet(string worksheetName)
        {
            var addedWorksheet = this.ExcelLibraryModel.SpreadsheetDocument.Worksheets.Add(worksheetName);
            // The first worksheet added to a document with no current sheet becomes current; later
            // adds leave the selection as it is.
            if (ExcelLibraryModel.CurrentWorksheet == null)
                ExcelLibraryModel.SetCurrentWorksheet(addedWorksheet.Name);
        }

        public void SelectWorksheetForProcessing(string worksheetName)
        {
            ExcelLibraryModel.SetCurrentWorksheet(worksheetName);
        }

        public void SelectHeaderRowIndexForReadCellByHeader(int headerRowIndex)
        {
            ExcelLibraryModel.SetHeaderRowIndex(headerRowIndex);
        }

        public void RemoveColumn(int columnIndex)
        {
            ExcelLibraryModel.CurrentWorksheet.Column(columnIndex).Delete();
        }

        public void RemoveColumn(string headerName)
        {
            // Scans the header row from its first used cell and stops at the first match or the first
            // empty header cell, so headers after a gap are never reached.
            int columnIndex = 1;
            var headerRow = ExcelLibraryModel.CurrentWorksheet.Row(ExcelLibraryModel.HeaderRowIndex).RowUsed();
            while (!headerRow.Cell(columnIndex).IsEmpty())
            {
                if (headerRow.Cell(columnIndex).Value.Equals(headerName))
                    break;
                columnIndex++;
            }
            if (headerRow.Cell(columnIndex).IsEmpty()) throw new InvalidOperationException($"No header {headerName} in row {ExcelLibraryModel.HeaderRowIndex}.");
            // The loop index counts from the start of the header row's used range, so
            // Address.ColumnNumber turns it back into a sheet column: with headers starting at
            // column C, a match at index 2 removes column 4 (D).
            RemoveColumn(headerRow.Cell(columnIndex).Address.ColumnNumber);
        }

        public void SaveAs(string filepath)
        {
            ExcelLibraryModel.SpreadsheetDocument.SaveAs(filepath);
        }

        public void Save()
        {
            ExcelLibraryModel.SpreadsheetDocument.Save();
        }

        public byte[] SaveAsByteArray()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Writes the whole workbook into memory and copies its bytes out before the stream
                // is disposed.
                this.ExcelLibraryModel.SpreadsheetDocument.SaveAs(stream);
                return stream.ToArray();
            }
        }

        #region ICloneable Method
        public object Clone()
        {
            var clone = new ExcelDocument();
            // The clone is given this document's own model object, so both share one workbook and
            // its state, and disposing either disposes the model for both.
            clone.InitializeExcelDocument(this.ExcelLibraryModel);
            return clone;
        }
        #endregion

        public void Dispose()
        {
            this.ExcelLibraryModel.Dispose();
        }
    }
}
