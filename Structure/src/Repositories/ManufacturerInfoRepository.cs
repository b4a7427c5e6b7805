using System.Collections.Generic;
using System.Linq;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Stores manufacturer information (texts, infos and files such as logos) as ManufacturerInfo
    /// nodes in the pool.
    /// </summary>
    internal class ManufacturerInfoRepository : DataRepository
    {
        public ManufacturerInfoRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        /// An ID of -1 creates a new node; otherwise the stored infos and texts are replaced.
        /// Returns the node id.
        /// </summary>
        public int SaveManufacturerInformation(ManufacturerInfo manufInfo, bool transaction)
        {
            SaveNodeObject(manufInfo, (int)NodeTypes.ManufacturerInfo, transaction);
            Locator.Resolve<StructureRepository>().CreateLinkIfNotExists(TopNode.Pool, TableNames.Node, manufInfo.ID, TableNames.Node, 0, transaction);
            return manufInfo.ID;
        }

        /// <summary>
        /// Returns null when no node with this id exists.
        /// </summary>
        public ManufacturerInfo GetManufacturerInformation(int manufInfoNodeID, bool transaction)
        {
            ManufacturerInfo manufInfo = LoadNodeObject(new ManufacturerInfo(), manufInfoNodeID, (int)NodeTypes.ManufacturerInfo, transaction);
            return manufInfo.NodeSubType == -1 ? null : manufInfo;
        }

        public List<ManufacturerInfo> GetManufacturerInfoList(bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetSubNodes(TopNode.Pool, (int)NodeTypes.ManufacturerInfo, transaction)
                .Select(node => GetManufacturerInformation(node.Id, transaction)).ToList();
        }
    }
}
