/*
 * Collapses duplicate lamp records in the equipment database at the given path. FixIssue walks
 * every row of the fake lamp list and reduces each lamp to a FixerLamp, whose equality covers nine
 * descriptive values. For lamps used by nodes, the first lamp of each equal group is kept, and the
 * geometry combis of later duplicates are repointed to it before those duplicates are destroyed.
 * Lamps without parent nodes are destroyed, or kept once per equal group when their IsReusableLed
 * column is set. Kept node-referenced lamps then get their lamp-type node link rebuilt,
 * unreferenced data is cleaned up and remaining NULL IsReusableLed values become 0.
 * ProgressChanged reports per-row progress, and EquipmentUpdateFinished fires after the connection
 * is closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using StructureEnums;
using io = System.IO;

namespace Structure.FixTools
{
    //------------------------------------------------------------------------------
    /// <summary>
    /// Merges lamps, which have a different LandenoId, but the corresponding data is the same.
    /// </summary>
    public class AbsoluteEquipmentFixer : IIssueFixer
    {
        /// <summary>
        /// Set by FixIssue and used by AddIsReusableLedFlag, so that helper only works during a
        /// FixIssue run.
        /// </summary>
        private DBA _dba;

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
            _dba.OpenDBConnection();

            // Both dictionaries map a kept lamp's ID to its FixerLamp. Lookups go by value through
            // FixerLamp.Equals, so a later lamp with the same nine values matches an earlier
            // entry. The first dictionary holds lamps used by nodes; the second holds unused lamps
            // marked reusable.
            var firstLampOccuranceDictionary = new Dictionary<int, FixerLamp>();
            var secondLampOccuranceDictionary = new Dictionary<int, FixerLamp>();

            var lamps = _dba.GetFakeLampList(0, false);
            var count = lamps.Rows.Count;
            var currentIndex = 0;

            // Determine the ids of fake lamps that are referenced by nodes
            // (meaning they are actually fake lamps).
            foreach (DataRow lamp in lamps.Rows)
            {
                currentIndex++;
                // Progress text is the 1-based row number over the row count, e.g. 3/120 for the
                // third of 120 rows.
                InvokeProgressChanged($@"{currentIndex}/{count}");

                var lampId = Convert.ToInt32(lamp["ID"]);
                var lampDataId = Convert.ToInt32(lamp["LampDataID"]);
                var fullLamp = _dba.GetLampUsingFileCache(lampId, 0, false);
                var fixerLamp = CreateFixerLamp(fullLamp);

                var parentNodes = _dba.GetParentNodes(lampId, false);
                if (parentNodes.Any())
                {
                    // The first lamp with a given set of values is kept and its LampData row is
                    // flagged reusable; each later equal lamp falls into the else branch.
                    if (!firstLampOccuranceDictionary.ContainsValue(fixerLamp))
                    {
                        firstLampOccuranceDictionary.Add(lampId, fixerLamp);
                        AddIsReusableLedFlag(lampDataId);
                    }
                    else
                    {
                        // The key found is the lamp ID stored when the first equal lamp was added,
                        // and its Source is the full LampGeometry built for that lamp.
                        var nodeIdOfLampToKeep = firstLampOccuranceDictionary.First(x => x.Value.Equals(fixerLamp)).Key;
                        var lampToKeep = firstLampOccuranceDictionary[nodeIdOfLampToKeep].Source;

                        var allParentNodeIds = parentNodes.Select(x => x.Id);
                        foreach (var id in allParentNodeIds)
                        {
                            var combi = _dba.GetGeometryCombi(id, 0, false);
                            // First throws if a combi holds no LampGeometry; only the first lamp
                            // of a combi is swapped.
                            var oldLamp = combi.Geometries.First(x => x is LampGeometry);
                            combi.Geometries.Remove(oldLamp);
                            combi.Geometries.Add(lampToKeep);
                            // Every geometry in the combi is flagged LinkOnly before the save,
                            // including the kept lamp object, which is shared by every combi it is
                            // added to.
                            combi.Geometries.ForEach(x => x.LinkOnly = true);
                            _dba.SaveGeometryCombi(combi, false);
                        }

                        // Destroyed only after all its parent combis point to the kept lamp.
                        _dba.DestroyLamp(lampId, false);
                    }
                }
                else if (lamp["IsReusableLed"] == DBNull.Value)
                {
                    // A lamp that no node uses and whose IsReusableLed was NULL when the list was
                    // read is removed. The row lives in an in-memory DataTable, so flags set by
                    // AddIsReusableLedFlag during this loop are not seen here.
                    _dba.DestroyLamp(lampId, false);
                }
                else if (!secondLampOccuranceDictionary.ContainsValue(fixerLamp))
                {
                    // Among unused reusable lamps, the first of each equal group is kept; any
                    // later equal one is destroyed in the next branch.
                    secondLampOccuranceDictionary.Add(lampId, fixerLamp);
                }
                else if (secondLampOccuranceDictionary.ContainsValue(fixerLamp))
                {
                    _dba.DestroyLamp(lampId, false);
                }
            }

            // For all valid lamps - recreate the link lamp node to lamp type node
            var lampListFixedOnly = firstLampOccuranceDictionary.Values.Select(x => x.Source).ToList();
            // Only node-referenced kept lamps are relinked; unused reusable lamps in the second
            // dictionary are left as they are.
            foreach (var fullLamp in lampListFixedOnly)
            {
                // Runs for every kept lamp; when LampTypeID is -1 nothing is recreated afterwards.
                _dba.DeleteNodeLinkByChildNodeType(fullLamp.ID, 20, 22, true);
                if (fullLamp.LampTypeID != -1)
                {
                    var checkResult = _dba.AssertNodeInDB(fullLamp.LampTypeID, 20, 22, false, true);
                    if (checkResult != DBA.NodeResult.Success)
                    {
                        // Throwing here ends the run before the cleanup and the IsReusableLed
                        // update below.
                        throw new ReferenceNotFoundException("LampTypeNode check failed!");
                    }
                    _dba.CreateLinkIfNotExists(fullLamp.ID, TableNames.Node, fullLamp.LampTypeID, TableNames.Node);
                }
            }

            // Delete things which are no longer referenced
            _dba.CleanUpDatabase(false);

            // Set not set IsReusableLed flags to false
            try
            {
                // The NULL-to-0 update runs in its own transaction; on any failure it is rolled
                // back and the exception is rethrown to the caller.
                _dba.BeginTransaction();
                _dba.ExecuteDBNonQuery("UPDATE LampData SET IsReusableLed = 0 WHERE IsReusableLed is NULL;", null, true);
                _dba.EndTransaction();
            }
            catch (Exception)
            {
                _dba.RollBackTransaction();
                throw;
            }

            _dba.CloseDBConnection();
            // Raised only when the run succeeds, after the connection is closed.
            InvokeEquipmentUpdateFinished();
        }

        /// <summary>
        /// Marks the LampData row of a kept node-referenced lamp as reusable (IsReusableLed = 1);
        /// it needs the connection that FixIssue opened.
        /// </summary>
        private void AddIsReusableLedFlag(int lampDataId)
        {
            _dba.ExecuteDBNonQuery($"UPDATE LampData SET IsReusableLed = 1 WHERE ID = {lampDataId};", null, false);
        }

        /// <summary>
        /// Converts a lamp into a simple structure, which is needed to determinen equivalent lamps
        /// </summary>
        /// <param name="lamp"></param>
        /// <returns></returns>
        private FixerLamp CreateFixerLamp(LampGeometry lamp)
        {
            // Source is carried so a match can return the full lamp, but Equals and GetHashCode
            // leave it out. Name, number and color are taken with argument 0.
            return new FixerLamp
            {
                Name = lamp.GetName(0),
                Number = lamp.GetNumber(0),
                LampType = lamp.LampTypeID,
                SpectrumId = lamp.SpectrumRef.ID,
                LightColor = lamp.GetLampColor(0),
                ColorTemperature = lamp.LampData.ColorTemperature,
                Cri = lamp.LampData.ColorIndex,
                Power = lamp.LampData.Power,
                Flux = lamp.LampData.Flux,
                Source = lamp
            };
        }

        public bool UpdateRequired()
        {
            // Reads a static DBA flag; nothing here decides its value.
            return DBA.RunAbsoluteEquipmentFixer;
        }

        public event Action<string> ProgressChanged;

        private void InvokeProgressChanged(string value)
        {
            ProgressChanged?.Invoke(value);
        }

        public event Action EquipmentUpdateFinished;

        private void InvokeEquipmentUpdateFinished()
        {
            EquipmentUpdateFinished?.Invoke();
        }
    }

    /// <summary>
    /// Defines a subset of lamp properties
    /// </summary>
    public class FixerLamp
    {
        /// <summary>
        /// Not part of equality: two FixerLamps built from different lamps compare equal when the
        /// other nine values match.
        /// </summary>
        public LampGeometry Source { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public int LampType { get; set; }
        public int SpectrumId { get; set; }
        public string LightColor { get; set; }
        public string ColorTemperature { get; set; }
        public int Cri { get; set; }
        public double Power { get; set; }
        public double Flux { get; set; }

        protected bool Equals(FixerLamp other)
        {
            // Strings compare ordinally, with two nulls counting as equal. Power and Flux use
            // double.Equals, so they must match exactly: 35.0 and 35.0000001 differ.
            return string.Equals(Name, other.Name)
                   && string.Equals(Number, other.Number)
                   && LampType == other.LampType
                   && SpectrumId == other.SpectrumId
                   && string.Equals(LightColor, other.LightColor)
                   && string.Equals(ColorTemperature, other.ColorTemperature) && Cri == other.Cri
                   && Power.Equals(other.Power) && Flux.Equals(other.Flux);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a derived instance never equals a FixerLamp.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((FixerLamp)obj);
        }

        public static bool operator ==(FixerLamp left, FixerLamp right)
        {
            // The static object.Equals returns true for two nulls and false for one null;
            // otherwise it calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(FixerLamp left, FixerLamp right)
        {
            return !Equals(left, right);
        }

        public override int GetHashCode()
        {
            // Combines the same nine values as Equals, so equal lamps hash equally. The unchecked
            // block lets the multiply-by-397 steps wrap on overflow instead of throwing, even in a
            // checked build.
            unchecked
            {
                var hashCode = (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Number != null ? Number.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ LampType;
                hashCode = (hashCode * 397) ^ SpectrumId;
                hashCode = (hashCode * 397) ^ (LightColor != null ? LightColor.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ColorTemperature != null ? ColorTemperature.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Cri;
                hashCode = (hashCode * 397) ^ Power.GetHashCode();
                hashCode = (hashCode * 397) ^ Flux.GetHashCode();
                return hashCode;
            }
        }
    }
}
