/*
 * Holds the settings for one catalogue update and turns them back into a command line. Validate
 * checks the required fields and that the executable exists. ToString calls Validate first and
 * then writes every field as a quoted argument, in the positions CommandLineDataParser reads.
 */
using System;
using System.IO;
using System.Text;

namespace Landeno.Catalogues.Updater.Data
{
    internal class UpdateData
    {
        /// <summary>
        /// Set by the XML parser; ToString does not write it.
        /// </summary>
        public String CatalogueUpdateLabel { get; set; }

        public String CatalogueExecutableFilename { get; set; }

        public String CatalogueStartupArguments { get; set; }

        public String CatalogueDatabaseLocation { get; set; }

        public String CatalogueUpdateLocation { get; set; }

        public String CatalogueUpdateInformationUrl { get; set; }

        public String CatalogueDatabaseUpdateIndexUrl { get; set; }

        public int NumberOfDownloadRetries { get; set; }

        public Boolean SuppressUserRequestMessages { get; set; }

        public Boolean DeleteDownloadsAfterUpdate { get; set; }

        public Boolean DeleteBackupsAfterUpdate { get; set; }

        public String ErrorLogFileName { get; set; }

        public Boolean CloseUpdaterAutomatically { get; set; }

        public int DelayTimeBeforeUpdaterIsClosed { get; set; }

        public String DownloaderClassName { get; set; }

        /// <summary>
        /// Throws on the first failing check; startup arguments must be non-null but may be empty,
        /// unlike the other strings checked.
        /// </summary>
        public void Validate()
        {
            Guard.CheckForNullOrEmpty(this.CatalogueExecutableFilename, "Path to the catalogue has not been set");
            Guard.Against<FileNotFoundException>(!File.Exists(this.CatalogueExecutableFilename), "The catalogue executable has not been found");
            Guard.Against<ArgumentException>(this.CatalogueStartupArguments == null, "The catalogue startup arguments has not been defined.");
            Guard.CheckForNullOrEmpty(this.CatalogueDatabaseLocation, "Path to the database has not been set");
            Guard.CheckForNullOrEmpty(this.CatalogueUpdateInformationUrl, "Catalogue update information url has not been set");
            Guard.CheckForNullOrEmpty(this.CatalogueDatabaseUpdateIndexUrl, "Catalogue database update index url has not been set");
        }

        private String BoolToString(bool flag)
        {
            // 1 is the only text the command-line parser reads as true.
            return flag ? "1" : "0";
        }

        public override string ToString()
        {
            // Invalid data throws here instead of producing a command line.
            this.Validate();

            // Wraps each value in double quotes and ends it with a space, so values with spaces
            // stay one argument: 3 retries become "3" followed by a space.
            var format = @"""{0}"" ";

            var cmd = new StringBuilder();
            cmd.AppendFormat(format, string.Empty); // blank para quej el array no esté en blanco aqui tras la division
            cmd.AppendFormat(format, this.CatalogueExecutableFilename);
            cmd.AppendFormat(format, this.CatalogueStartupArguments);
            cmd.AppendFormat(format, this.CatalogueDatabaseLocation);
            cmd.AppendFormat(format, this.CatalogueUpdateLocation);
            cmd.AppendFormat(format, this.CatalogueUpdateInformationUrl);
            cmd.AppendFormat(format, this.CatalogueDatabaseUpdateIndexUrl);
            // Fills position 7, which the parser does not read, so the later settings keep their
            // indices 8 to 15.
            cmd.AppendFormat(format, string.Empty);
            cmd.AppendFormat(format, this.NumberOfDownloadRetries);
            cmd.AppendFormat(format, this.BoolToString(this.SuppressUserRequestMessages));
            cmd.AppendFormat(format, this.BoolToString(this.DeleteDownloadsAfterUpdate));
            cmd.AppendFormat(format, this.BoolToString(this.DeleteBackupsAfterUpdate));
            // A null value is written as an empty quoted argument.
            cmd.AppendFormat(format, this.ErrorLogFileName);
            cmd.AppendFormat(format, this.BoolToString(this.CloseUpdaterAutomatically));
            cmd.AppendFormat(format, this.DelayTimeBeforeUpdaterIsClosed);
            cmd.AppendFormat(format, this.DownloaderClassName);
            return cmd.ToString();
        }
    }
}
