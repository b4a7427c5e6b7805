using System;
using System.Collections.Generic;
using System.IO;
using Structure;
using Structure.FixTools;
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
        public void Fixer_RecordsAFailureAsErrorItem()
        {
            var errors = new List<ErrorItem>();

            new EnergyLabelEnlargeFieldFixer(errors).FixIssue(_file);

            Assert.IsType<NotSupportedException>(Assert.Single(errors).Exception);
        }
    }
}
