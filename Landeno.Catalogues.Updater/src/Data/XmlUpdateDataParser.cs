/*
 * Reads update settings from an XML file and yields one UpdateData for each UpdateData element
 * under an Update element. Each value is first looked up in that element. When it is missing or
 * blank, the lookup falls back to a same-named element directly under Update, so shared settings
 * can be written once. The loaded document is kept in a field because this fallback needs it, so
 * the value helpers only work while Parse is being enumerated.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;

namespace Landeno.Catalogues.Updater.Data
{
    internal class XmlUpdateDataParser : IUpdateDataParser
    {
        public string Filename { get; private set; }
        /// <summary>
        /// Set by Parse and read by GetSingleStringDataValue for the fallback lookup.
        /// </summary>
        private XmlDocument _document;

        public XmlUpdateDataParser(string filename)
        {
            this.Filename = filename;
        }

        public IEnumerable<UpdateData> Parse()
        {
            _document = new XmlDocument();
            // With no resolver, external resources that the document refers to are not fetched
            // while loading.
            _document.XmlResolver = null;
            // As an iterator, Parse only loads the file when enumeration starts, so a missing file
            // or bad XML throws then.
            _document.Load(this.Filename);

            var nodes = _document.SelectNodes("//Update/UpdateData");

            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    // The label gets a trailing space appended even when it is empty; the integer
                    // fields throw if their value is missing.
                    var data = new UpdateData
                    {
                        CatalogueExecutableFilename = this.GetSingleStringDataValue(node, "CatalogueExecutableFilename"),
                        CatalogueStartupArguments = this.GetSingleStringDataValue(node, "CatalogueStartupArguments"),
                        CatalogueDatabaseLocation = this.GetSingleStringDataValue(node, "CatalogueDatabaseLocation"),
                        CatalogueUpdateLocation = this.GetSingleStringDataValue(node, "CatalogueUpdateLocation"),
                        CatalogueUpdateInformationUrl = this.GetSingleStringDataValue(node, "CatalogueUpdateInformationUrl"),
                        CatalogueDatabaseUpdateIndexUrl = this.GetSingleStringDataValue(node, "CatalogueDatabaseUpdateIndexUrl"),
                        NumberOfDownloadRetries = this.GetSingleIntDataValue(node, "NumberOfDownloadRetries"),
                        SuppressUserRequestMessages = this.GetSingleBoolDataValue(node, "SuppressUserRequestMessages"),
                        DeleteDownloadsAfterUpdate = this.GetSingleBoolDataValue(node, "DeleteDownloadsAfterUpdate"),
                        DeleteBackupsAfterUpdate = this.GetSingleBoolDataValue(node, "DeleteBackupsAfterUpdate"),
                        CloseUpdaterAutomatically = this.GetSingleBoolDataValue(node, "CloseUpdaterAutomatically"),
                        ErrorLogFileName = this.GetSingleStringDataValue(node, "ErrorLogFileName"),
                        DelayTimeBeforeUpdaterIsClosed = this.GetSingleIntDataValue(node, "DelayTimeBeforeUpdaterIsClosed"),
                        CatalogueUpdateLabel = this.GetSingleStringDataValue(node, "CatalogueUpdateLabel") + " ",
                        DownloaderClassName = this.GetSingleStringDataValue(node, "DownloaderClassName")
                    };

                    yield return data;
                }
            }
        }

        private bool GetSingleBoolDataValue(XmlNode updateDataNode, string nodeKey)
        {
            // Only the exact text 1 is true, after trimming.
            return this.GetSingleStringDataValue(updateDataNode, nodeKey) == "1";
        }

        private int GetSingleIntDataValue(XmlNode updateDataNode, string nodeKey)
        {
            // A missing value reaches int.Parse as an empty string and throws FormatException.
            return int.Parse(this.GetSingleStringDataValue(updateDataNode, nodeKey));
        }

        private string GetSingleStringDataValue(XmlNode updateDataNode, string nodeKey)
        {
            var value = String.Empty;

            var singleNode = updateDataNode.SelectSingleNode(nodeKey);

            if (singleNode != null)
                value = singleNode.InnerText;

            // intentamos buscar en el elemento raíz de la configuración
            // si el elemento no existe en el nodo de datos actualización
            if (string.IsNullOrWhiteSpace(value))
            {
                // The first match in document order wins when several Update elements hold this
                // key.
                singleNode = _document.SelectSingleNode("//Update/" + nodeKey);

                if (singleNode != null)
                {
                    value = singleNode.InnerText;
                }
            }

            // Trimmed result; empty when neither lookup finds a value.
            return value.Trim();
        }

        public static IList<UpdateData> Parse(string filename)
        {
            var parser = new XmlUpdateDataParser(filename);
            // ToList enumerates at once, so loading and parsing errors surface here.
            return parser.Parse().ToList();
        }
    }
}
