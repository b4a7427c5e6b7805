/*
 * Turns an updater command line into a single UpdateData. The input is either a raw string, which
 * SplitCommandLine breaks on unquoted spaces and unquotes, or an argument array that is used as
 * is. Parse reads fixed positions and needs at least seven entries. It fills optional settings
 * only when the array reaches their index, and it skips position 0. The layout mirrors what
 * UpdateData.ToString writes.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Landeno.Catalogues.Updater.Data
{
    internal class CommandLineDataParser : IUpdateDataParser
    {
        public string[] Arguments { get; private set; }

        /// <summary>
        /// Stays lazy, so the checks in Parse only run, and throw, when the result is enumerated.
        /// </summary>
        public static IEnumerable<UpdateData> Parse(string arguments){
            var parser = new CommandLineDataParser(arguments);
            return parser.Parse();
        }

        public static IList<UpdateData> Parse(string[] arguments)
        {
            var parser = new CommandLineDataParser(arguments);
            // ToList enumerates now, so bad arguments throw here.
            return parser.Parse().ToList();
        }

        public CommandLineDataParser(string arguments){
            // ToArray runs the stateful split once and fixes the indices that Parse reads.
            this.Arguments = this.SplitCommandLine(arguments).ToArray();
        }

        public CommandLineDataParser(string[] arguments)
        {
            this.Arguments = arguments;
        }

        /* expects in the following format
        * 
        * 0 updater exe (this exe, ignored)
        * 1 Catalogue executable filename
        * 2 Catalogue startup arguments
        * 3 Catalogue database location
        * 4 Catalogue update location
        * 5 Catalogue update information url
        * 6 Catalogue database update index url
        * 7 
        * 8 NumberOfDownloadRetries
        * 9 SuppressUserRequestMessages
        * 10 DeleteDownloadsAfterUpdate
        * 11 DeleteBackupsAfterUpdate
        * 12 ErrorLog file name
        * 13 Close updater automatically
        * 14 Delay time before updater closes
        * 15 Downloader class name
        * 
        */

        public IEnumerable<string> SplitCommandLine(string commandLine)
        {

            // The lambda flips this at each double quote, so spaces split only outside quotes: a
            // "b c" d yields a, b c, d after trimming.
            bool inQuotes = false;

            return Split(commandLine, (c) =>
            {
                if (c == '\"') { inQuotes = !inQuotes; };
                return !inQuotes && c == ' ';
            }).Select(arg => TrimMatchingQuotes(arg.Trim(), '\"'));
        }

        public static string TrimMatchingQuotes(string input, char quote)
        {
            // "abc" becomes abc and "" becomes empty; a lone quote is kept.
            if ((input.Length >= 2) && (input[0] == quote) && (input[input.Length - 1] == quote))
                return input.Substring(1, input.Length - 2);

            return input;
        }

        public static IEnumerable<string> Split(string str, Func<char, bool> controller)
        {
            int nextPiece = 0;

            for (int c = 0; c < str.Length; c++)
            {
                // The separator itself is dropped, so two spaces in a row yield an empty piece
                // that still takes an index.
                if (controller(str[c]))
                {
                    yield return str.Substring(nextPiece, c - nextPiece);
                    nextPiece = c + 1;
                }
            }

            // Always yields the remainder, so a trailing space adds one final empty argument.
            yield return str.Substring(nextPiece);
        }

        public IEnumerable<UpdateData> Parse()
        {
            var data = new UpdateData();
            // Indices 1 to 6 are read unconditionally, so fewer than seven entries throws first.
            Guard.Against<ArgumentException>(Arguments.Length < 7, "Missing arguments");

            // Index 2, the startup arguments, may be empty; indices 1 and 3 to 6 must not be null
            // or whitespace.
            Guard.CheckForNullOrEmpty(new[] { Arguments[1], Arguments[3], Arguments[4], Arguments[5], Arguments[6] });

            data.CatalogueExecutableFilename        = Arguments[1];
            data.CatalogueStartupArguments          = Arguments[2];
            data.CatalogueDatabaseLocation          = Arguments[3];
            data.CatalogueUpdateLocation            = Arguments[4];
            data.CatalogueUpdateInformationUrl      = Arguments[5];
            data.CatalogueDatabaseUpdateIndexUrl    = Arguments[6];

            if (Arguments.Length >= 9 && !String.IsNullOrEmpty(Arguments[8]))
            {
                int retries;
                // Text that is not an integer leaves retries at 0.
                int.TryParse(Arguments[8], out retries);
                data.NumberOfDownloadRetries = retries;
            }

            // True only for the text 1; missing or other values give false.
            data.SuppressUserRequestMessages = this.ParseBoolArgument(9);
            data.DeleteDownloadsAfterUpdate  = this.ParseBoolArgument(10);
            data.DeleteBackupsAfterUpdate    = this.ParseBoolArgument(11);
            data.CloseUpdaterAutomatically   = this.ParseBoolArgument(13);

            if (Arguments.Length > 12)
                data.ErrorLogFileName = Arguments[12];

            if (Arguments.Length > 14)
            {
                int delayTime;
                // 4000 applies only when index 14 exists but does not parse; a shorter array
                // leaves the default 0.
                if (!int.TryParse(Arguments[14], out delayTime))
                    delayTime = 4000;

                data.DelayTimeBeforeUpdaterIsClosed = delayTime;
            }

            if (Arguments.Length > 15)
                data.DownloaderClassName = Arguments[15];

            yield return data;
        }

        public bool ParseBoolArgument(int index)
        {
            var flag = false;
            var result = 0;
            if (Arguments.Length > index && int.TryParse(Arguments[index], out result))
                flag = result == 1;

            return flag;
        }
    }
}
