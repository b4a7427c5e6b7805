/*
 * Reads and writes rows of the Spectrum table (ID, Label, Content, Type) through the
 * ExecuteDBQuery and ExecuteDBNonQuery helpers inherited from DataRepository, and maps each row
 * into an Item or a Spectrum. The list methods put a placeholder entry with ID -1 first, with its
 * content taken from FileResource. The single-spectrum lookups return a similar placeholder when
 * no row matches, instead of null. The node-based lookups reach a spectrum through Link rows whose
 * child table is named "Spectrum". Overloads that take a bool pass it on as the transaction
 * argument of the helpers, and the others pass false.
 */
using System;

using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Landeno.Data.OleDatabases;


namespace Structure.Repositories
{
    /// <summary>
    /// Repository for the Spectrum table. All queries go through the DBI handed to the
    /// DataRepository base.
    /// </summary>
    class SpectrumRepository : DataRepository
    {
        public SpectrumRepository(DBI dbi) : base(dbi) { }
        /// <summary>
        /// Builds picker entries for every spectrum of any type, with the illuminant placeholder at
        /// index 0, followed by the rows in the order the query returns them.
        /// </summary>
        public List<Item> GetSpectrumItems()
        {
            List<Item> items = new List<Item>();
            // Type is selected but not read here, so Item entries carry no type.
            DataTable spectrums = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum", null, false);
            int nItems = spectrums.Rows.Count;

            // The placeholder labels are not the same across methods ("Not assigned",
            // "NotAssigned", "Not Assigned"), so callers should detect the placeholder by ID -1
            // rather than by its label.
            items.Add(new Item(-1, "Not assigned", FileResource.NotAssignedIlluminantSpectrum));
            for (int i = 0; i < nItems; i++)
            {
                int ID = Convert.ToInt32(spectrums.Rows[i]["ID"]);
                // Label and Content are cast directly to string, so these columns must hold text;
                // only Type is checked for DBNull.
                string label = (string)spectrums.Rows[i]["Label"];
                string content = (string)spectrums.Rows[i]["Content"];
                items.Add(new Item(ID, label, content));
            }
            return items;
        }

        /// <summary>
        /// Same row mapping as GetSpectrumItems, but it returns Spectrum objects that keep their
        /// Type. A null Type is read as 0.
        /// </summary>
        public List<Spectrum> GetSpectrumList()
        {
            List<Spectrum> items = new List<Spectrum>();
            DataTable spectrums = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum", null, false);
            int nItems = spectrums.Rows.Count;
            items.Add(new Spectrum(-1, "NotAssigned", FileResource.NotAssignedIlluminantSpectrum));
            for (int i = 0; i < nItems; i++)
            {
                int ID = Convert.ToInt32(spectrums.Rows[i]["ID"]);
                string label = (string)spectrums.Rows[i]["Label"];
                string content = (string)spectrums.Rows[i]["Content"];
                int type = 0;
                if (spectrums.Rows[i]["Type"] != DBNull.Value)
                {
                    type = Convert.ToInt32(spectrums.Rows[i]["Type"]);
                }
                items.Add(new Spectrum(ID, label, content, type));
            }
            return items;
        }

