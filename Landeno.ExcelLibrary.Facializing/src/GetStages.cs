/*
 * Resolves a cell in the current worksheet and reads its value as a string, in two steps: a
 * FromCell overload stores the target in fields and returns this object, then TheValue or
 * TryReading reads from it. One instance serves a document, so each FromCell call replaces the
 * previous target. An address, when set, takes priority over a header name, which takes priority
 * over a plain column number.
 */
using Landeno.ExcelLibrary.Facializing.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using System;

namespace Landeno.ExcelLibrary.Facializing
{
    internal class GetStages : IGetCellStage, IGetValueStage
    {
        private ExcelLibraryModel _excelLibraryModel;
        private int _rowIndex;
        private int _columnIndex;
        private string _headerName;
        private string _excelAddress;

        public GetStages(ExcelLibraryModel excelLibraryModel)
        {
            _excelLibraryModel = excelLibraryModel;
            _headerName = null;
            _excelAddress = null;
        }

        /// <summary>
        /// Clears the address and header so a target chosen earlier by either does not override
        /// these indexes.
        /// </summary>
        public IGetValueStage FromCell(int columnIndex, int rowIndex)
        {
            _columnIndex = columnIndex;
            _rowIndex = rowIndex;
            _excelAddress = null;
            _headerName = null;
            return this;
        }

        public IGetValueStage FromCell(string headerName, int rowIndex)
        {
            _rowIndex = rowIndex;
            _headerName = headerName;
            _excelAddress = null;
            return this;
        }

        /// <summary>
        /// Leaves row, column and header as they are; they stay unused while the address is set,
        /// since TryReading checks it first.
        /// </summary>
        public IGetValueStage FromCell(string excelAddress)
        {
            _excelAddress = excelAddress;
            return this;
        }

        public string TheValue()
        {
            // Discards the success flag and returns whatever the out value holds.
            TryReading(out string cellValue);
            return cellValue;
        }

        public bool TryReading(out string cellValue)
        {
            bool cellExtent;
            int rowIndex = _rowIndex;
            if (!string.IsNullOrEmpty(_excelAddress))
            {
                cellExtent = _excelLibraryModel.CurrentWorksheet.Cell(_excelAddress).TryGetValue<string>(out cellValue);
            }
            else
            {
                if (!string.IsNullOrEmpty(_headerName))
                {
                    _columnIndex = 1;
                    // In header mode rowIndex counts from the header row: with header row 3, a
                    // rowIndex of 1 reads sheet row 4.
                    rowIndex += _excelLibraryModel.HeaderRowIndex;
                    var headerRow = _excelLibraryModel.CurrentWorksheet.Row(_excelLibraryModel.HeaderRowIndex).RowUsed();
                    while (!headerRow.Cell(_columnIndex).IsEmpty())
                    {
                        if (headerRow.Cell(_columnIndex).Value.Equals(_headerName))
                            break;
                        _columnIndex++;
                    }
                    if (headerRow.Cell(_columnIndex).IsEmpty()) throw new InvalidOperationException($"No header {_headerName} in row {_excelLibraryModel.HeaderRowIndex}.");
                    // Converts the position within the header row's used range into a sheet column
                    // number and keeps it in _columnIndex.
                    _columnIndex = headerRow.Cell(_columnIndex).Address.ColumnNumber;
                }
                cellExtent = _excelLibraryModel.CurrentWorksheet.Cell(rowIndex, _columnIndex).TryGetValue<string>(out cellValue);
            }
            return cellExtent;
        }
    }
}
