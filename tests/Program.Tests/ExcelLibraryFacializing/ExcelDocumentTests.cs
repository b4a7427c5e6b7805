/*
 * Exercises a wrapper over an Excel workbook. Worksheets are added and selected, cells are written
 * and read through the fluent Write.ToCell and Read.FromCell stages, and Metadata reports sizes
 * and the current sheet. A cell is addressed by column and row, by an A1 address, or by a header
 * text in row 1 plus a data row number. Saved bytes are checked directly with ClosedXML, and
 * documents are reopened from bytes, a stream or a path.
 */
using System;
using System.IO;
using ClosedXML.Excel;
using Landeno.ExcelLibrary.Facializing;
using Xunit;

namespace Program.Tests.ExcelLibraryFacializing
{
    public class ExcelDocumentTests
    {
        /// <summary>A sheet "Lamps" with the headers Name and Flux in row 1 and two rows below.</summary>
        private static ExcelDocument Lamps()
        {
            var document = new ExcelDocument();
            document.AddWorksheet("Lamps");
            // Positions are column first, then row, both 1-based: (2, 1) is B1, the Flux header.
            document.Write.ToCell(1, 1).TheValue("Name");
            document.Write.ToCell(2, 1).TheValue("Flux");
            document.Write.ToCell("A2").TheValue("LED");
            document.Write.ToCell("B2").TheValue(100);
            document.Write.ToCell("A3").TheValue("T5");
            document.Write.ToCell("B3").TheValue(200);
            return document;
        }

        [Fact]
        public void OpenDocument_FromBytesStreamOrFile_StartsOnTheFirstWorksheet()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            byte[] bytes;
            using (var document = Lamps())
            {
                document.AddWorksheet("Other");
                // Selecting Other before saving shows that opening ignores the saved selection and
                // starts on the first sheet, Lamps.
                document.SelectWorksheetForProcessing("Other");
                document.SaveAs(path);
                bytes = document.SaveAsByteArray();
            }

            using (var document = new ExcelDocument())
            {
                // The same instance accepts the three sources in turn: bytes, a stream and a file
                // path.
                document.OpenDocument(bytes);
                Assert.Equal("Lamps", document.Metadata.GetCurrentWorksheet());
                Assert.Equal("LED", document.Read.FromCell("A2").TheValue());
                document.OpenDocument(new MemoryStream(bytes));
                Assert.Equal("T5", document.Read.FromCell("A3").TheValue());
                document.OpenDocument(path);
                // Values read back as text, so the number 200 written in B3 reads as "200".
                Assert.Equal("200", document.Read.FromCell("B3").TheValue());
            }
            File.Delete(path);
        }

        [Fact]
        public void AddWorksheet_TheFirstBecomesCurrent_UntilAnotherIsSelected()
        {
            using (var document = new ExcelDocument())
            {
                // Before any worksheet exists, the current worksheet name is empty.
                Assert.Equal("", document.Metadata.GetCurrentWorksheet());
                document.AddWorksheet("One");
                document.AddWorksheet("Two");
                // Adding a second sheet does not move the selection; only
                // SelectWorksheetForProcessing does. An unknown sheet name throws
                // ArgumentException.
                Assert.Equal("One", document.Metadata.GetCurrentWorksheet());
                document.SelectWorksheetForProcessing("Two");
                Assert.Equal("Two", document.Metadata.GetCurrentWorksheet());
                Assert.Throws<ArgumentException>(() => document.SelectWorksheetForProcessing("Three"));
            }
        }

        [Fact]
        public void Read_ByPositionAddressOrHeader()
        {
            using (var document = Lamps())
            {
                Assert.Equal("Flux", document.Read.FromCell(2, 1).TheValue());
                Assert.Equal("LED", document.Read.FromCell("A2").TheValue());
                // FromCell("Name", 2) finds the Name column in row 1 and counts data rows below
                // it. Data row 2 is sheet row 3, T5, not sheet row 2.
                var stage = document.Read.FromCell("Name", 2);
                Assert.True(stage.TryReading(out var name));
                Assert.Equal("T5", name);
                // A second read of the stage reads the same cell.
                Assert.Equal("T5", stage.TheValue());
            }
        }