        /// <summary>
        /// Returns the spectra whose Type equals the given type, sorted by Label, after a
        /// placeholder for that type. For example, if type is 2 and the rows are labelled "B" and
        /// "A", the result is [NotAssigned (filter content), A, B].
        /// </summary>
        public List<Spectrum> GetSpectrumList(int type)
        {
            List<Spectrum> items = new List<Spectrum>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The [TypeID:] marker in the query pairs with the parameter named TypeID.
            OleDatabaseCommandParameter typeId = new OleDatabaseCommandParameter("TypeID", OleDbType.Integer, type);
            parList.Add(typeId);

            List<Spectrum> collection;
            using (DataTable spectrums = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum WHERE [Type] = [TypeID:]", parList, false))
            {
                int nItems = spectrums.Rows.Count;

                collection = new List<Spectrum>();
                int specType = 0;

                // Type 1 gets the illuminant placeholder and type 2 gets the filter placeholder.
                // Any other type gets no placeholder, so index 0 is then a real spectrum.
                if (type == 1)
                {
                    items.Add(new Spectrum(-1, "NotAssigned", FileResource.NotAssignedIlluminantSpectrum));
                }
                else if (type == 2)
                {
                    items.Add(new Spectrum(-1, "NotAssigned", FileResource.NotAssignedFilterSpectrum));
                }

                // Rows are collected in a separate list so they can be sorted without moving the
                // placeholder out of the first slot.
                for (int i = 0; i < nItems; i++)
                {
                    int ID = Convert.ToInt32(spectrums.Rows[i]["ID"]);
                    string label = (string)spectrums.Rows[i]["Label"];
                    string content = (string)spectrums.Rows[i]["Content"];

                    if(spectrums.Rows[0]["Type"] != DBNull.Value)
                    {
                        specType = Convert.ToInt32(spectrums.Rows[i]["Type"]);
                    }

                    collection.Add(new Spectrum(ID, label, content, specType));
                }
            }

            // OrderBy is a stable sort, so rows with equal labels keep the order the query
            // returned them in.
            items.AddRange(collection.OrderBy(x => x.Label).ToList());

            return items;
        }

        /// <summary>
        /// Same filter and placeholder rules as GetSpectrumList(int), but the rows are not sorted,
        /// and the query runs with the caller's transaction flag.
        /// </summary>
        public List<Spectrum> GetSpectrumList(int type, bool transaction)
        {
            List<Spectrum> items = new List<Spectrum>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter typeId = new OleDatabaseCommandParameter("TypeID", OleDbType.Integer, type);
            parList.Add(typeId);
            DataTable spectrums = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum WHERE [Type] = [TypeID:]", parList, transaction);

            int nItems = spectrums.Rows.Count;

            if (type == 1)
                items.Add(new Spectrum(-1, "NotAssigned", FileResource.NotAssignedIlluminantSpectrum));
            if (type == 2)
                items.Add(new Spectrum(-1, "NotAssigned", FileResource.NotAssignedFilterSpectrum));
            for (int i = 0; i < nItems; i++)
            {
                int ID = Convert.ToInt32(spectrums.Rows[i]["ID"]);
                string label = (string)spectrums.Rows[i]["Label"];
                string content = (string)spectrums.Rows[i]["Content"];
                int specType = 0;

                if (spectrums.Rows[0]["Type"] != DBNull.Value)
                {
                    specType = Convert.ToInt32(spectrums.Rows[i]["Type"]);
                }

                items.Add(new Spectrum(ID, label, content, specType));
            }
            return items;
        }

        /// <summary>
        /// Looks up one spectrum by primary key. If no row matches, it returns an illuminant
        /// placeholder with ID -1, so callers must check the ID to tell a miss from a real
        /// spectrum.
        /// </summary>
        public Spectrum GetSpectrum(int id)
        {
            Spectrum spectrum = new Spectrum(-1, "Not Assigned", FileResource.NotAssignedIlluminantSpectrum);
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, id);
            parList.Add(param1);

            // ID is the key, so at most the first row is read.
            DataTable spectrums = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum WHERE ID=[ID:]", parList, false);

            if (spectrums.Rows.Count > 0)
            {
                int ID = Convert.ToInt32(spectrums.Rows[0]["ID"]);
                string label = (string)spectrums.Rows[0]["Label"];
                string content = (string)spectrums.Rows[0]["Content"];
                int type = 0;

                if (spectrums.Rows[0]["Type"] != DBNull.Value)
                {

                    type = Convert.ToInt32(spectrums.Rows[0]["Type"]);
                }

                spectrum = new Spectrum(ID, label, content, type);
            }

            return spectrum;
        }

        /// <summary>
        /// Same lookup as GetSpectrum(int), but the query runs with the caller's transaction flag.
        /// </summary>
        public Spectrum GetSpectrum(int id, bool transaction)
        {
            Spectrum spectrum = new Spectrum(-1, "Not Assigned", FileResource.NotAssignedIlluminantSpectrum);
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, id);
            parList.Add(param1);

            DataTable spectrums = ExecuteDBQuery("SELECT ID, Label, Content, [Type] FROM Spectrum WHERE ID=[ID:]", parList, transaction);

            if (spectrums.Rows.Count > 0)
            {
                int ID = Convert.ToInt32(spectrums.Rows[0]["ID"]);
                string label = (string)spectrums.Rows[0]["Label"];
                string content = (string)spectrums.Rows[0]["Content"];
                int type = 0;

                if (spectrums.Rows[0]["Type"] != DBNull.Value)
                {
                    type = Convert.ToInt32(spectrums.Rows[0]["Type"]);
                }

                spectrum = new Spectrum(ID, label, content, type);
            }

            return spectrum;
        }

