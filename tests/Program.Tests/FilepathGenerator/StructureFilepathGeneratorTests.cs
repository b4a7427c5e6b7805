/*
 * Tests how file names and full paths are built from a filename pattern and luminaire data. A
 * pattern is a list of fragments, each either static text or a dynamic option. The fragments are
 * joined by the chosen separator and followed by the chosen extension. Dynamic values come from an
 * article together with lamp data, a module or a channel. The checks cover joining, summing over
 * channels, cutting to length limits, dropping characters not allowed in names, and refusing
 * invalid input with false.
 */
using System;
using System.IO;
using System.Linq;
using Landeno.FilepathGenerator.FilepathGeneration.Structure;
using Landeno.FilepathGenerator.GenerationPattern;
using Landeno.FilepathGenerator.GenerationPattern.Enums;
using Structure;
using StructureEnums;
using Xunit;

namespace Program.Tests.FilepathGenerator
{
    public class StructureFilepathGeneratorTests
    {
        private static readonly string Folder = Path.GetTempPath();
        /// <summary>
        /// The limit is read from the validator type itself, so the length tests follow whatever
        /// maximum it reports.
        /// </summary>
        private static readonly int MaximumPath = new LengthValidator().MaximumFilepathLength;

        /// <summary>
        /// Strings become static fragments and any other argument is cast to a dynamic option, so
        /// one call can mix both kinds.
        /// </summary>
        private static FilenamePattern Pattern(SeparatorOptions separator, FileExtensionOptions extension, params object[] fragments) => new FilenamePattern
        {
            Separator = separator,
            FileExtension = extension,
            PatternOptions = fragments.Select(f => f is string text ? new PatternFragment { StaticText = text } : new PatternFragment { DynamicPatternOption = (DynamicPatternOptions)f }).ToList()
        };

