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

        public CountryRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        /// An ID of -1 creates the country's node; otherwise only its info and text links are
        /// rebuilt, and the links from regions stay. GetAll lists a country by its pool link.
        /// </summary>
        public int Upsert(Country country, bool useTransaction)
        {
            return SavePoolNode(country, CountryNodeTypeID, 0, useTransaction);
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

        /// <summary>
        /// Reads the country with a transaction, as RegionRepository.GetById calls it.
        /// </summary>
        public Country GetById(int nodeId)
        {
            return GetById(nodeId, true);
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
