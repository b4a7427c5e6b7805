using System;
using Structure;
using Structure.LumSearchDataAccess.XmlImporter;
using StructureEnums;

namespace Examples
{
    /// <summary>
    /// structure &lt;database file&gt;: opens the catalogue database with DBA and lists the nodes under the root node.
    /// structure &lt;database file&gt; &lt;LumSearch XML file&gt;: imports the LumSearch attribute groups of the XML file into the database.
    /// </summary>
    internal static class StructureExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: structure <database file> [<LumSearch XML file>]");
                return 1;
            }

            try
            {
                return args.Length > 1 ? Import(args[0], args[1]) : ListTopNodes(args[0]);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"{ex.GetType().Name}: {ex.Message}");
                return 2;
            }
        }

        private static int ListTopNodes(string databaseFile)
        {
            var dba = new DBA(databaseFile);
            dba.OpenDBConnection();
            try
            {
                foreach (var node in dba.GetSubNodes((int)GlobalIDs.RootID, false))
                    Console.WriteLine($"node {node.Id}: {node.Type} / {node.SubType}");
            }
            finally
            {
                dba.CloseDBConnection();
            }

            return 0;
        }

        private static int Import(string databaseFile, string xmlFile)
        {
            new LumSearchXmlImporter { SourceFile = xmlFile, TargetFile = databaseFile }.ImportXml();
            Console.WriteLine($"imported the LumSearch attributes of {xmlFile} into {databaseFile}");
            return 0;
        }
    }
}