        private static Article Article()
        {
            var article = new Article { ID = 42, Manufacturer = "Acme", InternalIdentifier = "int7", Ean = "4001234567890" };
            article.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, 0, "Downlight");
            article.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Number, 0, "DL-1");
            return article;
        }

        private static LampGeometry Lamp(double flux, double power)
        {
            var lamp = new LampGeometry { LampData = new LampDataObj { Flux = flux, Power = power, ColorTemperature = "3000" } };
            lamp.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, 0, "LED");
            lamp.SetNumber(0, "L-9");
            return lamp;
        }

        private static Channel Channel(int lamps, double flux, double power, double load) => new Channel
        {
            Geometries = { Lamp(flux, power), new Equipment { NoLamps = lamps, TotalLoad = load } }
        };

        private static LampData LampData() => new LampData { Lamp = Lamp(1000, 12.5), Equip = new Equipment { NoLamps = 2, TotalLoad = 36 } };

        [Fact]
        public void TryGetFilepath_LampData_JoinsEveryOption()
        {
            // Static X is followed by every DynamicPatternOptions value in enum order. The
            // expected name therefore pins both that order and each option's format, such as
            // 1000lm, 3000K, 12.5W and the 36W equipment load.
            var pattern = Pattern(SeparatorOptions.Underscore, FileExtensionOptions.Ldt, new object[] { "X" }.Concat(Enum.GetValues(typeof(DynamicPatternOptions)).Cast<object>()).ToArray());

            Assert.True(new StructureFilepathGenerator().TryGetFilepath(pattern, Article(), LampData(), Folder, out var path));
            Assert.Equal(Path.Combine(Folder, "X_Acme_42_DL-1_Downlight_int7_4001234567890_36W_LED_L-9_1000lm_3000K_12.5W.ldt"), path);
        }

        [Fact]
        public void TryGetFilepath_Module_SumsFluxAndChannelLoads()
        {
            // Flux is summed per lamp over the channels: 1000 x 2 + 500 x 1 = 2500 lm. Loads are
            // summed too: 25 + 10 = 35 W. The lamp name slot takes the module's name, Mod.
            var module = new Module { Channels = { Channel(2, 1000, 12.5, 25), Channel(1, 500, 10, 10) } };
            module.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, 0, "Mod");
            var pattern = Pattern(SeparatorOptions.Hyphen, FileExtensionOptions.Ldt, DynamicPatternOptions.ArticleName, DynamicPatternOptions.LampName, DynamicPatternOptions.LampFluxPower, DynamicPatternOptions.EquipmentPower);

            Assert.True(new StructureFilepathGenerator().TryGetFilepath(pattern, Article(), module, Folder, out var path));
            Assert.Equal(Path.Combine(Folder, "Downlight-Mod-2500lm-35W.ldt"), path);
        }

        [Fact]
        public void TryGetFilepath_Channel_TakesItsLampAndEquipment()
        {
            var pattern = Pattern(SeparatorOptions.Space, FileExtensionOptions.None, DynamicPatternOptions.LampName, DynamicPatternOptions.LampFluxPower, DynamicPatternOptions.LampColorTemperature, DynamicPatternOptions.LampPower, DynamicPatternOptions.EquipmentPower);

            // A channel supplies its own lamp values and equipment load. FileExtensionOptions.None
            // adds no extension.
            Assert.True(new StructureFilepathGenerator().TryGetFilepath(pattern, Article(), Channel(1, 1000, 12.5, 14), Folder, out var path));
            Assert.Equal(Path.Combine(Folder, "LED 1000lm 3000K 12.5W 14W"), path);
        }

        [Fact]
        public void TryGetFilename_GivesTheNameAlone_CutBeforeTheExtensionWhenTooLong()
        {
            // The 300 static characters are cut to 251, so that with ".ldt" the name is 255 long.
            // Only the part before the extension is shortened.
            Assert.True(new StructureFilepathGenerator().TryGetFilename(Pattern(SeparatorOptions.None, FileExtensionOptions.Ldt, new string('n', 300)), Article(), LampData(), out var name));
            Assert.Equal(new string('n', 251) + ".ldt", name);
        }

        [Fact]
        public void TryGetFilepath_TooLongPath_IsShortenedOrRefused()
        {
            var generator = new StructureFilepathGenerator();
            var pattern = Pattern(SeparatorOptions.None, FileExtensionOptions.Ldt, new string('n', 50));

            // GetTempPath ends with a separator, so this folder is MaximumPath - 21 long. With one
            // more separator, 20 characters remain. The 50 n are cut to 16 so that 16 + ".ldt"
            // fills the path to exactly MaximumPath.
            var folder = Path.Combine(Folder, new string('d', MaximumPath - Folder.Length - 21));
            Assert.True(generator.TryGetFilepath(pattern, Article(), LampData(), folder, out var path));
            Assert.Equal(Path.Combine(folder, new string('n', 16) + ".ldt"), path);

            // A folder already longer than the limit leaves no room for a name. The method returns
            // false and sets the path to null.
            Assert.False(generator.TryGetFilepath(pattern, Article(), LampData(), Path.Combine(Folder, new string('d', MaximumPath)), out path));
            Assert.Null(path);
        }

        [Fact]
        public void TryGetFilepath_RemovesCharactersNotAllowedInNames()
        {
            // Each of < > : " | ? * / and backslash is dropped without replacement, leaving the
            // letters a to j.
            Assert.True(new StructureFilepathGenerator().TryGetFilepath(Pattern(SeparatorOptions.None, FileExtensionOptions.Ldt, "a<b>c:d\"e|f?g*h/i\\j"), Article(), LampData(), Folder, out var path));
            Assert.Equal(Path.Combine(Folder, "abcdefghij.ldt"), path);
        }

        [Fact]
        public void TryGetFilepath_InvalidInput_ReturnsFalse()
        {
            var generator = new StructureFilepathGenerator();
            var pattern = Pattern(SeparatorOptions.None, FileExtensionOptions.Ldt, DynamicPatternOptions.ArticleName);

            // A relative folder, a null article, null data or a null pattern each return false
            // instead of throwing.
            Assert.False(generator.TryGetFilepath(pattern, Article(), LampData(), "relative", out _));
            Assert.False(generator.TryGetFilepath(pattern, null, LampData(), Folder, out _));
            Assert.False(generator.TryGetFilepath(pattern, Article(), (LampData)null, Folder, out _));
            Assert.False(generator.TryGetFilepath(null, Article(), Channel(1, 1000, 12.5, 14), Folder, out _));
        }
    }
}