        /// <summary>
        /// Finds the spectrum linked to a node. The query joins Node to Link on ParentID, keeps
        /// links whose ChildTableNameID names the "Spectrum" table, and matches ChildID to
        /// Spectrum.ID. It returns -1 when the node has no such link.
        /// </summary>
        public int GetSpectrumId(int nodeId)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId);
            parList.Add(param1);
            DataTable data = ExecuteDBQuery("SELECT Spectrum.ID\n            FROM Spectrum INNER JOIN (TableName INNER JOIN (Node INNER JOIN Link ON Node.ID = Link.ParentID) ON TableName.ID = Link.ChildTableNameID) ON Spectrum.ID = Link.ChildID\n            WHERE (((TableName.Content)=\"Spectrum\") AND ((Node.ID)=[NodeID:]))", parList, false);

            int ID = -1;
            // If several spectra are linked to the node, only the first returned row is used, and
            // the query gives that row no set order.
            if(data.Rows.Count > 0)
            {
                ID= Convert.ToInt32(data.Rows[0]["ID"]);
            }

            return ID;
        }

        /// <summary>
        /// Uses the same node-to-spectrum join as GetSpectrumId, but returns the Content text. If
        /// the node has no linked spectrum, it returns the illuminant placeholder content, which
        /// callers cannot tell apart from a real spectrum whose content is the same.
        /// </summary>
        public string GetSpectrumContent(int nodeId)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId);
            parList.Add(param1);
            DataTable data = ExecuteDBQuery("SELECT Spectrum.Content\n            FROM Spectrum INNER JOIN (TableName INNER JOIN (Node INNER JOIN Link ON Node.ID = Link.ParentID) ON TableName.ID = Link.ChildTableNameID) ON Spectrum.ID = Link.ChildID\n            WHERE (((TableName.Content)=\"Spectrum\") AND ((Node.ID)=[NodeID:]))", parList, false);

            string content = FileResource.NotAssignedIlluminantSpectrum;
            if (data.Rows.Count > 0)
            {
                content = (string)data.Rows[0]["Content"];
            }

            return content;
        }

        /// <summary>
        /// Returns the full Spectrum linked to a node through the same join, using the caller's
        /// transaction flag. If there is no link, it returns an illuminant placeholder with ID -1.
        /// </summary>
        public Spectrum GetSpectrumByNodeId(int nodeId, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId);
            parList.Add(param1);
            DataTable data = ExecuteDBQuery("SELECT Spectrum.ID, Spectrum.[Label], Spectrum.Content, Spectrum.[Type]\n            FROM Spectrum INNER JOIN (TableName INNER JOIN (Node INNER JOIN Link ON Node.ID = Link.ParentID) ON TableName.ID = Link.ChildTableNameID) ON Spectrum.ID = Link.ChildID\n            WHERE (((TableName.Content)=\"Spectrum\") AND ((Node.ID)=[NodeID:]))", parList, transaction);

            Spectrum spectrum = new Spectrum(-1, "Not assigned", FileResource.NotAssignedIlluminantSpectrum);

            if (data.Rows.Count > 0)
            {
                int ID = Convert.ToInt32(data.Rows[0]["ID"]);
                string label = (string)data.Rows[0]["Label"];
                string content = (string)data.Rows[0]["Content"];
                int type = 0;

                // A null Type is read as 0, the same as in the other single-row readers.
                if (data.Rows[0]["Type"] != DBNull.Value)
                {
                    type = Convert.ToInt32(data.Rows[0]["Type"]);
                }

                spectrum = new Spectrum(ID, label, content, type);
            }

            return spectrum;
        }

        /// <summary>
        /// Inserts a new row using the ID carried by spec, so the caller must supply an ID that is
        /// not already used. The method reports success only when exactly one row was inserted.
        /// </summary>
        public bool SaveSpectrum(Spectrum spec, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("SpectrumID", OleDbType.Integer, spec.ID);
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, spec.Label);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, spec.Content);
            OleDatabaseCommandParameter paramType = new OleDatabaseCommandParameter("Type", OleDbType.Integer, spec.Type);
            parList.Add(paramID);
            parList.Add(param1);
            parList.Add(param2);
            parList.Add(paramType);

            // The parameters are added in the same order as the markers appear in the VALUES list.
            int value = ExecuteDBNonQuery("INSERT INTO Spectrum (ID, [Label], Content, [Type]) VALUES ([SpectrumID:], [Label:], [Content:], [Type:])", parList, transaction);

            // Any affected-row count other than 1 is treated as failure. Exceptions from the
            // helper are not caught here and reach the caller.
            if (value != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes by primary key. The affected-row count is ignored, so deleting an ID that does
        /// not exist is silently a no-op, and Link rows that point to this spectrum are left as
        /// they are.
        /// </summary>
        public void DeleteSpectrum(int spectrumId, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parlist = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("SpectrumID", OleDbType.Integer, spectrumId);
            parlist.Add(param1);

            ExecuteDBNonQuery("DELETE FROM Spectrum WHERE ID=[SpectrumID:]", parlist, transaction);
        }

        /// <summary>
        /// Rewrites Label and Content of the row whose ID is spec.ID. Type is not written, so the
        /// row keeps its stored type even if spec.Type differs.
        /// </summary>
        public bool UpdateSpectrum(Spectrum spec, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parList = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, spec.Label);
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, spec.Content);
            // ID is added last to match the order of the markers: the two SET values come first,
            // then the WHERE key.
            OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("ID", OleDbType.Integer, spec.ID);
            parList.Add(param1);
            parList.Add(param2);
            parList.Add(param3);

            int value = ExecuteDBNonQuery("UPDATE Spectrum SET Label=[Label:], [Content]=[Content:] WHERE ID=[ID:]", parList, transaction);

            // A return of false means no row had spec.ID, so a placeholder with ID -1 cannot be
            // updated through this method.
            if (value != 1)
            {
                return false;
            }
            return true;
        }
    }
}
