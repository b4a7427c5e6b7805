/*
 * Builds an article and one lamp's data from key=value arguments and turns the remaining words
 * into a filename pattern. It then prints the path the generator gives for the folder in the first
 * argument, or exits with 2 when it gives none. After the folder, arguments containing '=' are
 * settings and all others are fragments, kept in their order.
 */
using System;
using System.Globalization;
using System.Linq;
using Landeno.FilepathGenerator.FilepathGeneration.Structure;
using Landeno.FilepathGenerator.GenerationPattern;
using Landeno.FilepathGenerator.GenerationPattern.Enums;
using Structure;
using StructureEnums;

namespace Examples
{
    /// <summary>
    /// filepath &lt;folder&gt; [key=value ...] &lt;fragment&gt;...: builds the path for an article with one
    /// lamp made from the key=value pairs and prints it. A fragment that names a DynamicPatternOptions
    /// value takes that value, any other word is static text.
    /// </summary>
    internal static class FilepathExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: filepath <folder> [separator=Underscore extension=Ldt manufacturer= id= number= name= identifier= ean= lamp= lampnumber= flux= cct= power= load=] <fragment>...");
                return 1;
            }

            // Each pair splits at its first '=', so "name=a=b" sets name to "a=b"; a repeated key
            // makes ToDictionary throw.
            var values = args.Skip(1).Where(a => a.Contains('=')).ToDictionary(a => a.Substring(0, a.IndexOf('=')), a => a.Substring(a.IndexOf('=') + 1));
            string Text(string key) => values.TryGetValue(key, out var value) ? value : string.Empty;
            // A missing key gives 0, numbers use the invariant culture with a dot as decimal sign,
            // and text that is not a number throws.
            double Number(string key) => values.TryGetValue(key, out var value) ? double.Parse(value, CultureInfo.InvariantCulture) : 0;
            // Enum names match case-insensitively, and a missing key gives the enum's default
            // value.
            T Option<T>(string key) => values.TryGetValue(key, out var value) ? (T)Enum.Parse(typeof(T), value, true) : default(T);

            var article = new Article { ID = (int)Number("id"), Manufacturer = Text("manufacturer"), InternalIdentifier = Text("identifier"), Ean = Text("ean") };
            article.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, 0, Text("name"));
            article.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Number, 0, Text("number"));
            var lamp = new LampGeometry { LampData = new LampDataObj { Flux = Number("flux"), Power = Number("power"), ColorTemperature = Text("cct") } };
            lamp.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, 0, Text("lamp"));
            lamp.SetNumber(0, Text("lampnumber"));
            var lampData = new LampData { Lamp = lamp, Equip = new Equipment { NoLamps = 1, TotalLoad = Number("load") } };

            var pattern = new FilenamePattern
            {
                Separator = Option<SeparatorOptions>("separator"),
                FileExtension = Option<FileExtensionOptions>("extension"),
                PatternOptions = args.Skip(1).Where(a => !a.Contains('=')).Select(a => Enum.IsDefined(typeof(DynamicPatternOptions), a)
                    ? new PatternFragment { DynamicPatternOption = (DynamicPatternOptions)Enum.Parse(typeof(DynamicPatternOptions), a) }
                    : new PatternFragment { StaticText = a }).ToList()
            };

            // On a false result, the program prints no path and exits with 2.
            if (!new StructureFilepathGenerator().TryGetFilepath(pattern, article, lampData, args[0], out var path))
            {
                Console.Error.WriteLine("no path: the folder is not rooted, or the name does not fit");
                return 2;
            }

            Console.WriteLine(path);
            return 0;
        }
    }
}
