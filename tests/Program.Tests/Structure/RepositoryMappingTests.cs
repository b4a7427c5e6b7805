/*
 * Tests three repository paths that need no database connection. The DBA accessory combination
 * hash is computed with and without order mattering. Accessory properties make a round trip
 * through AccessoryRepository.WriteAccessoryInfos and ReadAccessoryInfos.
 * LumSearchRepository.ToAssignmentList turns a DataTable row into a language-dependent
 * information.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Structure;
using Structure.Repositories;
using StructureEnums;
using Xunit;
using File = Structure.File;

namespace Program.Tests.Structure
{
    /// <summary>
    /// The parts of the accessory and LUMsearch repositories that run without a database.
    /// </summary>
    public class RepositoryMappingTests
    {
        [Fact]
        public void CombinationHash_IgnoresOrderUnlessOrderMatters()
        {
            string path = System.IO.Path.GetTempFileName();
            try
            {
                // Constructing a DBA opens no connection; the hash is computed without the database.
                var dba = new DBA(path);

                // With the flag false, 12,5,7 and 5,7,12 hash alike; with true they differ, so
                // true makes the order part of the hash.
                Assert.Equal(dba.ComputeAccessoryCombinationHash(new[] { 12, 5, 7 }, false), dba.ComputeAccessoryCombinationHash(new[] { 5, 7, 12 }, false));
                Assert.NotEqual(dba.ComputeAccessoryCombinationHash(new[] { 12, 5, 7 }, true), dba.ComputeAccessoryCombinationHash(new[] { 5, 7, 12 }, true));
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void AccessoryInfos_RoundTripTypeFactorAndPictures()
        {
            var picture = new File { ID = 41 };
            var manual = new File { ID = 43 };
            var saved = new Accessory { AccessoryType = (AccessoryType)3, FluxCorrectionFactor = 0.8, Picture = picture };
            // WriteAccessoryInfos records the type, the factor and the picture in saved.Infos, and
            // those Infos are all the loaded accessory is given besides its files.
            AccessoryRepository.WriteAccessoryInfos(saved);

            // What GetAccessory has read back: the infos and all files below the node.
            var loaded = new Accessory { Infos = saved.Infos, Files = new List<File> { manual, picture } };
            // Reading finds the picture among Files and returns that same instance, then removes
            // it from Files, leaving only the manual; Picture2 stays null because none was
            // written.
            AccessoryRepository.ReadAccessoryInfos(loaded);

            Assert.Equal((AccessoryType)3, loaded.AccessoryType);
            Assert.Equal(0.8, loaded.FluxCorrectionFactor);
            Assert.Same(picture, loaded.Picture);
            Assert.Null(loaded.Picture2);
            Assert.Equal(new[] { manual }, loaded.Files);
        }

        [Fact]
        public void AssignmentList_CarriesApplicationNodeInTag()
        {
            var table = new DataTable();
            table.Columns.Add("NodeID", typeof(int));
            table.Columns.Add("LangDepInfoID", typeof(int));
            table.Columns.Add("Content", typeof(string));
            table.Rows.Add(120, 8, "Office");

            // The second argument, 2, becomes LangID. The row's NodeID goes into Tag and
            // LangDepInfoID into ID, and the entry is typed as a Name.
            LanguageDependentInformation ldi = LumSearchRepository.ToAssignmentList(table, 2).Single();

            Assert.Equal(8, ldi.ID);
            Assert.Equal("Office", ldi.Content);
            Assert.Equal(2, ldi.LangID);
            Assert.Equal((int)LanguageDependentInfoTypes.Name, ldi.InformationTypeID);
            Assert.Equal(120, ldi.Tag);
        }
    }
}
