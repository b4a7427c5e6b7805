using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Structure;
using Structure.FixTools;
using StructureEnums;
using Xunit;

namespace Program.Tests.Structure
{
    /// <summary>
    /// The structure updater and its fix tools, as far as they run without a database.
    /// </summary>
    public class StructureUpdaterTests : IDisposable
    {
        // A file that exists but can't be opened as a database here.
        private readonly string _file = Path.GetTempFileName();

        public void Dispose() => System.IO.File.Delete(_file);

        [Fact]
        public void UpdateDatabase_CollectsTheOpenFailureAsErrorItem()
        {
            var updater = new DatabaseStructureUpdater();

            Assert.False(updater.UpdateDatabase(_file));

            var error = Assert.Single(updater.GetErrors());
            Assert.IsType<NotSupportedException>(error.Exception);
        }

        [Fact]
        public void IsSecondVersionBigger_ComparesVersionsNumerically()
        {
            Assert.True(Helper.IsSecondVersionBigger("3.9.0.1", "3.10.0.0"));
            Assert.False(Helper.IsSecondVersionBigger("3.10.0.0", "3.9.0.1"));
            Assert.False(Helper.IsSecondVersionBigger("3.9.0.1", "3.9.0.1"));
            // A database no editor version was stored for counts as older.
            Assert.True(Helper.IsSecondVersionBigger(string.Empty, "3.9.0.1"));
        }

        [Fact]
        public void PreviousVersionRule_SwedishTranslationsAreDueBelowVersion25()
        {
            var fixer = new SwedishTranslationsFixer(new List<ErrorItem>());

            Helper.PreviousDatabaseVersion = 24;
            Assert.True(fixer.UpdateRequired());
            Helper.PreviousDatabaseVersion = 25;
            Assert.False(fixer.UpdateRequired());
        }

        [Fact]
        public void IndexFixer_IsNotDueWhenTheSchemaCannotBeRead()
        {
            Assert.False(new FileContentChecksumIndexFixer(_file).UpdateRequired());
        }

        [Fact]
        public void Fixer_ReturnsEarlyOnEmptyOrMissingPath()
        {
            var errors = new List<ErrorItem>();
            var fixer = new EnergyLabelEnlargeFieldFixer(errors);

            fixer.FixIssue(string.Empty);
            fixer.FixIssue(_file + ".missing");

            Assert.Empty(errors);
        }

        [Fact]
        public void ImportedEnums_HoldTheValuesTheCodeUsesByNumber()
        {
            // ImportEnums rewrites the lookup tables from these enums, one row per value.
            Assert.All(new[] { 2, 7, 23, 34, 35 }, id => Assert.True(Enum.IsDefined(typeof(NodeTypes), id)));
            Assert.All(new[] { 4, 5, 8, 19, 22, 25, 55, 56, 59, 60 }, id => Assert.True(Enum.IsDefined(typeof(InfoTypes), id)));
            Assert.True(Enum.IsDefined(typeof(NodeSubTypes), 5) && Enum.IsDefined(typeof(LanguageDependentInfoTypes), 8) && Enum.IsDefined(typeof(LanguageDependentInfoTypes), 9));
            // The IP digits come from the attribute column the IK ratings and appliance classes come from.
            Assert.Empty(Enum.GetValues(typeof(Criteria)).Cast<int>().Intersect(new[] { (int)NodeSubTypes.DCIPfirst, (int)NodeSubTypes.DCIPsecond }));
        }

        [Fact]
        public void Fixer_RecordsAFailureAsErrorItem()
        {
            var errors = new List<ErrorItem>();

            new EnergyLabelEnlargeFieldFixer(errors).FixIssue(_file);

            Assert.IsType<NotSupportedException>(Assert.Single(errors).Exception);
        }
    }
}
