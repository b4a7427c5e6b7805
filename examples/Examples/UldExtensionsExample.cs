/*
 * Command-line example of the UldExtensions helpers. Read loads the file through ReadUld, prints
 * each data item with its index and parent index, indented two spaces per hierarchy level, and
 * lists the light-emitting objects. It then stores two accessory combinations built from the
 * arguments and prints what ReadAccessories returns, so what was saved can be compared with what
 * is read back.
 */
using System;
using System.IO;
using System.Linq;
using Landeno.Ralneren.UldExtensions;
using Landeno.Ralneren.UldExtensions.DataTypes;
using Landeno.Ralneren.UldExtensions.Product;

namespace Examples
{
    /// <summary>
    /// uld-extensions &lt;file&gt; &lt;id:name:number&gt; &lt;id:name:number&gt;: reads the file with ReadUld (006),
    /// prints the indexed data-item tree and the light-emitting objects, saves the two accessory
    /// combinations into the product and reads them back.
    /// </summary>
    internal static class UldExtensionsExample
    {
        public static int Run(string[] args)
        {
            try
            {
                return Read(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{ex.GetType().Name}: {ex.Message}");
                return 2;
            }
        }

        private static int Read(string[] args)
        {
            // Three arguments are required; any beyond the third are ignored by Take(2).
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: uld-extensions <file> <id:name:number> <id:name:number>");
                return 1;
            }

            var product = new FileInfo(args[0]).ReadUld();
            foreach (var item in product.GetDataItemsWithIndexes())
            {
                Console.WriteLine($"{new string(' ', 2 * item.HierarchyLevel)}data item {item.DataItemIndex} (parent {item.ParentDataItemIndex}): '{item.DataItem.get_ArticleName(0)}'");
            }
            foreach (var leo in product.GetLeos())
            {
                Console.WriteLine($"light-emitting object '{leo.Name}'{(leo.IsEmergency != 0 ? " (emergency)" : "")}");
            }

            // Each argument is split at ':'. "7:Grid" gives id 7, name "Grid" and number null. A
            // non-numeric id makes int.Parse throw, which Run turns into exit code 2.
            product.SaveAccessories(args.Skip(1).Take(2).Select(a => a.Split(':')).Select(p => new AccessoryCombination
            {
                CombinationId = int.Parse(p[0]), Name = p.ElementAtOrDefault(1), Number = p.ElementAtOrDefault(2)
            }).ToList());
            foreach (var combination in product.ReadAccessories())
            {
                Console.WriteLine($"accessory combination {combination.CombinationId}: '{combination.Name}', number '{combination.Number}'");
            }
            return 0;
        }
    }
}
