/*
 * Stores, lists, loads and deletes filter nodes in the structure database. SaveFilter and
 * GetFilter hand node, link, information, file and spectrum work to StructureRepository,
 * FileRepository and SpectrumRepository, which each method resolves through Locator on every call
 * instead of keeping them in fields. Both list methods run the same pair of queries. The first
 * returns filter nodes with a language-dependent text and a usage count, and the second returns
 * the IDs that carry a delete-status information with content "0". Each method then splits the
 * first result by the second, and every method passes its transaction flag unchanged to each call
 * it makes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Landeno.Data.OleDatabases;

namespace Structure.Repositories
{
    /// <summary>
    /// Structure-Datenbank-Repository für alle Aktionen mit Filtern.
    /// </summary>
    internal class FilterRepository : DataRepository
    {
        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        /// <param name="dbi"></param>
        public FilterRepository(DBI dbi) : base(dbi)
        {
        }

        /// <summary>
        /// Fügt einen neuen Filter in die Datenbank ein oder aktualisiert einen Filter in den Datensätzen.
        /// </summary>
        /// <param name="filter">Zu speicherner Filter</param>
        /// <param name="transaction">Gibt die Operationen gesammelt zurück, falls auf true gesetzt</param>
        /// <returns>Liefert die ID des gespeicherten Filter zurück</returns>
        public int SaveFilter(Filter filter, bool transaction)
        {
            // The helper repositories are looked up on each call, so this method works only once
            // they are registered with Locator.
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            FileRepository fileRepository = Locator.Resolve<FileRepository>();
            // A missing GUID is set on the passed object before either branch, so the filter
            // carries one after both the insert path and the update path.
            if (string.IsNullOrEmpty(filter.UpdateGUID))
            {
                filter.UpdateGUID = Guid.NewGuid().ToString();
            }

            // An ID of -1 marks a filter that is not yet stored. Any other value takes the update
            // path below, which treats the node as already existing.
            if (filter.ID == -1)
            {
                //new filter
                filter.ID = structureRepository.CreateNewNode(filter.NodeType, filter.NodeSubType, string.Empty, transaction);
                
                // CreateNewNode's result has already been written back into filter.ID, which is
                // needed because this link and the information, spectrum and file saves below all
                // key on that ID.
                structureRepository.CreateLinkIfNotExists(3, StructureEnums.TableNames.Luminaire, filter.ID, StructureEnums.TableNames.Luminaire,0, transaction);    

                //new infolinks
                structureRepository.SaveLangDepInfoList(filter, transaction);
                // A new node has no earlier information links, so nothing is deleted before
                // saving, unlike the update path.
                structureRepository.SaveInformationList(filter, transaction);

                // Only a non-null spectrum reference gets a child link, so a new filter without
                // one has no spectrum link at all.
                if (filter.SpectrumRef != null)
                {
                    structureRepository.CreateLinkIfNotExists(filter.ID, StructureEnums.TableNames.Luminaire, filter.SpectrumRef.ID, StructureEnums.TableNames.Spectrum,0, transaction);
                }
                // Files are saved under the new ID. The caller gets the same ID both through
                // filter.ID and as the return value.
                fileRepository.SaveFileList(filter.ID, filter.Files, transaction);
                return filter.ID;
            }

            //update

            //check if link exist
            structureRepository.CreateLinkIfNotExists(3, StructureEnums.TableNames.Luminaire, filter.ID, StructureEnums.TableNames.Luminaire,0, transaction);

            //delete all info links
            structureRepository.DeleteAllInfoLinks(filter.ID, transaction);

            // Both kinds of information links are dropped before they are saved again, so the
            // filter's current lists replace what was stored. An entry removed from Infos or
            // LangDepInfos disappears from the database instead of remaining.
            structureRepository.DeleteAllLangDepInfoLinks(filter.ID, transaction);

            //new infolinks
            structureRepository.SaveLangDepInfoList(filter, transaction);
            structureRepository.SaveInformationList(filter, transaction);

            //change spectrum
            structureRepository.DeleteLinkByChildType(filter.ID, (int) StructureEnums.TableNames.Spectrum, transaction);
            
            // The spectrum link was deleted unconditionally just above. A null SpectrumRef
            // therefore leaves the updated filter with no spectrum link, and a non-null one is
            // linked again even when it has not changed.
            if (filter.SpectrumRef != null)
            {
                structureRepository.CreateLinkIfNotExists(filter.ID, StructureEnums.TableNames.Luminaire, filter.SpectrumRef.ID, StructureEnums.TableNames.Spectrum,0, transaction);
            }
            fileRepository.SaveFileList(filter.ID, filter.Files, transaction);
            return filter.ID;
        }

        /// <summary>
        /// Holt alle Filter aus der Datenbank.
        /// </summary>
        /// <param name="langID">Datenbanksprache, z. B. 0 (Deutsch)</param>
        /// <param name="transaction">Gibt die Operationen gesammelt zurück, falls auf true gesetzt</param>
        /// <returns>Datensatz mit Filterliste</returns>
        public DataTable GetFilterList(int langID, bool transaction)
        {
            // These parameters limit the first query to nodes of the Filter type and subtype, to
            // the requested language, and to language-dependent info of the Number type.
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parameter1 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int) StructureEnums.LuminaireType.Filter);
            OleDatabaseCommandParameter parameter2 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int) StructureEnums.FilterSubType.Filter);
            OleDatabaseCommandParameter parameter4 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter parameter5 = new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, (int) StructureEnums.LanguageDependentInfoType.Number);
            parameters.Add(parameter1);
            parameters.Add(parameter2);
            parameters.Add(parameter4);
            parameters.Add(parameter5);

            // Content is cut to its first 65000 characters in both the select list and the GROUP
            // BY. Used is the number of NodeLink rows that have this node as child, minus one. For
            // example, a node linked from two parents gives 2 - 1 = 1. Because of the RIGHT JOIN,
            // a node with no such rows counts 0, so Used is -1.
            DataTable elements = ExecuteDBQuery(@"SELECT Node.ID, LEFT(LanguageDependentInfo.Content, 65000) AS [Number], Count(NodeLink.ChildID)-1 AS Used
            FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID
            GROUP BY Node.ID, LEFT(LanguageDependentInfo.Content, 65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.LanguageDependentInfoTypeID
            HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The second query collects the parent IDs of Information rows of the delete-status
            // type whose Content equals the text "0". Content is compared as a string, which is
            // why the parameter is VarWChar built with Convert.ToString.
            OleDatabaseCommandParameter parameter6 = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, (int) StructureEnums.InformationType.Luminaire_DeleteStatus);
            OleDatabaseCommandParameter parameter7 = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString(0));
            parameters2.Add(parameter6);
            parameters2.Add(parameter7);

            DataTable infos = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
            FROM (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))", parameters2, transaction);


            // Matching rows are only gathered here and are removed in a second loop, because
            // removing from elements.Rows while enumerating it would make the foreach throw.
            List<DataRow> deletedLuminaires = new List<DataRow>();
            foreach (DataRow element in elements.Rows)
            {
                foreach (DataRow info in infos.Rows)
                {
                    // Both IDs go through Convert.ToInt32, so values from the two queries still
                    // compare equal if their column types differ. The break stops at the first
                    // match, so a row is gathered only once even when its ID occurs several times
                    // in infos.
                    if (Convert.ToInt32(element["ID"]) == Convert.ToInt32(info["ID"]))
                    {
                        deletedLuminaires.Add(element);
                        break;
                    }
                }
            }
            foreach (DataRow deletedLuminaire in deletedLuminaires)
            {
                elements.Rows.Remove(deletedLuminaire);
            }
            // The returned table holds only the filters whose ID did not appear in infos.
            return elements;
        }

        /// <summary>
        /// Holt die nicht aktiven Filter aus der Datenbank.
        /// </summary>
        /// <param name="langID">Datenbanksprache, z. B. 0 (Deutsch)</param>
        /// <param name="transaction">Gibt die Operationen gesammelt zurück, falls auf true gesetzt</param>
        /// <returns>Datensatz mit Filterliste</returns>
        public DataTable GetDeletedFilterList(int langID, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parameter1 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int) StructureEnums.LuminaireType.Filter);
            OleDatabaseCommandParameter parameter2 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int) StructureEnums.FilterSubType.Filter);
            OleDatabaseCommandParameter parameter4 = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            // Unlike GetFilterList, this method selects the Name type of language-dependent info
            // and returns it in a Name column.
            OleDatabaseCommandParameter parameter5 = new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, (int) StructureEnums.LanguageDependentInfoType.Name);
            parameters.Add(parameter1);
            parameters.Add(parameter2);
            parameters.Add(parameter4);
            parameters.Add(parameter5);
            // Here Used is the plain link count, with no subtraction.
            DataTable elements = ExecuteDBQuery(@"SELECT Node.ID, Left(LanguageDependentInfo.Content,65000) AS Name, Count(NodeLink.ChildID) AS Used
            FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID
            GROUP BY Node.ID, Left(LanguageDependentInfo.Content,65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.LanguageDependentInfoTypeID
            HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parameter6 = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, (int) StructureEnums.InformationType.Luminaire_DeleteStatus);
            OleDatabaseCommandParameter parameter7 = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString(0));
            parameters2.Add(parameter6);
            parameters2.Add(parameter7);
            DataTable infos = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
            FROM (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))", parameters2, transaction);
            // In spite of its name, this list gathers the rows to discard, which are the rows
            // whose ID is not among infos. For example, with element IDs 5, 7 and 9 and infos
            // holding 7, rows 5 and 9 are removed and only row 7 is returned.
            List<DataRow> deletedLuminaires = new List<DataRow>();
            foreach (DataRow element in elements.Rows)
            {
                bool deletedLuminaire = false;

                foreach (DataRow info in infos.Rows)
                {
                    if (Convert.ToInt32(element["ID"]) == Convert.ToInt32(info["ID"]))
                    {
                        deletedLuminaire = true;
                        break;
                    }
                }
                // The flag stays false only when the inner loop finished without finding the
                // element's ID.
                if (!deletedLuminaire)
                {
                    deletedLuminaires.Add(element);
                }
            }

            foreach (DataRow deletedLuminaire in deletedLuminaires)
            {
                elements.Rows.Remove(deletedLuminaire);
            }
            return elements;
        }

        /// <summary>
        /// Holt einen Filter aus der Datenbank.
        /// </summary>
        /// <param name="filterNodeID">Id des Filter</param>
        /// <param name="transaction">Gibt die Operationen gesammelt zurück, falls auf true gesetzt</param>
        /// <returns>Gibt einen Filter zurück, oder null falls es diesen nicht gibt</returns>
        public Filter GetFilter(int filterNodeID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            FileRepository fileRepository = Locator.Resolve<FileRepository>();
            SpectrumRepository spectrumRepository = Locator.Resolve<SpectrumRepository>();
            // Each property is filled by a separate lookup on the same node ID. No lookup checks
            // the result of another, so the object is built from whatever each repository returns
            // for that ID.
            return new Filter
                {
                    NodeType = structureRepository.GetNodeTypeId(filterNodeID, transaction),
                    NodeSubType = structureRepository.GetNodeSubTypeId(filterNodeID, transaction),
                    ID = filterNodeID,
                    Infos = structureRepository.GetInformationList(filterNodeID, transaction),
                    LangDepInfos = structureRepository.GetLanguageDependentInformationList(filterNodeID,0, transaction),
                    Files = fileRepository.GetFileList(filterNodeID, transaction),
                    SpectrumRef = spectrumRepository.GetSpectrumByNodeId(filterNodeID, transaction)
                };
        }
        /// <summary>
        /// Löscht einen Filter aus der Datenbank.
        /// </summary>
        /// <param name="filterID">Id des Filter</param>
        /// <param name="transaction">Gibt die Operationen gesammelt zurück, falls auf true gesetzt</param>
        public void DeleteFilter(int filterID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            // The node's links are removed first, and CleanUpDatabase runs afterwards with the
            // same transaction flag. This method makes no direct call that deletes the node
            // itself.
            structureRepository.DeleteNodeLinks(filterID, transaction);
            structureRepository.CleanUpDatabase(transaction);
        }
    }
}
