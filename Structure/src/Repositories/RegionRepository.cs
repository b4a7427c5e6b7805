/*
 * Stores, reloads and removes regions as nodes in the structure managed by StructureRepository,
 * which each method obtains through Locator. A stored region is a node with information and
 * language-dependent information lists, a link from itself to each of its countries, and a link
 * from the pool top node to itself. Each public operation has a one-argument overload that uses
 * DefaultUseTransaction, which is true unless the second constructor sets it. Reads rebuild Region
 * objects from those stored parts, with countries loaded through CountryRepository.
 */
using System.Collections.Generic;
using System.Linq;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.Repositories
{
    class RegionRepository : DataRepository
    {
        protected bool DefaultUseTransaction = true;

        public RegionRepository(DBI dbi)
            : base(dbi)
        {
        }

        public RegionRepository(DBI dbi, bool useTransaction)
            : base(dbi)
        {
            DefaultUseTransaction = useTransaction;
        }

        public int Insert(Region region)
        {
            return Insert(region, DefaultUseTransaction);
        }

        public int Insert(Region region, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            // The node ID returned here becomes region.ID and is the ID every following save and
            // link in this method uses.
            region.ID = structureRep.CreateNewNode(region.NodeType, 0, string.Empty, useTransaction);
            // Every language-dependent entry gets SaveTranslations = true before
            // SaveLangDepInfoList runs; Update sets the same flag.
            foreach (var info in region.LangDepInfos)
            {
                info.SaveTranslations = true;
            }
            structureRep.SaveInformationList(region, useTransaction);
            structureRep.SaveLangDepInfoList(region, useTransaction);

            foreach (var country in region.Countries)
            {
                structureRep.CreateLinkIfNotExists(region.ID, TableNames.Nodes, country.ID, TableNames.Nodes, 0, useTransaction);
            }
            structureRep.CreateLinkIfNotExists(TopNode.Pool, TableNames.Nodes, region.ID, TableNames.Nodes, 0, useTransaction);

            return region.ID;
        }

        public void Update(Region region)
        {
            Update(region, DefaultUseTransaction);
        }

        public void Update(Region region, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            // Update first removes all node, info and language-dependent info links of the region,
            // then recreates them from the object's current lists. The pool link is recreated at
            // the end with CreateLinkIfNotExists, which adds it only if it is absent.
            structureRep.DeleteAllNodeLinks(region.ID, useTransaction);
            structureRep.DeleteAllInfoLinks(region.ID, useTransaction);
            structureRep.DeleteAllLangDepInfoLinks(region.ID, useTransaction);

            foreach (var country in region.Countries)
            {
                structureRep.CreateLinkIfNotExists(region.ID, TableNames.Nodes, country.ID, TableNames.Nodes, 0, useTransaction);
            }

            foreach (var info in region.LangDepInfos)
            {
                info.SaveTranslations = true;
            }
            structureRep.SaveInformationList(region, useTransaction);
            structureRep.SaveLangDepInfoList(region, useTransaction);

            structureRep.CreateLinkIfNotExists(TopNode.Pool, TableNames.Nodes, region.ID, TableNames.Nodes, 0, useTransaction);
        }

        public int Upsert(Region region)
        {
            return Upsert(region, DefaultUseTransaction);
        }

        public int Upsert(Region region, bool useTransaction)
        {
            // -1 marks a region not yet stored; any other ID is updated in place and returned
            // unchanged.
            if (region.ID == -1)
                return Insert(region, useTransaction);

            Update(region, useTransaction);
            return region.ID;
        }

        public void Delete(Region region)
        {
            Delete(region, DefaultUseTransaction);
        }

        public void Delete(Region region, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            // Links are removed first, and CleanUpDatabase and CleanUpUnusedInfos run afterwards,
            // so the cleanup sees the region already unlinked.
            structureRep.DeleteLinks(region.ID, useTransaction);
            structureRep.DeleteNodeLinks(region.ID, useTransaction);
            structureRep.DeleteAllLangDepInfoLinks(region.ID, useTransaction);
            structureRep.CleanUpDatabase(useTransaction);
            structureRep.CleanUpUnusedInfos(useTransaction);
        }

        public IEnumerable<Region> GetAll()
        {
            return GetAll(DefaultUseTransaction);
        }

        public IEnumerable<Region> GetAll(bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            // GetSubNodes runs now, but Select is deferred: GetById runs for each node only while
            // the result is enumerated, and again on every new enumeration. GetTemplates uses 34
            // in place of 33.
            return structureRep.GetSubNodes(StructureEnums.TopNode.Pool, 33, useTransaction).Select(node => GetById(node.Id, useTransaction));
        }

        public IEnumerable<Region> GetAllWithoutCountries(bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            return structureRep.GetSubNodes(StructureEnums.TopNode.Pool, 33, useTransaction).Select(node => GetByIdWithoutCountries(node.Id, useTransaction));
        }

        public IEnumerable<Region> GetTemplates(bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            return structureRep.GetSubNodes(StructureEnums.TopNode.Pool, 34, useTransaction).Select(node => GetById(node.Id, useTransaction));
        }

        public Region GetById(int nodeId)
        {
            return GetById(nodeId, DefaultUseTransaction);
        }

        public Region GetById(int nodeId, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            CountryRepository countryRepository = Locator.Resolve<CountryRepository>();

            Region region = GetByIdWithoutCountries(nodeId, useTransaction);

            // Countries are read from the node's subnodes selected with 7 and loaded one at a time
            // by CountryRepository.GetById after the base data is built.
            var children = structureRep.GetSubNodes(nodeId, 7, useTransaction);

            foreach (var country in children.Select(x => countryRepository.GetById(x.Id)))
            {
                region.Countries.Add(country);
            }

            return region;
        }

        public Region GetByIdWithoutCountries(int nodeId, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            // The Region is built from the node's type, info list and language-dependent info list
            // (requested with 0 as the second argument); Countries is left as the new Region
            // object provides it.
            Region region = new Region();
            region.ID = nodeId;
            region.NodeType = structureRep.GetNodeTypeId(nodeId, useTransaction);
            region.Infos = structureRep.GetInformationList(nodeId, useTransaction);
            region.LangDepInfos = structureRep.GetLanguageDependentInformationList(nodeId, 0, useTransaction);

            return region;
        }
    }
}
