using System;
using System.Globalization;
using Landeno.PhotometryExport.Model;

namespace Examples
{
    /// <summary>
    /// photometry-export &lt;article number&gt; &lt;lamp name 1&gt; &lt;flux 1&gt; &lt;lamp name 2&gt; &lt;flux 2&gt;:
    /// builds a model with two equipment models, clones it and prints both.
    /// </summary>
    internal static class PhotometryExportExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: photometry-export <article number> <lamp 1> <flux 1> <lamp 2> <flux 2>");
                return 1;
            }

            var model = new PhotometryFileModel { ArticleNumber = args[0] };
            for (var i = 1; i + 1 < 5; i += 2)
                model.EquipmentModels.Add(new EquipmentModel { LampName = args[i], LampFlux = double.Parse(args[i + 1], CultureInfo.InvariantCulture) });

            Print("model", model);
            Print("clone", model.Clone());
            return 0;
        }

        private static void Print(string title, PhotometryFileModel model)
        {
            Console.WriteLine($"{title}: article {model.ArticleNumber}, overwrite date and operator {model.OverwriteDateAndOperator}");
            foreach (var equipment in model.EquipmentModels)
                Console.WriteLine($"  lamp {equipment.LampName}, flux {equipment.LampFlux.ToString(CultureInfo.InvariantCulture)} lm");
        }
    }
}