        [Fact]
        public void Read_ByHeader_FindsHeadersThatStartRightOfColumnA()
        {
            using (var document = new ExcelDocument())
            {
                document.AddWorksheet("Sheet");
                document.Write.ToCell("C1").TheValue("X");
                document.Write.ToCell("D1").TheValue("Y");
                document.Write.ToCell("E1").TheValue("Z");
                document.Write.ToCell("E2").TheValue("z");
                // The headers start in column C. Z is found in E1, and data row 1 is E2.
                Assert.Equal("z", document.Read.FromCell("Z", 1).TheValue());
            }
        }

        [Fact]
        public void UnknownHeader_IsReported_AndRemovesNoColumn()
        {
            using (var document = Lamps())
            {
                // A header absent from row 1 throws InvalidOperationException both for reading and
                // for RemoveColumn, and the column count stays 2.
                Assert.Throws<InvalidOperationException>(() => document.Read.FromCell("Power", 1).TheValue());
                Assert.Throws<InvalidOperationException>(() => document.RemoveColumn("Power"));
                Assert.Equal(2, document.Metadata.GetColumnCount());
            }
        }

        [Fact]
        public void Write_StringNumberDateAndBoolean()
        {
            using (var document = new ExcelDocument())
            {
                document.AddWorksheet("Sheet");
                document.Write.ToCell(1, 1).TheValue("text");
                document.Write.ToCell("B1").TheValue(2.5);
                document.Write.ToCell(3, 1).TheValue(new DateTime(2026, 12, 14));
                document.Write.ToCell("D1").TheValue(true);

                // Reading back with ClosedXML's typed getters checks that each value kept its
                // type, not only its text.
                var sheet = new XLWorkbook(new MemoryStream(document.SaveAsByteArray())).Worksheet("Sheet");
                Assert.Equal("text", sheet.Cell("A1").GetString());
                Assert.Equal(2.5, sheet.Cell("B1").GetDouble());
                Assert.Equal(new DateTime(2026, 12, 14), sheet.Cell("C1").GetDateTime());
                Assert.True(sheet.Cell("D1").GetBoolean());
            }
        }

        [Fact]
        public void Metadata_CountsNamesAndSetsTheActiveCell()
        {
            using (var document = Lamps())
            {
                document.AddWorksheet("Other");
                // The counts are for the current sheet, Lamps: 3 rows including the header row,
                // and 2 columns. Adding Other does not change which sheet is current.
                Assert.Equal(3, document.Metadata.GetRowsCount());
                Assert.Equal(2, document.Metadata.GetColumnCount());
                Assert.Equal("Lamps", document.Metadata.GetCurrentWorksheet());
                // SetActiveCell takes sheet, column, row, so (2, 3) becomes B3. Other becomes the
                // active and selected tab, and Lamps loses the active tab.
                document.Metadata.SetActiveCell("Other", 2, 3);

                var workbook = new XLWorkbook(new MemoryStream(document.SaveAsByteArray()));
                Assert.False(workbook.Worksheet("Lamps").TabActive);
                Assert.True(workbook.Worksheet("Other").TabActive);
                Assert.True(workbook.Worksheet("Other").TabSelected);
                Assert.Equal("B3", workbook.Worksheet("Other").ActiveCell.Address.ToString());
            }
        }

        [Fact]
        public void RemoveColumn_ByIndexOrHeader_AndSave()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var document = Lamps())
            {
                document.Write.ToCell("C1").TheValue("Power");
                document.SaveAs(path);
            }
            using (var document = new ExcelDocument())
            {
                document.OpenDocument(path);
                // Removing Flux (column B) and then column 1 (Name) leaves only Power, which
                // shifts to A1. Save writes back to the path the document was opened from.
                document.RemoveColumn("Flux");
                document.RemoveColumn(1);
                document.Save();
            }
            using (var document = new ExcelDocument())
            {
                document.OpenDocument(path);
                Assert.Equal("Power", document.Read.FromCell(1, 1).TheValue());
                Assert.Equal(1, document.Metadata.GetColumnCount());
            }
            File.Delete(path);
        }
    }
}
