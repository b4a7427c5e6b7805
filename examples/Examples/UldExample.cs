/*
 * Command-line example of the ULD model. Run guards Load, which loads a file into a ProductClass,
 * prints its languages, texts and data-item tree, then saves the product as ULD. PrintDataItem
 * walks the tree recursively and passes each ordinary and emergency light-emitting object to
 * PrintLeo. The arguments after the file are sorted by IsAnglePair: the first one that is not a
 * pair names the ULD output, and the pairs go to PrintPhotometry, which runs only when FileHelper
 * reports LDT or IES. Every number is printed through F, so the output does not depend on the
 * current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Landeno.Ralneren.UnifiedLuminaireData;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;

namespace Examples
{
    /// <summary>
    /// uld &lt;file&gt; [output.uld]: loads the file into a new ProductClass as a host does, prints the
    /// product, its data items, light-emitting objects and lamp data, and saves it as ULD
    /// (default: the input name with the extension .out.uld). For an LDT or IES file it also prints
    /// the photometry and I(C, G) at the angle pairs "C,G" (degrees) given after the file, and writes
    /// the photometry as LDT (.out.ldt) and its polar diagram (.polar.png) beside the input.
    /// </summary>
    internal static class UldExample
    {
        /// <summary>
        /// An exception from loading, printing or saving ends here as its type name and message on
        /// standard error with exit code 2; a usage error gives 1 and success gives 0.
        /// </summary>
        public static int Run(string[] args)
        {
            try
            {
                return Load(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{ex.GetType().Name}: {ex.Message}");
                return 2;
            }
        }

        private static int Load(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: uld <file> [output.uld]");
                return 1;
            }

            IProduct7 product = new ProductClass();
            product.LoadFile(args[0]);

            Console.WriteLine($"product: {product.Manufacturer}, {product.UniqueID}, global id '{product.GlobalId}'");
            // AvailableLanguages comes back as an object array of language ids. Each id is
            // narrowed to Int16 because the per-language getters take a short id.
            foreach (var language in (object[])product.AvailableLanguages)
            {
                var langid = Convert.ToInt16(language);
                Console.WriteLine($"  texts [{langid}]: article {product.get_ArticleNo(langid)} '{product.get_ArticleName(langid)}', family '{product.get_Family(langid)}'");
            }
            Console.WriteLine($"  mounting type {product.MountingType}, reference plane {product.ReferencePlane}, price {F(product.GrossPrice)} {product.Currency}");
            // Top-level items get the paths "0", "1" and so on; PrintDataItem extends them for
            // children, so "0.1" is the second child of the first item.
            for (var i = 0; i < product.NrDataItems; i++)
            {
                PrintDataItem((IDataItem7)product.get_DataItem(i), i.ToString(), "  ");
            }

            // "uld lamp.ldt 0,45 out.uld" saves to out.uld, while "uld lamp.ldt 0,45" saves to
            // lamp.out.uld, because ChangeExtension replaces only the last extension.
            var output = args.Skip(1).FirstOrDefault(a => !IsAnglePair(a)) ?? Path.ChangeExtension(args[0], ".out.uld");
            File.WriteAllBytes(output, (byte[])product.SaveSafeArray());
            Console.WriteLine($"saved: {output}");

            var fileType = FileHelper.DefaultInstance.GetFileType(args[0]);
            if (fileType == FileType.Ldt || fileType == FileType.Ies)
            {
                PrintPhotometry(product, args[0], args.Skip(1).Where(IsAnglePair));
            }
            return 0;
        }

        /// <summary>
        /// True only for exactly two comma-separated parts that both parse as invariant numbers:
        /// "90,30" passes, but "90", "1,2,3" and "a,b" do not. A file argument named "1,2" is
        /// therefore read as an angle pair.
        /// </summary>
        private static bool IsAnglePair(string arg) =>
            arg.Split(',').Length == 2 && arg.Split(',').All(a => double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out _));

        /// <summary>
        /// The photometry of the first light-emitting object; I(C, G) and the luminance at the angle
        /// pairs (the model takes radians); the LDT file and the polar diagram.
        /// </summary>
        private static void PrintPhotometry(IProduct7 product, string file, IEnumerable<string> anglePairs)
        {
            // Only the first light-emitting object of the first data item is examined. A product
            // without one fails here, and Run reports the exception.
            var leo = (ILightEmittingObj3)((IDataItem7)product.get_DataItem(0)).get_LightEmittingObj(0);
            var photometry = (IPhotometricObj2)leo.PhotometricObj;
            Console.WriteLine($"photometry: symmetry {(LDTSymmetry)photometry.Symmetry}, IMax {F(photometry.IMax)} cd/klm at C {F(photometry.CIMax)} G {F(photometry.GIMax)}, Eta {F(photometry.Eta)} %, below {F(photometry.EtaB)} %");
            Console.WriteLine("  C planes: " + string.Join(" ", Enumerable.Range(0, photometry.NrCPlanes).Select(i => F(photometry.get_CPlane(i)))));
            Console.WriteLine("  gamma angles: " + string.Join(" ", Enumerable.Range(0, photometry.NrGAngles).Select(i => F(photometry.get_GAngle(i)))));
            for (var c = 0; c < photometry.NrCPlanes; c++)
            {
                Console.WriteLine($"  I(C {F(photometry.get_CPlane(c))}): " + string.Join(" ", Enumerable.Range(0, photometry.NrGAngles).Select(g => F(photometry.get_I2(c, g)))));
            }
            // Indices 0 to 3 are printed under the labels C0, C90, C180 and C270; the ten direct
            // ratios are indices 0 to 9.
            Console.WriteLine("  half-value angles C0 C90 C180 C270: " + string.Join(" ", Enumerable.Range(0, 4).Select(i => F(photometry.get_HalfValueAngle(i)))));
            Console.WriteLine("  direct ratios: " + string.Join(" ", Enumerable.Range(0, 10).Select(i => F(photometry.get_Drr(i)))));
            foreach (var pair in anglePairs)
            {
                // IsAnglePair has already checked each pair, so these parses cannot fail. The
                // model gets radians and the printed labels keep degrees: "90,30" gives c = π/2 ≈
                // 1.5708 and g = π/6 ≈ 0.5236.
                var angles = pair.Split(',').Select(a => double.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                var c = angles[0] * Math.PI / 180;
                var g = angles[1] * Math.PI / 180;
                Console.WriteLine($"  I({F(angles[0])}, {F(angles[1])}) = {F(leo.get_I(c, g, LDTInterpolation.LDTINTERPOL_LINEAR))} cd/klm linear, {F(leo.get_I(c, g, LDTInterpolation.LDTINTERPOL_QUADRATIC))} quadratic, luminance {F(photometry.get_Luminance(c, g, 0))} cd/m²");
            }

            // Both outputs go beside the input and overwrite existing files: "lamp.ies" yields
            // "lamp.out.ldt" and "lamp.polar.png".
            var ldt = Path.ChangeExtension(file, ".out.ldt");
            leo.SaveFile(ldt, 0);
            var png = Path.ChangeExtension(file, ".polar.png");
            File.WriteAllBytes(png, leo.GetLVKPictureAsSafearray(PictureFormat.PF_PNG, 400));
            Console.WriteLine($"saved: {ldt}, {png}");
        }

        /// <summary>
        /// Prints the item's dimensions through the IEulumdat view of the same object. It then
        /// prints its light-emitting objects, then its emergency ones, then recurses into child
        /// items, adding ".index" to the path and two spaces to the indent.
        /// </summary>
        private static void PrintDataItem(IDataItem7 item, string path, string indent)
        {
            var eulumdat = (IEulumdat)item;
            Console.WriteLine($"{indent}data item {path}: '{item.get_ArticleName(0)}', {F(eulumdat.Length)} x {F(eulumdat.Width)} x {F(eulumdat.Height)} mm");
            for (var i = 0; i < item.NrLightEmittingObj; i++)
            {
                PrintLeo(item.get_LightEmittingObj(i), indent + "  ", "light-emitting object");
            }
            for (var i = 0; i < item.NrEmergencyLightEmittingObj; i++)
            {
                PrintLeo(item.get_EmergencyLightEmittingObj(i), indent + "  ", "emergency light-emitting object");
            }
            for (var i = 0; i < item.NrDataItems; i++)
            {
                PrintDataItem((IDataItem7)item.get_DataItem(i), path + "." + i, indent + "  ");
            }
        }

        private static void PrintLeo(ILightEmittingObj leo, string indent, string kind)
        {
            Console.WriteLine($"{indent}{kind} '{leo.Name}': {F(leo.LumLength)} x {F(leo.LumWidth)} mm, {leo.NrLampData} lamp data");
            for (var i = 0; i < leo.NrLampData; i++)
            {
                var lamp = leo.get_LampData(i);
                Console.WriteLine($"{indent}  lamp data {i}: {lamp.NoLamps} x '{lamp.get_Name(0)}', {F(lamp.TotalFlux)} lm, {F(lamp.TotalLoad)} W, Ra {lamp.ColorIndex}");
            }
        }

        /// <summary>
        /// Prints at most three decimals with trailing zeros dropped, in invariant culture: 1.23456
        /// gives "1.235" and 2.0 gives "2".
        /// </summary>
        private static string F(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
