/*
 * Reads and writes geometry nodes and the rows hung under them in an OLE DB database whose nodes
 * are joined by link rows. These rows are geometry data, per-axis modifications, height and
 * maintenance-factor records, files and photometry. Save methods treat an ID of -1 as "insert":
 * they create the node or row, write the new ID back into the object, then save each child and
 * link it under that ID. With a known ID they delete the node's existing links, rewrite them and
 * update rows in place. Get methods rebuild the object tree by following the same links, recursing
 * through combis, optionals and geometries as the save methods do. Sibling repositories and the
 * shared RepositoryStorage (object cache, GetOnlyLdcInfos and UseCatalogueCache switches,
 * TempIdTable) come from Locator, and the transaction flag is passed unchanged to every database
 * call.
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
    /// All SQL runs through ExecuteDBQuery and ExecuteDBNonQuery inherited from DataRepository.
    /// Placeholders are written as [Name:] and filled from a parameter collection built next to
    /// each statement.
    /// </summary>
    internal class GeometryRepository : DataRepository
    {
        /// <summary>
        /// Hands the database interface to the base class, which supplies the query helpers every
        /// method here relies on.
        /// </summary>
        public GeometryRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        ///     Speicher eine Geometry
        /// </summary>
        public int SaveGeometry(Geometry geo, bool transaction)
        {
            // The repositories are resolved on each call rather than kept in fields, so this class
            // holds no state of its own between calls.
            var structRep = Locator.Resolve<StructureRepository>();
            var fileRep = Locator.Resolve<FileRepository>();
            var photoRep = Locator.Resolve<PhotometryRepository>();
            // RepositoryStorage is needed here only for TempIdTable, which both branches fill at
            // their end for nested luminaire cases.
            var repStorage = Locator.Resolve<RepositoryStorage>();

            var lNodeSubType = geo.NodeSubType;
            // A sub type of -1 is rejected before anything is written, so no node or row is ever
            // created for a geometry whose sub type was never set.
            if (lNodeSubType == -1)
            {
                throw new Exception("NodeSubType unknown");
            }
            // An ID of -1 marks a geometry not yet in the database. This branch inserts everything
            // as new and returns at its end; the code after it updates an existing node instead.
            if (geo.ID == -1)
            {
                // The node is created first because every child row saved below needs its ID as
                // the link parent.
                var freeID = structRep.CreateNewNode((int) StructureEnums.NodeTypes.Geometry, lNodeSubType, string.Empty,
                    transaction);

                if (geo.GeoData != null)
                {
                    // Resetting the ID sends SaveGeometryData into its insert branch, so the new
                    // node gets its own Geometry row even when GeoData already carried an ID.
                    geo.GeoData.ID = -1;
                    var geoDataID = SaveGeometryData(geo.GeoData, transaction);
                    // The data row is linked with the node as parent under Node and the row as
                    // child under Geometry. GetGeometryData finds it again through exactly this
                    // child table name.
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, geoDataID,
                        StructureEnums.TableNames.Geometry);
                }

                // geo.ID is set only now, after GeoData is saved. The information calls below
                // receive only geo, not freeID, so they learn the node's ID from it.
                geo.ID = freeID;

                structRep.SaveInformationList(geo, transaction);
                structRep.SaveLangDepInfoList(geo, transaction);

                // -1 stands for "no modification on this axis". All three axes are saved first,
                // and afterwards only those that produced an ID are linked.
                var modXID = -1;
                var modYID = -1;
                var modZID = -1;
                if (geo.ModX != null)
                {
                    // The axis constant passed here is stored in the row's Axis column.
                    // GetGeometryModificationList later uses that column to put each row back into
                    // ModX, ModY or ModZ.
                    modXID = SaveGeometryModification(geo.ModX, (int) StructureEnums.Axises.X, transaction);
                }
                if (geo.ModY != null)
                {
                    modYID = SaveGeometryModification(geo.ModY, (int) StructureEnums.Axises.Y, transaction);
                }
                if (geo.ModZ != null)
                {
                    modZID = SaveGeometryModification(geo.ModZ, (int) StructureEnums.Axises.Z, transaction);
                }

                if (modXID != -1)
                {
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, modXID,
                        StructureEnums.TableNames.GeometryModification);
                }
                if (modYID != -1)
                {
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, modYID,
                        StructureEnums.TableNames.GeometryModification);
                }
                if (modZID != -1)
                {
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, modZID,
                        StructureEnums.TableNames.GeometryModification);
                }

                // Null entries in Files are skipped. Every other file has its ID reset to -1, the
                // marker this class's own save methods treat as insert, before FileRepository
                // saves it, and it is linked as a node-to-node link.
                foreach (var file in geo.Files.Where(file => file != null))
                {
                    file.ID = -1;
                    var fileID = fileRep.SaveFile(file, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, fileID,
                        StructureEnums.TableNames.Node);
                }

                // Only PhotometricGeometry instances carry photometry data, a height record and
                // maintenance-factor sets; for any other geometry this block is skipped.
                var photoGeo = geo as PhotometricGeometry;
                if (photoGeo != null)
                {
                    var photGeo = photoGeo;
                    if (photGeo.PhotoData != null)
                    {
                        // As with GeoData, the ID reset gives the new node its own photometry row.
                        // The returned ID is linked under the Lamp table name.
                        photGeo.PhotoData.ID = -1;
                        var photoDataID = photoRep.SavePhotometryData(photGeo.PhotoData, transaction);
                        structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, photoDataID,
                            StructureEnums.TableNames.Lamp);
                    }
                    if (photGeo.CHeights != null)
                    {
                        // Height records are shared: an existing row with exactly the same four
                        // heights is reused, and only a missing one is inserted. For example,
                        // heights 2.5, 2.5, 3.0, 3.0 that match row 7 link the node to 7 without
                        // any insert.
                        var geoHeightID = CheckGeometryHeightLEOInDB(photGeo.CHeights, transaction);
                        if (geoHeightID == -1)
                        {
                            // The ID must be -1 here because SaveGeometryHeightLEO throws for any
                            // other ID.
                            photGeo.CHeights.ID = -1;
                            geoHeightID = SaveGeometryHeightLEO(photGeo.CHeights, transaction);
                        }
                        // The node is linked whether the row was found or newly inserted.
                        structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, geoHeightID,
                            StructureEnums.TableNames.GeometryHeightLightEmittingObject);
                    }
                    if (photGeo.PhotometryMFs != null)
                    {
                        foreach (var photoMF in photGeo.PhotometryMFs)
                        {
                            // Maintenance-factor sets are reused the same way through
                            // PhotometryRepository. A matching row is linked if one is found;
                            // otherwise a new row is inserted with its ID reset to -1 and linked
                            // instead.
                            var photoMFID = photoRep.CheckPhotometryMFInDB(photoMF, transaction);
                            if (photoMFID == -1)
                            {
                                photoMF.ID = -1;
                                photoMFID = photoRep.SavePhotometryMF(photoMF, transaction);
                            }
                            structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, photoMFID,
                                StructureEnums.TableNames.LightEmittingObjMF);
                        }
                    }
                }

                // A luminaire case whose parent is also a luminaire case is recorded in the shared
                // TempIdTable, paired with that parent, so the case hierarchy can be rebuilt from
                // the table later. A case without such a parent is not recorded here.
                if (geo.NodeSubType == (int) StructureEnums.NodeSubTypes.LuminaireCase)
                {
                    if ((geo.Parent != null) && (geo.Parent.NodeSubType == (int) StructureEnums.NodeSubTypes.LuminaireCase))
                    {
                        repStorage.TempIdTable.Add(geo, geo.Parent);
                    }
                }

                return freeID;
            }
            // Update branch: the node already exists, so its links are deleted and written again
            // rather than added to.
            var geoID = geo.ID;

            if (geo.GeoData != null)
            {
                // Here the GeoData ID is kept, so SaveGeometryData updates the existing row when
                // the ID is known and inserts only when it is -1.
                var geoDataID = SaveGeometryData(geo.GeoData, transaction);
                // Removing the old Geometry link before linking keeps a single geometry-data link
                // on the node, even when the data row's ID has changed.
                structRep.DeleteLinkByChildType(geoID, (int) StructureEnums.TableNames.Geometry, transaction);
                structRep.CreateLinkIfNotExists(geoID, StructureEnums.TableNames.Node, geoDataID,
                    StructureEnums.TableNames.Geometry);
            }

            // Information, language-dependent and node links are all dropped before the lists are
            // saved again, so entries removed from the object disappear from the database. Saving
            // first would leave the old links beside the new ones.
            structRep.DeleteAllInfoLinks(geoID, transaction);
            structRep.DeleteAllLangDepInfoLinks(geoID, transaction);
            structRep.DeleteAllNodeLinks(geoID, transaction);
            structRep.SaveInformationList(geo, transaction);
            structRep.SaveLangDepInfoList(geo, transaction);

            // Modification links are cleared for the same reason before the axes are saved and
            // relinked. The modification rows themselves are updated in place when their IDs are
            // known.
            structRep.DeleteLinkByChildType(geoID, (int) StructureEnums.TableNames.GeometryModification, transaction);
            {
                var modXID = -1;
                var modYID = -1;
                var modZID = -1;
                if (geo.ModX != null)
                {
                    modXID = SaveGeometryModification(geo.ModX, (int) StructureEnums.Axises.X, transaction);
                }
                if (geo.ModY != null)
                {
                    modYID = SaveGeometryModification(geo.ModY, (int) StructureEnums.Axises.Y, transaction);
                }
                if (geo.ModZ != null)
                {
                    modZID = SaveGeometryModification(geo.ModZ, (int) StructureEnums.Axises.Z, transaction);
                }

                if (modXID != -1)
                {
                    structRep.CreateLinkIfNotExists(geoID, StructureEnums.TableNames.Node, modXID,
                        StructureEnums.TableNames.GeometryModification);
                }
                if (modYID != -1)
                {
                    structRep.CreateLinkIfNotExists(geoID, StructureEnums.TableNames.Node, modYID,
                        StructureEnums.TableNames.GeometryModification);
                }
                if (modZID != -1)
                {
                    structRep.CreateLinkIfNotExists(geoID, StructureEnums.TableNames.Node, modZID,
                        StructureEnums.TableNames.GeometryModification);
                }

                // Unlike the insert branch, the files are handed over as a whole list together
                // with the node ID, and FileRepository handles each one.
                fileRep.SaveFileList(geo.ID, geo.Files, transaction);

                if (geo is PhotometricGeometry)
                {
                    // Photometry data is saved with the ID the object already has, so
                    // SavePhotometryData gets the existing ID rather than -1.
                    var geoPhotoID = (PhotometricGeometry) geo;
                    if (geoPhotoID.PhotoData != null)
                    {
                        var photoDataID = photoRep.SavePhotometryData(geoPhotoID.PhotoData, transaction);
                        structRep.CreateLinkIfNotExists(geoID, StructureEnums.TableNames.Node, photoDataID,
                            StructureEnums.TableNames.Lamp);
                    }

                    // Height links are removed before relinking even when CHeights is null, so a
                    // null height record leaves the node with no height link. The reuse-or-insert
                    // lookup from the insert branch follows.
                    structRep.DeleteLinkByChildType(geo.ID, (int) StructureEnums.TableNames.GeometryHeightLightEmittingObject,
                        transaction);
                    if (geoPhotoID.CHeights != null)
                    {
                        var geoHeightID = CheckGeometryHeightLEOInDB(geoPhotoID.CHeights, transaction);
                        if (geoHeightID == -1)
                        {
                            geoPhotoID.CHeights.ID = -1;
                            geoHeightID = SaveGeometryHeightLEO(geoPhotoID.CHeights, transaction);
                        }
                        structRep.CreateLinkIfNotExists(geoID, StructureEnums.TableNames.Node, geoHeightID,
                            StructureEnums.TableNames.GeometryHeightLightEmittingObject);
                    }

                    // Maintenance-factor links are cleared whether or not PhotometryMFs is null,
                    // so a null list leaves the node with no such links. Each current entry is
                    // then reused or inserted and linked again.
                    structRep.DeleteLinkByChildType(geo.ID, (int) StructureEnums.TableNames.LightEmittingObjMF, transaction);
                    if (geoPhotoID.PhotometryMFs != null)
                    {
                        foreach (var photoMF in geoPhotoID.PhotometryMFs)
                        {
                            var photoMFID = photoRep.CheckPhotometryMFInDB(photoMF, transaction);
                            if (photoMFID == -1)
                            {
                                photoMF.ID = -1;
                                photoMFID = photoRep.SavePhotometryMF(photoMF, transaction);
                            }
                            structRep.CreateLinkIfNotExists(geoID, StructureEnums.TableNames.Node, photoMFID,
                                StructureEnums.TableNames.LightEmittingObjMF);
                        }
                    }
                }

                // Same TempIdTable registration as in the insert branch; it runs on every save of
                // a luminaire case with a luminaire-case parent.
                if (geo.NodeSubType == (int) StructureEnums.NodeSubTypes.LuminaireCase)
                {
                    if ((geo.Parent != null) && (geo.Parent.NodeSubType == (int) StructureEnums.NodeSubTypes.LuminaireCase))
                    {
                        repStorage.TempIdTable.Add(geo, geo.Parent);
                    }
                }

                // The node keeps its ID, so the same value that came in is returned.
                return geoID;
            }
        }

        /// <summary>
        /// Saves a combi node and, recursively, everything it contains: nested combis, combi
        /// optionals (which save their own combis through this method again), geometry optionals,
        /// geometries and files. Each child is saved first and then linked under the combi's node
        /// ID, which is returned.
        /// </summary>
        public int SaveGeometryCombi(GeometryCombi geoCombi, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var fileRep = Locator.Resolve<FileRepository>();

            if (geoCombi.ID == -1)
            {
                // Combis are created with sub type 0; there is no sub-type check here as in
                // SaveGeometry.
                var freeID = structRep.CreateNewNode((int) StructureEnums.NodeTypes.GeometryCombi, 0,
                    string.Empty, transaction);

                geoCombi.ID = freeID;

                // On a freshly created node this delete runs before any link is added, so it can
                // only remove links that already refer to the new ID.
                structRep.DeleteAllNodeLinks(geoCombi.ID, transaction);
                structRep.SaveInformationList(geoCombi, transaction);
                structRep.SaveLangDepInfoList(geoCombi, transaction);

                var modXID = -1;
                var modYID = -1;
                var modZID = -1;
                if (geoCombi.ModX != null)
                {
                    modXID = SaveGeometryModification(geoCombi.ModX, (int) StructureEnums.Axises.X, transaction);
                }
                if (geoCombi.ModY != null)
                {
                    modYID = SaveGeometryModification(geoCombi.ModY, (int) StructureEnums.Axises.Y, transaction);
                }
                if (geoCombi.ModZ != null)
                {
                    modZID = SaveGeometryModification(geoCombi.ModZ, (int) StructureEnums.Axises.Z, transaction);
                }

                if (modXID != -1)
                {
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, modXID,
                        StructureEnums.TableNames.GeometryModification);
                }
                if (modYID != -1)
                {
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, modYID,
                        StructureEnums.TableNames.GeometryModification);
                }
                if (modZID != -1)
                {
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, modZID,
                        StructureEnums.TableNames.GeometryModification);
                }

                // Children keep their own IDs, so a child already in the database is updated and
                // one with -1 is inserted. Either way the returned ID is linked under the new
                // combi.
                foreach (var geoCombiOpt in geoCombi.GeometryCombiOptionals)
                {
                    var curGeoCombiOptID = SaveGeometryCombiOptional(geoCombiOpt, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, curGeoCombiOptID,
                        StructureEnums.TableNames.Node);
                }
                foreach (var geoCombiSub in geoCombi.GeometryCombis)
                {
                    // Recursion: a nested combi is saved completely, including its own children,
                    // before the next one starts.
                    var geoCombiSubID = SaveGeometryCombi(geoCombiSub, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, geoCombiSubID,
                        StructureEnums.TableNames.Node);
                }
                // Geometry optionals save their geometries through SaveGeometry, which can again
                // register luminaire cases in TempIdTable.
                foreach (var geoOpt in geoCombi.GeometryOptionals)
                {
                    var geoOptID = SaveGeometryOptional(geoOpt, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, geoOptID,
                        StructureEnums.TableNames.Node);
                }
                foreach (var geo in geoCombi.Geometries)
                {
                    int curGeoID;
                    // LinkOnly geometries, such as the modules, lamps and filters marked by
                    // GetGeometryList, are not written; only their existing ID is linked.
                    if (!geo.LinkOnly)
                    {
                        curGeoID = SaveGeometry(geo, transaction);
                    }
                    else
                    {
                        curGeoID = geo.ID;
                    }
                    // A link-only geometry whose ID is still -1 is skipped rather than linked.
                    if (curGeoID != -1)
                    {
                        structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, curGeoID,
                            StructureEnums.TableNames.Node);
                    }
                }
                foreach (var file in geoCombi.Files)
                {
                    // In this branch every file's ID is reset to -1 before FileRepository saves
                    // it.
                    file.ID = -1;
                    var fileID = fileRep.SaveFile(file, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, fileID,
                        StructureEnums.TableNames.Node);
                }

                return freeID;
            }
            else
            {
                // Update branch: info links are cleared and the lists saved again, then all node
                // links are cleared, so every child combi, optional, geometry and file link is
                // rebuilt by the loops below. Modification links are removed before the axes are
                // relinked.
                var geoCombiID = geoCombi.ID;
                structRep.DeleteAllInfoLinks(geoCombi.ID, transaction);
                structRep.DeleteAllLangDepInfoLinks(geoCombi.ID, transaction);
                structRep.SaveInformationList(geoCombi, transaction);
                structRep.SaveLangDepInfoList(geoCombi, transaction);
                structRep.DeleteAllNodeLinks(geoCombi.ID, transaction);
                structRep.DeleteLinkByChildType(geoCombi.ID, (int) StructureEnums.TableNames.GeometryModification,
                    transaction);
                {
                    var modXID = -1;
                    var modYID = -1;
                    var modZID = -1;
                    if (geoCombi.ModX != null)
                    {
                        modXID = SaveGeometryModification(geoCombi.ModX, (int) StructureEnums.Axises.X, transaction);
                    }
                    if (geoCombi.ModY != null)
                    {
                        modYID = SaveGeometryModification(geoCombi.ModY, (int) StructureEnums.Axises.Y, transaction);
                    }
                    if (geoCombi.ModZ != null)
                    {
                        modZID = SaveGeometryModification(geoCombi.ModZ, (int) StructureEnums.Axises.Z, transaction);
                    }

                    if (modXID != -1)
                    {
                        structRep.CreateLinkIfNotExists(geoCombiID, StructureEnums.TableNames.Node, modXID,
                            StructureEnums.TableNames.GeometryModification);
                    }
                    if (modYID != -1)
                    {
                        structRep.CreateLinkIfNotExists(geoCombiID, StructureEnums.TableNames.Node, modYID,
                            StructureEnums.TableNames.GeometryModification);
                    }
                    if (modZID != -1)
                    {
                        structRep.CreateLinkIfNotExists(geoCombiID, StructureEnums.TableNames.Node, modZID,
                            StructureEnums.TableNames.GeometryModification);
                    }

                    // The same child loops as in the insert branch, now linking to the existing
                    // ID; children with IDs are updated, those with -1 inserted.
                    foreach (var geoCombiOpt in geoCombi.GeometryCombiOptionals)
                    {
                        var curGeoCombiOptID = SaveGeometryCombiOptional(geoCombiOpt, transaction);
                        structRep.CreateLinkIfNotExists(geoCombiID, StructureEnums.TableNames.Node, curGeoCombiOptID,
                            StructureEnums.TableNames.Node);
                    }
                    foreach (var geoCombiSub in geoCombi.GeometryCombis)
                    {
                        var geoCombiSubID = SaveGeometryCombi(geoCombiSub, transaction);
                        structRep.CreateLinkIfNotExists(geoCombiID, StructureEnums.TableNames.Node, geoCombiSubID,
                            StructureEnums.TableNames.Node);
                    }
                    foreach (var geoOpt in geoCombi.GeometryOptionals)
                    {
                        var geoOptID = SaveGeometryOptional(geoOpt, transaction);
                        structRep.CreateLinkIfNotExists(geoCombiID, StructureEnums.TableNames.Node, geoOptID,
                            StructureEnums.TableNames.Node);
                    }
                    foreach (var geo in geoCombi.Geometries)
                    {
                        int curGeoID;
                        if (!geo.LinkOnly)
                        {
                            curGeoID = SaveGeometry(geo, transaction);
                        }
                        else
                        {
                            curGeoID = geo.ID;
                        }
                        if (curGeoID != -1)
                        {
                            structRep.CreateLinkIfNotExists(geoCombiID, StructureEnums.TableNames.Node, curGeoID,
                                StructureEnums.TableNames.Node);
                        }
                    }

                    // Files go through SaveFileList here, as in SaveGeometry's update branch.
                    fileRep.SaveFileList(geoCombi.ID, geoCombi.Files, transaction);

                    // Returns the existing combi ID unchanged.
                    return geoCombi.ID;
                }
            }
        }

        /// <summary>
        /// Saves an optional group of combis: its node, its information lists, each contained combi
        /// through SaveGeometryCombi, and its files, then returns the node ID. It has no
        /// modifications or geometries of its own.
        /// </summary>
        public int SaveGeometryCombiOptional(GeometryCombiOptional geoCombiOpt, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var fileRep = Locator.Resolve<FileRepository>();
            // Only the update path assigns this; the insert path returns freeID directly.
            int geoCombiOptID;

            if (geoCombiOpt.ID == -1)
            {
                // Created with node type GeometryCombiOpt and sub type 0.
                var freeID = structRep.CreateNewNode((int) StructureEnums.NodeTypes.GeometryCombiOpt, 0, string.Empty,
                    transaction);
                geoCombiOpt.ID = freeID;

                structRep.DeleteAllNodeLinks(geoCombiOpt.ID, transaction);

                structRep.SaveInformationList(geoCombiOpt, transaction);
                structRep.SaveLangDepInfoList(geoCombiOpt, transaction);

                // Each contained combi is saved recursively and linked under this optional's node.
                foreach (var geoComOpt in geoCombiOpt.GeometryCombis)
                {
                    var geoCombOptID = SaveGeometryCombi(geoComOpt, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, geoCombOptID,
                        StructureEnums.TableNames.Node);
                }

                foreach (var file in geoCombiOpt.Files)
                {
                    file.ID = -1;
                    var fileID = fileRep.SaveFile(file, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, fileID,
                        StructureEnums.TableNames.Node);
                }

                return freeID;
            }

            // Update path: all node links are dropped first, so the combis and files below are
            // linked afresh, and the information lists are saved again.
            geoCombiOptID = geoCombiOpt.ID;

            structRep.DeleteAllNodeLinks(geoCombiOpt.ID, transaction);
            structRep.SaveInformationList(geoCombiOpt, transaction);
            structRep.SaveLangDepInfoList(geoCombiOpt, transaction);

            foreach (var geoComOpt in geoCombiOpt.GeometryCombis)
            {
                var geoCombOptID = SaveGeometryCombi(geoComOpt, transaction);
                structRep.CreateLinkIfNotExists(geoCombiOptID, StructureEnums.TableNames.Node, geoCombOptID,
                    StructureEnums.TableNames.Node);
            }

            foreach (var file in geoCombiOpt.Files)
            {
                // In both branches each file's ID is reset to -1 before saving.
                file.ID = -1;
                var fileID = fileRep.SaveFile(file, transaction);
                structRep.CreateLinkIfNotExists(geoCombiOptID, StructureEnums.TableNames.Node, fileID,
                    StructureEnums.TableNames.Node);
            }

            return geoCombiOptID;
        }

        /// <summary>
        /// Saves an optional group of geometries in the same shape as SaveGeometryCombiOptional,
        /// but its children are geometries. Link-only ones are linked by their current ID; the
        /// others are first saved through SaveGeometry.
        /// </summary>
        public int SaveGeometryOptional(GeometryOptional geoOpt, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var fileRep = Locator.Resolve<FileRepository>();

            if (geoOpt.ID == -1)
            {
                var freeID = structRep.CreateNewNode((int) StructureEnums.NodeTypes.GeometryOpt, 0, string.Empty, transaction);
                geoOpt.ID = freeID;

                structRep.DeleteAllNodeLinks(geoOpt.ID, transaction);

                structRep.SaveInformationList(geoOpt, transaction);
                structRep.SaveLangDepInfoList(geoOpt, transaction);

                foreach (var geo in geoOpt.Geometries)
                {
                    // Starts from the current ID; only geometries that are not LinkOnly are saved
                    // and take their ID from SaveGeometry.
                    var geoID = geo.ID;
                    if (!geo.LinkOnly)
                    {
                        geoID = SaveGeometry(geo, transaction);
                    }

                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, geoID,
                        StructureEnums.TableNames.Node);
                }

                foreach (var file in geoOpt.Files)
                {
                    file.ID = -1;
                    var fileID = fileRep.SaveFile(file, transaction);
                    structRep.CreateLinkIfNotExists(freeID, StructureEnums.TableNames.Node, fileID,
                        StructureEnums.TableNames.Node);
                }

                return freeID;
            }
            else
            {
                var geoOptID = geoOpt.ID;

                // All node links are dropped first, so geometries and files no longer on the
                // object lose their link and the loops below relink the current ones.
                structRep.DeleteAllNodeLinks(geoOpt.ID, transaction);
                structRep.SaveInformationList(geoOpt, transaction);
                structRep.SaveLangDepInfoList(geoOpt, transaction);

                foreach (var geo in geoOpt.Geometries)
                {
                    var geoID = geo.ID;
                    if (!geo.LinkOnly)
                    {
                        geoID = SaveGeometry(geo, transaction);
                    }

                    structRep.CreateLinkIfNotExists(geoOptID, StructureEnums.TableNames.Node, geoID,
                        StructureEnums.TableNames.Node);
                }

                foreach (var file in geoOpt.Files)
                {
                    file.ID = -1;
                    var fileID = fileRep.SaveFile(file, transaction);
                    structRep.CreateLinkIfNotExists(geoOptID, StructureEnums.TableNames.Node, fileID,
                        StructureEnums.TableNames.Node);
                }

                return geoOptID;
            }
        }

        /// <summary>
        /// Inserts or updates one GeometryModification row and returns its ID. The axis is passed
        /// separately from the object and stored in the row.
        /// </summary>
        public int SaveGeometryModification(GeometryModification geoMod, int axis, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            if (geoMod.ID == -1)
            {
                // A new ID comes from StructureRepository's next free ID for this table and is
                // written back into geoMod, so a later save of the same object takes the update
                // branch.
                var freeID = structRep.GetNextFreeId("GeometryModification", transaction);
                geoMod.ID = freeID;

                // Parameters are listed in the same order as the placeholders in the INSERT
                // statement; keep both in step when adding a column.
                var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoMod.ID),
                    new OleDatabaseCommandParameter("Axis", OleDbType.Integer, axis),
                    new OleDatabaseCommandParameter("MinAngle", OleDbType.Double, geoMod.MinAngle),
                    new OleDatabaseCommandParameter("MaxAngle", OleDbType.Double, geoMod.MaxAngle),
                    new OleDatabaseCommandParameter("Step", OleDbType.Double, geoMod.Step),
                    new OleDatabaseCommandParameter("DefaultAngle", OleDbType.Double, geoMod.DefaultAngle),
                    new OleDatabaseCommandParameter("BasicAngle", OleDbType.Double, geoMod.BasicAngle),
                    new OleDatabaseCommandParameter("Displacement", OleDbType.Double, geoMod.Displacement),
                    new OleDatabaseCommandParameter("MinDisplacement", OleDbType.Double, geoMod.MinDisplacement),
                    new OleDatabaseCommandParameter("MaxDisplacement", OleDbType.Double, geoMod.MaxDisplacement)
                };

                // Exactly one affected row counts as success; any other count throws.
                if (
                    ExecuteDBNonQuery(
                        "INSERT INTO GeometryModification (ID, Axis, MinAngle, MaxAngle, Step, DefaultAngle, BasicAngle, Displacement, MinDisplacement, MaxDisplacement) VALUES ([ID:], [Axis:], [MinAngle:], [MaxAngle:], [Step:], [DefaultAngle:], [BasicAngle:], [Displacement:], [MinDisplacement:], [MaxDisplacement:])",
                        parameterCollection, transaction) != 1)
                {
                    throw new Exception("Cannot save Geometry Modification");
                }
                return freeID;
            }
            else
            {
                // ID is listed last here because its placeholder comes last, in the WHERE clause.
                var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("Axis", OleDbType.Integer, axis),
                    new OleDatabaseCommandParameter("MinAngle", OleDbType.Double, geoMod.MinAngle),
                    new OleDatabaseCommandParameter("MaxAngle", OleDbType.Double, geoMod.MaxAngle),
                    new OleDatabaseCommandParameter("Step", OleDbType.Double, geoMod.Step),
                    new OleDatabaseCommandParameter("DefaultAngle", OleDbType.Double, geoMod.DefaultAngle),
                    new OleDatabaseCommandParameter("BasicAngle", OleDbType.Double, geoMod.BasicAngle),
                    new OleDatabaseCommandParameter("Displacement", OleDbType.Double, geoMod.Displacement),
                    new OleDatabaseCommandParameter("MinDisplacement", OleDbType.Double, geoMod.MinDisplacement),
                    new OleDatabaseCommandParameter("MaxDisplacement", OleDbType.Double, geoMod.MaxDisplacement),
                    new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoMod.ID)
                };

                // An update that matches no row, for example one whose ID was deleted, reports 0
                // rows and throws.
                if (
                    ExecuteDBNonQuery(
                        "UPDATE GeometryModification SET Axis=[Axis:], MinAngle=[MinAngle:], MaxAngle=[MaxAngle:], Step=[Step:], DefaultAngle=[DefaultAngle:], BasicAngle=[BasicAngle:], Displacement=[Displacement:], MinDisplacement=[MinDisplacement:], MaxDisplacement=[MaxDisplacement:] WHERE ID=[ID:]",
                        parameterCollection, transaction) != 1)
                {
                    throw new Exception("Cannot update Geometry Modification");
                }

                return geoMod.ID;
            }
        }

        /// <summary>
        /// Inserts or updates a Geometry row holding type, 2D and 3D shape IDs, three sizes, color
        /// and two flags, and returns the row's ID.
        /// </summary>
        public int SaveGeometryData(GeometryData geoData, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            if (geoData.ID == -1)
            {
                // The new ID is stored straight into geoData, so the caller's object carries it
                // after the call.
                geoData.ID = structRep.GetNextFreeId("Geometry", transaction);

                var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                var parameterID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoData.ID);
                var parameterGeoTypeID = new OleDatabaseCommandParameter("GeometryTypeID", OleDbType.Integer,
                    geoData.GeometryTypeID);
                var parameterShape2D = new OleDatabaseCommandParameter("Shape2DID", OleDbType.Integer,
                    geoData.Shape2D);
                var parameterShape3D = new OleDatabaseCommandParameter("Shape3DID", OleDbType.Integer,
                    geoData.Shape3D);
                var parameterSizeX = new OleDatabaseCommandParameter("SizeX", OleDbType.Double, geoData.SizeX);
                var parameterSizeY = new OleDatabaseCommandParameter("SizeY", OleDbType.Double, geoData.SizeY);
                var parameterSizeZ = new OleDatabaseCommandParameter("SizeZ", OleDbType.Double, geoData.SizeZ);
                var parameterColor = new OleDatabaseCommandParameter("Color", OleDbType.Integer, geoData.Color);
                var parameterIncludedAtFlux = new OleDatabaseCommandParameter("IncludedInMeasurement", OleDbType.Boolean,
                    geoData.IncludedInMeasurement);
                var parameterRotate = new OleDatabaseCommandParameter("Rotatable", OleDbType.Boolean,
                    geoData.Rotatable);

                // Added in the column order of the INSERT statement below.
                parameterCollection.Add(parameterID);
                parameterCollection.Add(parameterGeoTypeID);
                parameterCollection.Add(parameterShape2D);
                parameterCollection.Add(parameterShape3D);
                parameterCollection.Add(parameterSizeX);
                parameterCollection.Add(parameterSizeY);
                parameterCollection.Add(parameterSizeZ);
                parameterCollection.Add(parameterColor);
                parameterCollection.Add(parameterIncludedAtFlux);
                parameterCollection.Add(parameterRotate);

                var success =
                    ExecuteDBNonQuery(
                        "INSERT INTO Geometry (ID, GeometryTypeID, Shape2DID, Shape3DID, SizeX, SizeY, SizeZ, Color, IncludedInMeasurement, Rotatable) VALUES ([ID:], [GeometryTypeID:], [Shape2DID:], [Shape3DID:], [SizeX:], [SizeY:], [SizeZ:], [Color:], [IncludedInMeasurement:], [Rotatable:])",
                        parameterCollection, transaction);
                // Anything other than one inserted row throws an exception without a message.
                if (success != 1)
                {
                    throw new Exception();
                }
                return geoData.ID;
            }
            else
            {
                var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                var parameterGeoTypeID = new OleDatabaseCommandParameter("GeometryTypeID", OleDbType.Integer,
                    geoData.GeometryTypeID);
                var parameterShape2d = new OleDatabaseCommandParameter("Shape2DID", OleDbType.Integer,
                    geoData.Shape2D);
                var parameterShape3d = new OleDatabaseCommandParameter("Shape3DID", OleDbType.Integer,
                    geoData.Shape3D);
                var parameterSizeX = new OleDatabaseCommandParameter("SizeX", OleDbType.Double, geoData.SizeX);
                var parameterSizeY = new OleDatabaseCommandParameter("SizeY", OleDbType.Double, geoData.SizeY);
                var parameterSizeZ = new OleDatabaseCommandParameter("SizeZ", OleDbType.Double, geoData.SizeZ);
                var parameterColor = new OleDatabaseCommandParameter("Color", OleDbType.Integer, geoData.Color);
                var parameterIncludedAtFlux = new OleDatabaseCommandParameter("IncludedInMeasurement", OleDbType.Boolean,
                    geoData.IncludedInMeasurement);
                var parameterRotatable = new OleDatabaseCommandParameter("Rotatable", OleDbType.Boolean,
                    geoData.Rotatable);
                // The ID parameter is created and added last to match the WHERE placeholder at the
                // end of the UPDATE.
                var parameterID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoData.ID);

                parameterCollection.Add(parameterGeoTypeID);
                parameterCollection.Add(parameterShape2d);
                parameterCollection.Add(parameterShape3d);
                parameterCollection.Add(parameterSizeX);
                parameterCollection.Add(parameterSizeY);
                parameterCollection.Add(parameterSizeZ);
                parameterCollection.Add(parameterColor);
                parameterCollection.Add(parameterIncludedAtFlux);
                parameterCollection.Add(parameterRotatable);
                parameterCollection.Add(parameterID);

                var success =
                    ExecuteDBNonQuery(
                        "UPDATE Geometry SET GeometryTypeID=[GeometryTypeID:], Shape2DID=[Shape2DID:], Shape3DID=[Shape3DID:], SizeX=[SizeX:], SizeY=[SizeY:], SizeZ=[SizeZ:], Color=[Color:], IncludedInMeasurement=[IncludedInMeasurement:], Rotatable=[Rotatable:] WHERE ID=[ID:]",
                        parameterCollection, transaction);

                // Throws when the update does not affect exactly one row.
                if (success != 1)
                {
                    throw new Exception("Update Article-Information failed");
                }
                return geoData.ID;
            }
        }

        /// <summary>
        /// Looks for an existing GeometryHeightLightEmittingObject row with the same four heights
        /// and returns its ID, or -1 when none matches. SaveGeometry uses this to reuse a row
        /// instead of inserting a duplicate.
        /// </summary>
        public int CheckGeometryHeightLEOInDB(GeometryHeightLEO geoHeightLEO, bool transaction)
        {
            var parameterCol = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("HeightC0", OleDbType.Double, geoHeightLEO.HeightC0),
                new OleDatabaseCommandParameter("HeightC90", OleDbType.Double, geoHeightLEO.HeightC90),
                new OleDatabaseCommandParameter("HeightC180", OleDbType.Double, geoHeightLEO.HeightC180),
                new OleDatabaseCommandParameter("HeightC270", OleDbType.Double, geoHeightLEO.HeightC270)
            };

            // The heights are compared with plain equality on doubles, so values that differ only
            // in their last digits do not match and lead to a new row.
            var geoHeightTable =
                ExecuteDBQuery(
                    "SELECT ID FROM GeometryHeightLightEmittingObject WHERE HeightC0=[HeightC0:] AND HeightC90=[HeightC90:] AND HeightC180=[HeightC180:] AND HeightC270=[HeightC270:]",
                    parameterCol, transaction);

            // If several rows match, the first returned row is used.
            if (geoHeightTable.Rows.Count > 0)
            {
                return Convert.ToInt32(geoHeightTable.Rows[0]["ID"]);
            }
            return -1;
        }

        /// <summary>
        /// Inserts a new height row and returns its ID. An object whose ID is not -1 always throws,
        /// which is why SaveGeometry resets CHeights.ID to -1 before calling.
        /// </summary>
        public int SaveGeometryHeightLEO(GeometryHeightLEO geoHeightData, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            if (geoHeightData.ID == -1)
            {
                geoHeightData.ID = structRep.GetNextFreeId("GeometryHeightLightEmittingObject", transaction);

                var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

                var parameterID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, geoHeightData.ID);
                var parameterHeightC0 = new OleDatabaseCommandParameter("HeightC0", OleDbType.Double,
                    geoHeightData.HeightC0);
                var parameterHeightC90 = new OleDatabaseCommandParameter("HeightC90", OleDbType.Double,
                    geoHeightData.HeightC90);
                var parameterHeightC180 = new OleDatabaseCommandParameter("HeightC180", OleDbType.Double,
                    geoHeightData.HeightC180);
                var parameterHeightC270 = new OleDatabaseCommandParameter("HeightC270", OleDbType.Double,
                    geoHeightData.HeightC270);

                parameterCollection.Add(parameterID);
                parameterCollection.Add(parameterHeightC0);
                parameterCollection.Add(parameterHeightC90);
                parameterCollection.Add(parameterHeightC180);
                parameterCollection.Add(parameterHeightC270);

                var success =
                    ExecuteDBNonQuery(
                        "INSERT INTO GeometryHeightLightEmittingObject (ID, HeightC0, HeightC90, HeightC180, HeightC270) VALUES ([ID:], [HeightC0:], [HeightC90:], [HeightC180:], [HeightC270:])",
                        parameterCollection, transaction);
                if (success != 1)
                {
                    throw new Exception();
                }
                return geoHeightData.ID;
            }
            else
            {
                throw new Exception("GeometryHeightLEO-Update not implemented");
            }
        }

        /// <summary>
        /// Returns the LuminaireTypeInformation rows for one mounting type and one GUI shape as a
        /// raw DataTable with the column names of the SELECT. The caller reads the columns itself,
        /// and no match gives an empty table.
        /// </summary>
        public DataTable GetAvailableGeometries(int ralnerenMountingTypeID, int guiShapeID, bool transaction)
        {
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("MountingTypeID", OleDbType.Integer, ralnerenMountingTypeID),
                new OleDatabaseCommandParameter("GUIShapeID", OleDbType.Integer, guiShapeID)
            };

            return ExecuteDBQuery("SELECT LuminaireTypeInformation.ID, LuminaireTypeInformation.MountingType, LuminaireTypeInformation.GUIShapeID, LuminaireTypeInformation.LumDistType, LuminaireTypeInformation.Shape3D, LuminaireTypeInformation.Shape2D, LuminaireTypeInformation.DataItemPosY, LuminaireTypeInformation.LeoPosX, LuminaireTypeInformation.LeoPosY, LuminaireTypeInformation.LeoPosZ, LuminaireTypeInformation.DefaultDistanceID, LuminaireTypeInformation.MountingHeightID, LuminaireTypeInformation.DataItemTextXID, LuminaireTypeInformation.DataItemTextYID, LuminaireTypeInformation.DataItemTextZID, LuminaireTypeInformation.LeoTextXID, LuminaireTypeInformation.LeoTextYID, LuminaireTypeInformation.LeoTextZID, LuminaireTypeInformation.Picture, LuminaireTypeInformation.Comment\n            FROM LuminaireTypeInformation\n            WHERE LuminaireTypeInformation.MountingType=[MountingTypeID:] AND LuminaireTypeInformation.GUIShapeID=[GUIShapeID:]", parameterCollection, transaction);
        }

        /// <summary>
        /// Same columns as GetAvailableGeometries, but filtered by the row ID; an unknown ID gives
        /// an empty table.
        /// </summary>
        public DataTable GetGeometryValues(int geoID, bool transaction)
        {
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("GeoID", OleDbType.Integer, geoID)
            };

            return ExecuteDBQuery("SELECT LuminaireTypeInformation.ID, LuminaireTypeInformation.MountingType, LuminaireTypeInformation.GUIShapeID, LuminaireTypeInformation.LumDistType, LuminaireTypeInformation.Shape3D, LuminaireTypeInformation.Shape2D, LuminaireTypeInformation.DataItemPosY, LuminaireTypeInformation.LeoPosX, LuminaireTypeInformation.LeoPosY, LuminaireTypeInformation.LeoPosZ, LuminaireTypeInformation.DefaultDistanceID, LuminaireTypeInformation.MountingHeightID, LuminaireTypeInformation.DataItemTextXID, LuminaireTypeInformation.DataItemTextYID, LuminaireTypeInformation.DataItemTextZID, LuminaireTypeInformation.LeoTextXID, LuminaireTypeInformation.LeoTextYID, LuminaireTypeInformation.LeoTextZID, LuminaireTypeInformation.Picture, LuminaireTypeInformation.Comment\n            FROM LuminaireTypeInformation\n            WHERE LuminaireTypeInformation.ID = [GeoID:]", parameterCollection, transaction);
        }

        /// <summary>
        /// Reads the enabled flags and settings from GeometryValues for one mounting type and 3D
        /// shape, returned as a DataTable that is empty when no row matches.
        /// </summary>
        public DataTable GetLuminaireGeometry(int mountingTypeID, int shape3DID, bool transaction)
        {
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("MountingTypeID", OleDbType.Integer, mountingTypeID),
                new OleDatabaseCommandParameter("Shape3DID", OleDbType.Integer, shape3DID)
            };

            return ExecuteDBQuery("SELECT Shape2D, DefaultDistanceEnabled, MountingHeightEnabled,\n            DataItemWidthEnabled, DataItemLengthEnabled, DataItemHeightEnabled, LeoWidthEnabled, \n            LeoLengthEnabled, PictureSet, Recessed FROM GeometryValues \n            WHERE MountingType=[MountingTypeID:] AND Shape3D=[Shape3DID:]", parameterCollection, transaction);
        }

        /// <summary>
        /// Deletes the given height rows in one statement, and an empty list runs nothing. The IDs
        /// are joined into the IN list: [3, 8, 15] gives "3,8,15,", trimmed to "3,8,15", and the
        /// command becomes DELETE ... WHERE ID In (3,8,15).
        /// </summary>
        public void DeleteGeometryHeightLEO(List<int> geoHeightLEOIDs, bool transaction)
        {
            var stringIDs = string.Empty;
            if (geoHeightLEOIDs.Count > 0)
            {
                foreach (var geoHeightLEOID in geoHeightLEOIDs)
                {
                    stringIDs += geoHeightLEOID + ",";
                }
                stringIDs = stringIDs.TrimEnd(',');

                if (stringIDs == string.Empty)
                {
                    return;
                }

                var strSql = "DELETE FROM GeometryHeightLightEmittingObject WHERE ID In (" + stringIDs + ")";

                // No parameter collection is passed because the IDs are already part of the SQL
                // text; the affected row count is not checked.
                ExecuteDBNonQuery(strSql, null, transaction);
            }
        }

        /// <summary>
        /// Loads one modification row by ID, or returns null when no row exists.
        /// </summary>
        public GeometryModification GetGeometryModification(int geometryModID, bool transaction)
        {
            GeometryModification geoMod = null;

            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("GeoModID", OleDbType.Integer, geometryModID)
            };

            var geoModTable =
                ExecuteDBQuery(
                    "SELECT GeometryModification.Axis, GeometryModification.MinAngle, GeometryModification.MaxAngle, GeometryModification.Step, GeometryModification.DefaultAngle, GeometryModification.BasicAngle, GeometryModification.Displacement, GeometryModification.MinDisplacement, GeometryModification.MaxDisplacement\n            FROM GeometryModification\n            WHERE GeometryModification.ID=[GeoModID:]",
                    parameterCollection, transaction);
            if (geoModTable.Rows.Count > 0)
            {
                // Axis and the six angle and displacement columns are converted directly, so
                // Convert throws if one of them is NULL.
                geoMod = new GeometryModification
                {
                    ID = geometryModID,
                    Axis = Convert.ToInt32(geoModTable.Rows[0]["Axis"]),
                    MaxAngle = Convert.ToDouble(geoModTable.Rows[0]["MaxAngle"]),
                    MinAngle = Convert.ToDouble(geoModTable.Rows[0]["MinAngle"]),
                    Step = Convert.ToDouble(geoModTable.Rows[0]["Step"]),
                    DefaultAngle = Convert.ToDouble(geoModTable.Rows[0]["DefaultAngle"]),
                    BasicAngle = Convert.ToDouble(geoModTable.Rows[0]["BasicAngle"]),
                    Displacement = Convert.ToDouble(geoModTable.Rows[0]["Displacement"])
                };

                // The displacement limits may be NULL in the table; in that case they keep
                // whatever value a new GeometryModification starts with.
                if (geoModTable.Rows[0]["MinDisplacement"] != DBNull.Value)
                {
                    geoMod.MinDisplacement = Convert.ToDouble(geoModTable.Rows[0]["MinDisplacement"]);
                }
                if (geoModTable.Rows[0]["MaxDisplacement"] != DBNull.Value)
                {
                    geoMod.MaxDisplacement = Convert.ToDouble(geoModTable.Rows[0]["MaxDisplacement"]);
                }
            }
            return geoMod;
        }

        /// <summary>
        /// Loads every geometry linked under a node: modules first, then geometry nodes, each built
        /// according to its sub type. Modules, lamps and filters are marked LinkOnly, so saving the
        /// parent later only relinks them; the other kinds are written again in full.
        /// </summary>
        public List<Geometry> GetGeometryList(int nodeID, int langID, bool transaction)
        {
            var repStorage = Locator.Resolve<RepositoryStorage>();
            var structRep = Locator.Resolve<StructureRepository>();
            var moduleRep = Locator.Resolve<ModuleRepository>();
            var lampRep = Locator.Resolve<LampRepository>();
            var filterRep = Locator.Resolve<FilterRepository>();

            var geometries = new List<Geometry>();

            // Module first, speeds up catalog import, because of module cache
            var moduleNodes = structRep.GetSubNodes(nodeID, (int) StructureEnums.NodeTypes.Module, transaction);
            foreach (var moduleNode in moduleNodes)
            {
                // GetSubNodes is asked for this type, but the type is checked again before
                // loading, and a node of any other type is skipped.
                if (moduleNode.Type == StructureEnums.NodeTypes.Module)
                {
                    var module = moduleRep.GetModule(moduleNode.Id, langID, transaction);
                    // Marked LinkOnly so SaveGeometryCombi and SaveGeometryOptional link the
                    // module by ID instead of writing it.
                    module.LinkOnly = true;
                    geometries.Add(module);
                }
            }

            // Geometry nodes are read after the modules, so in the returned list all modules come
            // before the other geometries.
            var geometryNodes = structRep.GetSubNodes(nodeID, (int) StructureEnums.NodeTypes.Geometry, transaction);
            foreach (var geometryNode in geometryNodes)
            {
                // When UseCatalogueCache is on, the cache is checked by node ID for any geometry
                // node, and a hit reuses the cached object and counts in ObjectCacheStats[0]. Only
                // lamps and filters are put into the cache below, and each addition counts in
                // ObjectCacheStats[1].
                if (repStorage.UseCatalogueCache && repStorage.ObjectCache.ContainsKey(geometryNode.Id))
                {
                    geometries.Add((Geometry) repStorage.ObjectCache.GetItem(geometryNode.Id));
                    repStorage.ObjectCacheStats[0]++;
                }
                else
                {
                    if (geometryNode.Type == StructureEnums.NodeTypes.Geometry)
                    {
                        switch (geometryNode.SubType)
                        {
                            case StructureEnums.NodeSubTypes.LampGeometry: // 2
                            {
                                // Lamps come from LampRepository's file-cache lookup and are
                                // marked LinkOnly.
                                var lampGeometry = lampRep.GetLampUsingFileCache(geometryNode.Id, langID, transaction);
                                lampGeometry.LinkOnly = true;
                                geometries.Add(lampGeometry);

                                if (repStorage.UseCatalogueCache)
                                {
                                    repStorage.ObjectCache.Add(geometryNode.Id, lampGeometry);
                                    repStorage.ObjectCacheStats[1]++;
                                }
                            } break;

                            // Equipment, photometric geometries and luminaire cases are loaded
                            // fresh each time and are not LinkOnly, so a later save writes them
                            // again.
                            case StructureEnums.NodeSubTypes.Equipment: // 1
                            {
                                var equipment = GetEquipmentGeometry(geometryNode.Id, langID, transaction);
                                geometries.Add(equipment);
                            }
                                break;

                            case StructureEnums.NodeSubTypes.PhotometricSolidGeometry: // 3
                            {
                                var photoSolidGeo = GetPhotometricGeometry(geometryNode.Id, langID, transaction);
                                geometries.Add(photoSolidGeo);
                            }
                                break;

                            // Luminaire cases go through GetLuminaireCase, which also registers
                            // each one in TempIdTable.
                            case StructureEnums.NodeSubTypes.LuminaireCase: // 4
                            {
                                var geo = GetLuminaireCase(geometryNode.Id, langID, transaction);

                                geometries.Add(geo);
                            }
                                break;

                            case StructureEnums.NodeSubTypes.FilterGeometry: // 31
                            {
                                // With GetOnlyLdcInfos set, filters are skipped entirely: continue
                                // leaves the switch and moves on to the next node.
                                if (repStorage.GetOnlyLdcInfos)
                                {
                                    continue;
                                }

                                // Filters come from FilterRepository and, like lamps, are LinkOnly
                                // and go into the cache when it is on.
                                var filter = filterRep.GetFilter(geometryNode.Id, transaction);
                                filter.LinkOnly = true;
                                geometries.Add(filter);

                                if (repStorage.UseCatalogueCache)
                                {
                                    repStorage.ObjectCache.Add(geometryNode.Id, filter);
                                    repStorage.ObjectCacheStats[1]++;
                                }
                            }
                                break;

                            default:
                            {
                                // Any other sub type is loaded as a plain Geometry unless
                                // GetOnlyLdcInfos is set. Equipment, photometric geometries and
                                // luminaire cases above are loaded either way.
                                if (!repStorage.GetOnlyLdcInfos)
                                {
                                    var geo = GetGeometry(geometryNode.Id, langID, transaction);
                                    geometries.Add(geo);
                                }
                            }
                                break;
                        }
                    }
                }
            }

            // Within each group the items keep the order in which GetSubNodes returned them.
            return geometries;
        }

        /// <summary>
        /// Builds a full GeometryCombi for each GeometryCombi sub node. GetGeometryCombi calls back
        /// into this method, so nested combis are loaded recursively to any depth.
        /// </summary>
        public List<GeometryCombi> GetGeometryCombiList(int nodeID, int langID, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var geoCombis = new List<GeometryCombi>();
            var geoCombiNodes = structRep.GetSubNodes(nodeID, (int) StructureEnums.NodeTypes.GeometryCombi, transaction);
            foreach (var geoCombiNode in geoCombiNodes)
            {
                geoCombis.Add(GetGeometryCombi(geoCombiNode.Id, langID, transaction));
            }
            return geoCombis;
        }

        /// <summary>
        /// Same pattern for combi optionals, each loaded through GetGeometryCombiOptional.
        /// </summary>
        public List<GeometryCombiOptional> GetGeometryCombiOptionalList(int nodeID, int langID, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var geoOpts = new List<GeometryCombiOptional>();
            var geoOptNodes = structRep.GetSubNodes(nodeID, (int) StructureEnums.NodeTypes.GeometryCombiOpt, transaction);
            foreach (var geoOptNode in geoOptNodes)
            {
                geoOpts.Add(GetGeometryCombiOptional(geoOptNode.Id, langID, transaction));
            }
            return geoOpts;
        }

        /// <summary>
        /// Same pattern for geometry optionals, each loaded through GetGeometryOptional.
        /// </summary>
        public List<GeometryOptional> GetGeometryOptionalList(int nodeID, int langID, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var geoOpts = new List<GeometryOptional>();
            var geoOptNodes = structRep.GetSubNodes(nodeID, (int) StructureEnums.NodeTypes.GeometryOpt, transaction);
            foreach (var geoOptNode in geoOptNodes)
            {
                geoOpts.Add(GetGeometryOptional(geoOptNode.Id, langID, transaction));
            }
            return geoOpts;
        }

        /// <summary>
        /// Returns the first name entry with LandenoDefined = 1 linked to the node. If there is none,
        /// it returns an empty string.
        /// </summary>
        public string GetPartName(int nodeID, bool transaction)
        {
            // The query joins the node through InformationLink to Information, filtered by the
            // Name information type and LandenoDefined = 1.
            var partName = string.Empty;
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID),
                new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer,(int)StructureEnums.InformationTypes.Name)
            };

            var nameTable =
                ExecuteDBQuery(
                    "SELECT Information.[Content]\n            FROM Node INNER JOIN (Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID) ON Node.ID = InformationLink.ParentID\n            WHERE (((Node.ID)=[NodeID:]) AND ((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoTypeID:]));",
                    parameterCollection, transaction);
            // Only the first matching row is used; Content is cast directly to string, so a NULL
            // value there would throw.
            if (nameTable.Rows.Count > 0)
            {
                partName = (string) nameTable.Rows[0]["Content"];
            }
            return partName;
        }

        /// <summary>
        /// Builds an optional from its node: ID, both information lists and its combis, loaded
        /// recursively. Files are not loaded here.
        /// </summary>
        public GeometryCombiOptional GetGeometryCombiOptional(int nodeID, int langID, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();

            var geoCombiOpt = new GeometryCombiOptional
            {
                ID = nodeID,
                Infos = structRep.GetInformationList(nodeID, transaction),
                LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction),
                GeometryCombis = GetGeometryCombiList(nodeID, langID, transaction)
            };

            return geoCombiOpt;
        }

        /// <summary>
        /// Builds a geometry optional with its ID, information lists and the geometries below its
        /// node, loaded through GetGeometryList with that method's caching and LinkOnly rules.
        /// </summary>
        public GeometryOptional GetGeometryOptional(int nodeID, int langID, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();

            var geoOpt = new GeometryOptional
            {
                ID = nodeID,
                Infos = structRep.GetInformationList(nodeID, transaction),
                LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction),
                Geometries = GetGeometryList(nodeID, langID, transaction)
            };

            return geoOpt;
        }

        /// <summary>
        /// Loads a combi and its whole subtree. Language-dependent information is skipped when
        /// GetOnlyLdcInfos is set, leaving LangDepInfos as a new GeometryCombi has it. Nested
        /// combis, geometries, combi optionals and geometry optionals are then loaded in that
        /// order; modifications and files are not read.
        /// </summary>
        public GeometryCombi GetGeometryCombi(int nodeID, int langID, bool transaction)
        {
            var repStorage = Locator.Resolve<RepositoryStorage>();
            var structRep = Locator.Resolve<StructureRepository>();
            var geoCombi = new GeometryCombi {ID = nodeID};

            geoCombi.Infos = structRep.GetInformationList(nodeID, transaction);
            if (!repStorage.GetOnlyLdcInfos)
            {
                geoCombi.LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction);
            }
            geoCombi.GeometryCombis = GetGeometryCombiList(nodeID, langID, transaction);
            geoCombi.Geometries = GetGeometryList(nodeID, langID, transaction);
            geoCombi.GeometryCombiOptionals = GetGeometryCombiOptionalList(nodeID, langID, transaction);
            geoCombi.GeometryOptionals = GetGeometryOptionalList(nodeID, langID, transaction);

            return geoCombi;
        }

        /// <summary>
        /// Loads an Equipment geometry with node type, sub type, geometry data, information lists
        /// and files. It then fills ModX, ModY and ModZ through GetGeometryModificationList, which
        /// relies on the ID set in the initializer.
        /// </summary>
        public Equipment GetEquipmentGeometry(int nodeID, int langID, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var fileRepository = Locator.Resolve<FileRepository>();

            var equipment = new Equipment
            {
                NodeType = structRep.GetNodeTypeId(nodeID, transaction),
                NodeSubType = structRep.GetNodeSubTypeId(nodeID, transaction),
                ID = nodeID,
                GeoData = GetGeometryData(nodeID, transaction),
                Infos = structRep.GetInformationList(nodeID, transaction),
                LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction),
                Files = fileRepository.GetFileList(nodeID, transaction)
            };

            GetGeometryModificationList(equipment, transaction);

            return equipment;
        }

        /// <summary>
        /// Loads a luminaire case as a plain Geometry and registers it in the shared TempIdTable.
        /// </summary>
        public Geometry GetLuminaireCase(int nodeID, int langID, bool transaction)
        {
            var repStorage = Locator.Resolve<RepositoryStorage>();
            var structRep = Locator.Resolve<StructureRepository>();
            var fileRepository = Locator.Resolve<FileRepository>();

            var geo = new Geometry
            {
                NodeType = structRep.GetNodeTypeId(nodeID, transaction),
                NodeSubType = structRep.GetNodeSubTypeId(nodeID, transaction),
                ID = nodeID,
                GeoData = GetGeometryData(nodeID, transaction),
                Infos = structRep.GetInformationList(nodeID, transaction),
                LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction),
                Files = fileRepository.GetFileList(nodeID, transaction)
            };

            GetGeometryModificationList(geo, transaction);

            //Für den Aufbau von Lichtpunktkasten-Hierarchien muss der hinterlegte LuminaireCase gespeichert werden.
            //Da der Ldc später ausgetauscht wird, darf der hinterlegte LuminaireCase nicht einfach
            //als Information gespeichert werden.
            //Wir legen deswegen eine Identifizierungsliste mit allen Objekten an. im Schlüssel ist das Objekt selbst, im Value das
            //zugeordnete Parentobjekt.
            //Es gibt verschiedene Tabellen je nach ldtiyp, die getrennt geholt werden, daher wird hier die zentrale RepositoryStorage.TempIdTable verwendet.
            //Ein Ldt setzt die globale VAriable TempIdTable bereits vor dem holen der Geometrien komplett auf.
            //Anschließend muss die TempIdTable mit den Parsed-grandparentIDs wieder aufgebaut werden.
            //Der eigentliche Import wird mit dem aufruf von (repStorage.ImportLuminaireCaseBuildGeoCaseHierarchy)
            //über die RepositoryStorage angestoßen.
            repStorage.TempIdTable.Add(geo, null);
            // Every case is first registered with a null parent. The information list is then
            // searched for a Landeno-defined LuminaireCase entry; the one found replaces the null
            // with its numeric content as an int and is removed from Infos. For example, with five
            // infos and a match at index 3, TempIdTable[geo] gets that value and Infos keeps four
            // entries.
            if (geo.Infos.Count > 0)
            {
                // Walking backwards means the entry taken is the last matching one in the list,
                // and the loop stops right after the single RemoveAt.
                for (var i = geo.Infos.Count - 1; i >= 0; i--)
                {
                    if ((geo.Infos[i].LandenoDefined == 1) &&
                        (geo.Infos[i].InformationTypeID == (int) StructureEnums.InformationTypes.LuminaireCase))
                    {
                        var grandParentID = (int) geo.Infos[i].NumericContent;
                        repStorage.TempIdTable[geo] = grandParentID;
                        geo.Infos.RemoveAt(i);
                        break;
                    }
                }
            }
            return geo;
        }

        /// <summary>
        ///     Hole eine Geometry
        /// </summary>
        public Geometry GetGeometry(int nodeID, int langID, bool transaction)
        {
            // Built like equipment but as a plain Geometry; GetGeometryList uses it for sub types
            // without a loader of their own.
            var structRep = Locator.Resolve<StructureRepository>();
            var fileRepository = Locator.Resolve<FileRepository>();

            var geo = new Geometry
            {
                ID = nodeID,
                NodeType = structRep.GetNodeTypeId(nodeID, transaction),
                NodeSubType = structRep.GetNodeSubTypeId(nodeID, transaction),
                GeoData = GetGeometryData(nodeID, transaction),
                Infos = structRep.GetInformationList(nodeID, transaction),
                LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction),
                Files = fileRepository.GetFileList(nodeID, transaction)
            };
            GetGeometryModificationList(geo, transaction);
            return geo;
        }

        /// <summary>
        /// Loads a photometric geometry: the common geometry fields plus photometry data from
        /// LampRepository, the linked height record and all maintenance-factor sets.
        /// </summary>
        public PhotometricGeometry GetPhotometricGeometry(int nodeID, int langID, bool transaction)
        {
            var structRep = Locator.Resolve<StructureRepository>();
            var lampRep = Locator.Resolve<LampRepository>();
            var fileRepository = Locator.Resolve<FileRepository>();
            var photoGeo = new PhotometricGeometry
            {
                ID = nodeID,
                NodeType = structRep.GetNodeTypeId(nodeID, transaction),
                NodeSubType = structRep.GetNodeSubTypeId(nodeID, transaction),
                GeoData = GetGeometryData(nodeID, transaction),
                Infos = structRep.GetInformationList(nodeID, transaction),
                LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction),
                PhotoData = lampRep.GetPhotoData(nodeID, transaction),
                Files = fileRepository.GetFileList(nodeID, transaction),
                CHeights = GetGeometryHeightLEO(nodeID, transaction),
                PhotometryMFs = GetPhotometryMFList(nodeID, transaction)
            };
            // Modifications are read after construction because GetGeometryModificationList fills
            // the object in place instead of returning values.
            GetGeometryModificationList(photoGeo, transaction);
            return photoGeo;
        }

        /// <summary>
        /// Returns the first GeometryHeightLightEmittingObject row linked to the node, or null when
        /// the node has none.
        /// </summary>
        private GeometryHeightLEO GetGeometryHeightLEO(int nodeID, bool transaction)
        {
            GeometryHeightLEO cHeights = null;
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID),
                new OleDatabaseCommandParameter("GeoHeightLEO", OleDbType.Integer,
                    (int) StructureEnums.TableNames.GeometryHeightLightEmittingObject)
            };

            var geoHeights =
                ExecuteDBQuery(
                    "SELECT GeometryHeightLightEmittingObject.ID, GeometryHeightLightEmittingObject.HeightC0, GeometryHeightLightEmittingObject.HeightC90, GeometryHeightLightEmittingObject.HeightC180, GeometryHeightLightEmittingObject.HeightC270\n            FROM Link INNER JOIN GeometryHeightLightEmittingObject ON Link.ChildID = GeometryHeightLightEmittingObject.ID\n            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[GeoHeightLEO:]",
                    parameterCollection, transaction);
            if (geoHeights.Rows.Count > 0)
            {
                cHeights = new GeometryHeightLEO
                {
                    ID = Convert.ToInt32(geoHeights.Rows[0]["ID"]),
                    HeightC0 = Convert.ToDouble(geoHeights.Rows[0]["HeightC0"]),
                    HeightC90 = Convert.ToDouble(geoHeights.Rows[0]["HeightC90"]),
                    HeightC180 = Convert.ToDouble(geoHeights.Rows[0]["HeightC180"]),
                    HeightC270 = Convert.ToDouble(geoHeights.Rows[0]["HeightC270"])
                };
            }
            return cHeights;
        }

        /// <summary>
        /// Reads the IDs of all LightEmittingObjMF rows linked to the node and loads each one. A
        /// link whose row is missing is skipped, so the list can be shorter than the link count.
        /// </summary>
        private List<PhotometryMF> GetPhotometryMFList(int nodeID, bool transaction)
        {
            var photoMFList = new List<PhotometryMF>();
            var curNodeID = nodeID;
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, curNodeID),
                new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer,
                    (int) StructureEnums.TableNames.LightEmittingObjMF)
            };

            var photoMFTable =
                ExecuteDBQuery(
                    "SELECT Link.ChildID\n            FROM Link\n            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[TableNameID:]",
                    parameterCollection, transaction);

            var photoMFCount = photoMFTable.Rows.Count;

            for (var i = 0; i < photoMFCount; i++)
            {
                var photoMFID = Convert.ToInt32(photoMFTable.Rows[i]["ChildID"]);
                var photometryMF = GetPhotometryMF(photoMFID, transaction);
                if (photometryMF != null)
                {
                    photoMFList.Add(photometryMF);
                }
            }

            return photoMFList;
        }

        /// <summary>
        /// Loads one maintenance-factor row by ID into a PhotometryMF, or returns null when the row
        /// does not exist.
        /// </summary>
        private PhotometryMF GetPhotometryMF(int photoMFID, bool transaction)
        {
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("ID", OleDbType.Integer, photoMFID)
            };

            var photoMFTable =
                ExecuteDBQuery(
                    "SELECT MaintenanceInterval, MaintenanceFactorVeryClean, MaintenanceFactorClean, MaintenanceFactorNormal, MaintenanceFactorDirty FROM LightEmittingObjMF WHERE ID=[ID:]",
                    parameterCollection, transaction);

            // All five columns are converted directly, so a NULL in any of them throws.
            if (photoMFTable.Rows.Count > 0)
            {
                var mainInterval = Convert.ToDouble(photoMFTable.Rows[0]["MaintenanceInterval"]);
                var mainVeryClean = Convert.ToDouble(photoMFTable.Rows[0]["MaintenanceFactorVeryClean"]);
                var mainClean = Convert.ToDouble(photoMFTable.Rows[0]["MaintenanceFactorClean"]);
                var mainNormal = Convert.ToDouble(photoMFTable.Rows[0]["MaintenanceFactorNormal"]);
                var mainDirty = Convert.ToDouble(photoMFTable.Rows[0]["MaintenanceFactorDirty"]);

                return new PhotometryMF
                {
                    ID = photoMFID,
                    MaintenanceInterval = mainInterval,
                    MFVeryClean = mainVeryClean,
                    MFClean = mainClean,
                    MFNormal = mainNormal,
                    MFDirty = mainDirty
                };
            }

            return null;
        }

        /// <summary>
        /// Fills ModX, ModY and ModZ of geo in place from the GeometryModification rows linked to
        /// geo.ID, so geo.ID must already be set. Axes without a linked row are left untouched.
        /// </summary>
        public void GetGeometryModificationList(Geometry geo, bool transaction)
        {
            var curNodeID = geo.ID;

            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, curNodeID),
                new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer,
                    (int) StructureEnums.TableNames.GeometryModification)
            };

            // Only the link rows are read here; each modification is then fetched with its own
            // query through GetGeometryModification, one query per link.
            var geoModTable =
                ExecuteDBQuery(
                    "SELECT Link.ChildID\n            FROM Link\n            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[TableNameID:]",
                    parameterCollection, transaction);

            var geoModCount = geoModTable.Rows.Count;

            for (var i = 0; i < geoModCount; i++)
            {
                var geoModID = Convert.ToInt32(geoModTable.Rows[i]["ChildID"]);
                var geoMod = GetGeometryModification(geoModID, transaction);
                if (geoMod != null)
                {
                    // Each row goes to the slot named by its stored Axis. If two linked rows share
                    // an axis the later one wins, and a row whose axis is none of X, Y and Z is
                    // dropped.
                    if (geoMod.Axis == (int) StructureEnums.Axises.X)
                    {
                        geo.ModX = geoMod;
                    }
                    if (geoMod.Axis == (int) StructureEnums.Axises.Y)
                    {
                        geo.ModY = geoMod;
                    }
                    if (geoMod.Axis == (int) StructureEnums.Axises.Z)
                    {
                        geo.ModZ = geoMod;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Geometry row linked to the node under the Geometry table name, or null when
        /// there is none; with several links only the first row is used.
        /// </summary>
        public GeometryData GetGeometryData(int nodeID, bool transaction)
        {
            GeometryData geoData = null;
            var strSQL =
                "SELECT Geometry.ID AS GeometryDataID, Geometry.GeometryTypeID, Geometry.Shape2DID, Geometry.Shape3DID, Geometry.SizeX, Geometry.SizeY, Geometry.SizeZ, Geometry.Color, Geometry.IncludedInMeasurement, Geometry.Rotatable\n            FROM (Node INNER JOIN Link ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)) INNER JOIN Geometry ON Link.ChildID = Geometry.ID\n            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[GeometryTableName:]";

            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            var parameterNodeID = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            var parameterGeoTableName = new OleDatabaseCommandParameter("GeometryTableName", OleDbType.Integer,
                (int) StructureEnums.TableNames.Geometry);

            parameterCollection.Add(parameterNodeID);
            parameterCollection.Add(parameterGeoTableName);

            var geoDataTable = ExecuteDBQuery(strSQL, parameterCollection, transaction);
            if (geoDataTable.Rows.Count > 0)
            {
                // The two flags are unboxed with (bool), so those columns must hold boolean values
                // and not NULL.
                geoData = new GeometryData
                {
                    ID = Convert.ToInt32(geoDataTable.Rows[0]["GeometryDataID"]),
                    GeometryTypeID = Convert.ToInt32(geoDataTable.Rows[0]["GeometryTypeID"]),
                    Shape2D = Convert.ToInt32(geoDataTable.Rows[0]["Shape2DID"]),
                    Shape3D = Convert.ToInt32(geoDataTable.Rows[0]["Shape3DID"]),
                    SizeX = Convert.ToDouble(geoDataTable.Rows[0]["SizeX"]),
                    SizeY = Convert.ToDouble(geoDataTable.Rows[0]["SizeY"]),
                    SizeZ = Convert.ToDouble(geoDataTable.Rows[0]["SizeZ"]),
                    Color = Convert.ToInt32(geoDataTable.Rows[0]["Color"]),
                    IncludedInMeasurement = (bool) geoDataTable.Rows[0]["IncludedInMeasurement"],
                    Rotatable = (bool) geoDataTable.Rows[0]["Rotatable"]
                };
            }
            return geoData;
        }

        /// <summary>
        /// Returns the 3D shape's label in the given language, or an empty string when that shape
        /// has no label in it.
        /// </summary>
        public string GetShape3DName(int shapeID, int langID, bool transaction)
        {
            var shapeName = string.Empty;
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("ShapeID", OleDbType.Integer, shapeID),
                new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID)
            };

            var sahpeTable =
                ExecuteDBQuery(
                    "SELECT Label FROM Shape3D WHERE ID=[ShapeID:] AND LanguageID=[LangID:] ",
                    parameterCollection, transaction);

            if (sahpeTable.Rows.Count > 0)
            {
                shapeName = (string) sahpeTable.Rows[0]["Label"];
            }
            return shapeName;
        }

        /// <summary>
        /// Returns all 3D shapes of one language as ID and label items sorted by ID; the list is
        /// empty when the language has none.
        /// </summary>
        public List<Item> GetShapeList(int langID, bool transaction)
        {
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID)
            };

            var shapeTable =
                ExecuteDBQuery(
                    "SELECT ID, Label FROM Shape3D WHERE LanguageID=[LangID:] ORDER BY ID",
                    parameterCollection, transaction);

            var shapeCount = shapeTable.Rows.Count;

            var shapeList = new List<Item>();

            for (var shapeIndex = 0; shapeIndex < shapeCount; shapeIndex++)
            {
                var shapeID = Convert.ToInt32(shapeTable.Rows[shapeIndex]["ID"]);
                var shapeName = (string) shapeTable.Rows[shapeIndex]["Label"];

                var sahpe = new Item(shapeID, shapeName);

                shapeList.Add(sahpe);
            }
            return shapeList;
        }

        /// <summary>
        /// Returns pairs of node IDs, a geometry node and a node below it, reached from lamp data
        /// marked as absolute photometry. From the node holding the lamp-data link, the join climbs
        /// two NodeLink levels and then goes down two. Each step is filtered by fixed type IDs
        /// written into the SQL.
        /// </summary>
        public IEnumerable<Tuple<int, int>> GetAbsoluteGeometryPhotometryIDs(bool transaction)
        {
            // No parameters are needed because every filter value is a literal in the statement.
            var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            var geoPhotoIdTable =
                ExecuteDBQuery(
                    "SELECT " +
                    "Node_2.ID AS PhotometricGeometryID, " +
                    "Node_3.ID AS PhotometricFileNodeID " +
                    "FROM ((((((((LampData " +
                    "INNER JOIN Link ON LampData.ID = Link.ChildID) " +
                    "INNER JOIN NodeLink ON Link.ParentID = NodeLink.ChildID) " +
                    "INNER JOIN Node ON NodeLink.ParentID = Node.ID) " +
                    "INNER JOIN NodeLink AS NodeLink_1 ON Node.ID = NodeLink_1.ChildID) " +
                    "INNER JOIN Node AS Node_1 ON NodeLink_1.ParentID = Node_1.ID) " +
                    "INNER JOIN NodeLink AS NodeLink_2 ON Node_1.ID = NodeLink_2.ParentID) " +
                    "INNER JOIN Node AS Node_2 ON NodeLink_2.ChildID = Node_2.ID) " +
                    "INNER JOIN NodeLink AS NodeLink_3 ON Node_2.ID = NodeLink_3.ParentID) " +
                    "INNER JOIN Node AS Node_3 ON NodeLink_3.ChildID = Node_3.ID " +
                    "WHERE (((LampData.IsAbsolutePhotometry)=1) AND ((Link.ChildTableNameID)=12) " +
                    "AND ((Node.NodeTypeID)=2) AND ((Node_1.NodeTypeID)=2) AND ((Node_2.NodeTypeID)=1) " +
                    "AND ((Node_2.NodeSubTypeID)=3) AND ((Node_3.NodeTypeID)=5) AND ((Node_3.NodeSubTypeID)=3));",
                    parameterCollection, transaction);

            if (geoPhotoIdTable.Rows.Count > 0)
            {
                // row[0] and row[1] are unboxed with (int), so both ID columns must come back as
                // 32-bit integers. Each row becomes Item1 = PhotometricGeometryID and Item2 =
                // PhotometricFileNodeID.
                var res = geoPhotoIdTable.Rows.Cast<DataRow>()
                    .Select(row => new Tuple <int, int>((int) row[0], (int) row[1])).ToList();

                return res;
            }

            // When there are no rows an empty sequence is returned, never null.
            return Enumerable.Empty<Tuple<int, int>>();
        }
    }
}
