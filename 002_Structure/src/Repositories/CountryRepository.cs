using System.Collections.Generic;
using System.Linq;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Stores countries as structure nodes in the pool, with their information lists and
    /// language-dependent texts. Regions link to these nodes (see RegionRepository).
    /// </summary>
    class CountryRepository : DataRepository
    {
        /// <summary>
        /// The node type of a country node; RegionRepository reads a region's countries with it.
        /// </summary>
        private const int CountryNodeTypeID = 7;

        protected bool DefaultUseTransaction = true;

        public CountryRepository(DBI dbi)
            : base(dbi)
        {
        }

        public int Insert(Country country, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            country.ID = structureRep.CreateNewNode(CountryNodeTypeID, 0, string.Empty, useTransaction);
            foreach (var info in country.LangDepInfos)
            {
                info.SaveTranslations = true;
            }
            structureRep.SaveInformationList(country, useTransaction);
            structureRep.SaveLangDepInfoList(country, useTransaction);

            // GetAll lists a country only once this pool link exists.
            structureRep.CreateLinkIfNotExists(TopNode.Pool, TableNames.Node, country.ID, TableNames.Node, 0, useTransaction);
            return country.ID;
        }

        public void Update(Country country, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            // Only the info and text links are rebuilt; the links from regions stay.
            structureRep.DeleteAllInfoLinks(country.ID, useTransaction);
            structureRep.DeleteAllLangDepInfoLinks(country.ID, useTransaction);
            foreach (var info in country.LangDepInfos)
            {
                info.SaveTranslations = true;
            }
            structureRep.SaveInformationList(country, useTransaction);
            structureRep.SaveLangDepInfoList(country, useTransaction);

            structureRep.CreateLinkIfNotExists(TopNode.Pool, TableNames.Node, country.ID, TableNames.Node, 0, useTransaction);
        }

        public int Upsert(Country country, bool useTransaction)
        {
            // An ID of -1 means the country is new.
            if (country.ID == -1)
                return Insert(country, useTransaction);

            Update(country, useTransaction);
            return country.ID;
        }

        public void Delete(Country country, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            structureRep.DeleteLinks(country.ID, useTransaction);
            structureRep.DeleteNodeLinks(country.ID, useTransaction);
            structureRep.DeleteAllLangDepInfoLinks(country.ID, useTransaction);
            structureRep.CleanUpDatabase(useTransaction);
            structureRep.CleanUpUnusedInfos(useTransaction);
        }

        public IEnumerable<Country> GetAll(bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            return structureRep.GetSubNodes(TopNode.Pool, CountryNodeTypeID, useTransaction).Select(node => GetById(node.Id, useTransaction));
        }

        public Country GetById(int nodeId)
        {
            return GetById(nodeId, DefaultUseTransaction);
        }

        public Country GetById(int nodeId, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            Country country = new Country();
            country.ID = nodeId;
            country.NodeType = structureRep.GetNodeTypeId(nodeId, useTransaction);
            country.Infos = structureRep.GetInformationList(nodeId, useTransaction);
            country.LangDepInfos = structureRep.GetLanguageDependentInformationList(nodeId, 0, useTransaction);
            return country;
        }
    }
}
