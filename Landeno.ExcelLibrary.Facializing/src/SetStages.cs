/*
 * Writes a value to a cell of the current worksheet in two steps: a ToCell overload stores the
 * target in fields and returns this object, then a TheValue overload writes a string, number, date
 * or boolean there. One instance serves a document, so each ToCell call replaces the earlier
 * target.
 */
using Landeno.ExcelLibrary.Facializing.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using System;

namespace Landeno.ExcelLibrary.Facializing
{
    internal class SetStages : ISetCellStage, ISetValueStage
    {
        private ExcelLibraryModel _excelLibraryModel;
        private int _rowIndex;
        private int _columnIndex;
        private string _excelAddress;

        public SetStages(ExcelLibraryModel excelLibraryModel)
        {
            _excelLibraryModel = excelLibraryModel;
            _excelAddress = null;
        }

        /// <summary>
        /// Clears the address so these indexes are used; the cell is later fetched with the row
        /// first, swapping the argument order.
        /// </summary>
        public ISetValueStage ToCell(int columnIndex, int rowIndex)
        {
            _columnIndex = columnIndex;
            _rowIndex = rowIndex;
            _excelAddress = null;
            return this;
        }

        /// <summary>
        /// Leaves row and column as they are; the address wins in TheValue until ToCell with
        /// indexes clears it.
        /// </summary>
        public ISetValueStage ToCell(string excelAddress)
        {
            _excelAddress = excelAddress;
            return this;
        }

        public void TheValue(string value)
        {
            // Each overload passes its own typed value to the cell rather than a string, while
            // choosing the target the same way.
            if (!string.IsNullOrEmpty(_excelAddress))
                _excelLibraryModel.CurrentWorksheet.Cell(_excelAddress).Value = value;
            else
                _excelLibraryModel.CurrentWorksheet.Cell(_rowIndex, _columnIndex).Value = value;
        }

        public void TheValue(double value)
        {
            if (!string.IsNullOrEmpty(_excelAddress))
                _excelLibraryModel.CurrentWorksheet.Cell(_excelAddress).Value = value;
            else
                _excelLibraryModel.CurrentWorksheet.Cell(_rowIndex, _columnIndex).Value = value;
        }

        public void TheValue(DateTime value)
        {
            if (!string.IsNullOrEmpty(_excelAddress))
                _excelLibraryModel.CurrentWorksheet.Cell(_excelAddress).Value = value;
            else
                _excelLibraryModel.CurrentWorksheet.Cell(_rowIndex, _columnIndex).Value = value;
        }

        public void TheValue(bool value)
        {
            if (!string.IsNullOrEmpty(_excelAddress))
                _excelLibraryModel.CurrentWorksheet.Cell(_excelAddress).Value = value;
            else
                _excelLibraryModel.CurrentWorksheet.Cell(_rowIndex, _columnIndex).Value = value;
        }
    }
}
