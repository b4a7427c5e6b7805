using System.Collections.Generic;
using System.Linq;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Stores the database label: a node of the DatabaseLabel type in the pool, holding the
    /// internal name as information and the display names as language-dependent texts.
    /// </summary>
    class DatabaseLabelRepository : DataRepository
    {
        public DatabaseLabelRepository(DBI dbi)
            : base(dbi)
        {
        }

        public IEnumerable<DatabaseLabel> GetAll(bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            return structureRep.GetSubNodes(TopNode.Pool, (int)NodeObject.DatabaseLabel, (int)NodeObjectSubclass.DatabaseLabel, useTransaction)
                .Select(node => GetById(node.Id, useTransaction));
        }

        public DatabaseLabel GetById(int nodeId, bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            DatabaseLabel label = new DatabaseLabel();
            label.ID = nodeId;
            label.Infos = structureRep.GetInformationList(nodeId, useTransaction);
            // Language 0 with every translation, as RegionRepository reads its texts.
            label.LangDepInfos = structureRep.GetLanguageDependentInformationList(nodeId, 0, useTransaction);
            return label;
        }

        public int Upsert(DatabaseLabel databaseLabel, bool useTransaction)
        {
            // A database holds one label: a label given without a stored ID takes over the stored
            // one, so that GetDatabaseLabel finds what was written.
            if (databaseLabel.ID == -1)
            {
                DatabaseLabel stored = GetAll(useTransaction).FirstOrDefault();
                if (stored != null)
                    databaseLabel.ID = stored.ID;
            }

            return SavePoolNode(databaseLabel, databaseLabel.NodeType, databaseLabel.NodeSubType, useTransaction);
        }

        public void Delete(bool useTransaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            // The labels are read first because the pool link that lists them is removed below.
            foreach (DatabaseLabel label in GetAll(useTransaction).ToList())
            {
                structureRep.DeleteNodeLinks(label.ID, useTransaction);
                structureRep.DeleteAllInfoLinks(label.ID, useTransaction);
                structureRep.DeleteAllLangDepInfoLinks(label.ID, useTransaction);
            }
            structureRep.CleanUpDatabase(useTransaction);
            structureRep.CleanUpUnusedInfos(useTransaction);
        }
    }
}
