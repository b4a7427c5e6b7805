/*
 * Builds Article and LampGeometry objects in memory and checks that renaming a lamp inside a
 * cloned article leaves the original untouched. It also checks that GetLampHash reacts to some
 * changes and not others. Finally, Equipment and DesignCategory must expose values taken from the
 * entries placed in Infos and LangDepInfos.
 */
using System.Linq;
using Structure;
using StructureEnums;
using Xunit;

namespace Program.Tests.Structure
{
    /// <summary>
    /// Deep clones of the entities, the lamp's change-detection hash and the values read from informations.
    /// </summary>
    public class EntityTests
    {
        private static LampGeometry Lamp()
        {
            var lamp = new LampGeometry
            {
                LampData = new LampDataObj { Power = 12, Flux = 1500, ColorTemperature = "3000" },
                SpectrumRef = new Spectrum(1, "warm", "380;0.1")
            };
            // Names are set per language ID through SetName, and 1031 is the ID read back with
            // GetName in the clone test.
            lamp.SetName(1031, "Spot");
            return lamp;
        }

        [Fact]
        public void ArticleClone_CopiesTheWholeTree()
        {
            var article = new Article { ID = 7, Manufacturer = "M" };
            article.SetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, 1031, "Leuchte");
            var lamp = Lamp();
            article.Geometries.Add(lamp);

            var clone = (Article)article.Clone();
            // Renaming through the clone's lamp exposes a shallow copy: if the lamps were shared,
            // the original's name would change too.
            clone.GetLamps().Single().SetName(1031, "Changed");

            Assert.Equal("Leuchte", clone.GetName(1031));
            Assert.Equal("Spot", article.GetLamps().Single().GetName(1031));
            Assert.Equal("Changed", clone.GetLamps().Single().GetName(1031));
        }

        [Fact]
        public void LampHash_IgnoresInfoType24ButNotOtherInfos()
        {
            var lamp = Lamp();
            var hash = lamp.GetLampHash();

            // Type 24 is left out of the hash, so adding it keeps the value; the EanGtin change
            // below must alter it, showing the hash is not constant.
            lamp.Infos.Add(new Information("1") { InformationTypeID = 24 });
            Assert.Equal(hash, lamp.GetLampHash());

            lamp.EanGtin = "4000000000000";
            Assert.NotEqual(hash, lamp.GetLampHash());
        }

        [Fact]
        public void InformationBackedValues_ComeFromTheLoadedInformations()
        {
            // What the repositories load for the node: its informations and texts.
            var equipment = new Equipment { Infos = { new Information { InformationTypeID = 4, NumericContent = 2 }, new Information { InformationTypeID = 5, NumericContent = 24.5 } } };
            var category = new DesignCategory
            {
                Infos = { new Information { InformationTypeID = (int)InformationTypes.RalnerenID, NumericContent = 6 } },
                LangDepInfos = { new LanguageDependentInformation { InformationTypeID = (int)InformationTypes.DesigncriteriaName, Content = "Round" } }
            };

            // Type 4 feeds NoLamps and type 5 TotalLoad through NumericContent, and 2 and 24.5
            // come back unchanged.
            Assert.Equal((2, 24.5), (equipment.NoLamps, equipment.TotalLoad));
            // DxID comes from the RalnerenID information and the name from the DesigncriteriaName
            // text, which GetName(0) finds although the text sets no LangID.
            Assert.Equal((6, "Round"), (category.DxID, category.GetName(0)));
        }
    }
}
