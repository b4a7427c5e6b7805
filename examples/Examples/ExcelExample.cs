using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Landeno.ExcelLibrary.Facializing;

namespace Examples
{
    /// <summary>
    /// excel &lt;file.xlsx&gt; &lt;address&gt; &lt;value&gt; [&lt;address&gt; &lt;value&gt; ...]: writes each value (a number,
    /// true/false or text) to its cell of the first worksheet, saves the workbook (a new one with a sheet
    /// "Sheet1" if the file is not there), opens it again and reads each cell back by address and by the
    /// header in row 1 of its column.
    /// </summary>
    internal static class ExcelExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 3 || args.Length % 2 == 0)
            {
                Console.Error.WriteLine("usage: excel <file.xlsx> <address> <value> [<address> <value> ...]");
                return 1;
            }

            var path = Path.GetFullPath(args[0]);
            var exists = File.Exists(path);
            using (var document = new ExcelDocument())
            {
                if (exists)
                    document.OpenDocument(path);
                else
                    document.AddWorksheet("Sheet1");
                for (var i = 1; i < args.Length; i += 2)
                {
                    if (double.TryParse(args[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                        document.Write.ToCell(args[i]).TheValue(number);
                    else if (bool.TryParse(args[i + 1], out var flag))
                        document.Write.ToCell(args[i]).TheValue(flag);
                    else
                        document.Write.ToCell(args[i]).TheValue(args[i + 1]);
                }
                if (exists)
                    document.Save();
                else
                    document.SaveAs(path);
            }

            using (var document = new ExcelDocument())
            {
                document.OpenDocument(path);
                Console.WriteLine($"{path}: sheet {document.Metadata.GetCurrentWorksheet()}, {document.Metadata.GetRowsCount()} rows, {document.Metadata.GetColumnCount()} columns");
                for (var i = 1; i < args.Length; i += 2)
                {
                    var line = $"  {args[i]} = {document.Read.FromCell(args[i]).TheValue()}";
                    var letters = args[i].TrimEnd("0123456789".ToCharArray());
                    var row = int.Parse(args[i].Substring(letters.Length));
                    var header = document.Read.FromCell(letters.ToUpperInvariant().Aggregate(0, (n, c) => n * 26 + c - 'A' + 1), 1).TheValue();
                    if (row > 1 && header != "")
                        line += $"; by header \"{header}\", row {row - 1} below it: {document.Read.FromCell(header, row - 1).TheValue()}";
                    Console.WriteLine(line);
                }
            }
            return 0;
        }
    }
}
