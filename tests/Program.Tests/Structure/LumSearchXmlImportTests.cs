/*
 * Writes a small LumSearch document to a temporary source file and runs the importer, which reads
 * it and then throws NotSupportedException when saving. Other tests pass a document without
 * ArticleAttributes, and point the importer at a missing source file and check the exact message.
 * The rest check how LangIdConverter maps ISO language and country codes.
 */
using System;
using System.IO;
using Structure.LumSearchDataAccess.XmlImporter;
using Xunit;

namespace Program.Tests.Structure
{
    /// <summary>
    /// The LumSearch XML import up to its save through DBA, and the locale codes it maps.
    /// </summary>
    public class LumSearchXmlImportTests : IDisposable
    {
        /// <summary>
        /// One ArticleAttributeGroup with Id 1 and one NumericArticleAttribute with Id 7 that
        /// refers to it through AttributeGroupId, with a single localized name under locale de.
        /// </summary>
        private const string Xml =
            "<LumSearch><ArticleAttributeGroup Id=\"1\"><InternalName>Optics</InternalName></ArticleAttributeGroup>" +
            "<ArticleAttributes><NumericArticleAttribute Id=\"7\"><AttributeGroupId>1</AttributeGroupId>" +
            "<RangeBehaviour>Range</RangeBehaviour><LocalizedNames><LocalizedName><Locale>de</Locale><Text>Winkel</Text>" +
            "</LocalizedName></LocalizedNames></NumericArticleAttribute></ArticleAttributes></LumSearch>";

        /// <summary>
        /// Both files exist from construction on; xUnit creates a new instance for each test and
        /// calls Dispose afterwards, so every test gets its own pair of files.
        /// </summary>
        private readonly string _database = Path.GetTempFileName();
        private readonly string _source = Path.GetTempFileName();

        public void Dispose()
        {
            System.IO.File.Delete(_database);
            System.IO.File.Delete(_source);
        }

        [Fact]
        public void ImportXml_ReadsTheFileAndStopsAtTheDatabase()
        {
            System.IO.File.WriteAllText(_source, Xml);
            var importer = new LumSearchXmlImporter { SourceFile = _source, TargetFile = _database };

            Assert.Throws<NotSupportedException>(() => importer.ImportXml());
        }

        [Fact]
        public void ImportXml_WithoutAttributesElement_FailsBeforeTheDatabase()
        {
            var importer = new LumSearchXmlImporter { TargetFile = _database };

            // The XML is passed as a string instead of through SourceFile and has no
            // ArticleAttributes element, so the import throws before any database work.
            Assert.Throws<NullReferenceException>(() => importer.ImportXml("<LumSearch><ArticleAttributeGroup Id=\"1\">x</ArticleAttributeGroup></LumSearch>"));
        }

        [Fact]
        public void ImportXml_MissingSourceFile_Throws()
        {
            var importer = new LumSearchXmlImporter { SourceFile = _source + ".missing", TargetFile = _database };

            var ex = Assert.Throws<FileNotFoundException>(() => importer.ImportXml());
            Assert.Equal("Source file not found", ex.Message);
        }

        [Theory]
        [InlineData("en", 2057)]
        [InlineData("EN", 0)]
        public void IsoToLangId_MatchesExactly(string code, int langId)
        {
            Assert.Equal(langId, LangIdConverter.IsoToLangId(code));
        }

        [Fact]
        public void Iso3166Alpha3ToLangId_KeepsRegionalVariantsApart()
        {
            Assert.NotEqual(LangIdConverter.Iso3166Alpha3ToLangId("DEU"), LangIdConverter.Iso3166Alpha3ToLangId("DES"));
        }
    }
}
