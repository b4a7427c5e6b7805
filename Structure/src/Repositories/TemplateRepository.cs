using System.Collections.Generic;
using System.Linq;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Stores templates (room and structure files with their texts) as Template nodes in the pool.
    /// The node subtype tells the kind of template, e.g. NodeSubTypes.ROOM.
    /// </summary>
    internal class TemplateRepository : DataRepository
    {
        public TemplateRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        /// An ID of -1 creates a new node; otherwise the stored infos and texts are replaced.
        /// Returns the node id.
        /// </summary>
        public int SaveTemplate(Template template, bool transaction)
        {
            SaveNodeObject(template, (int)NodeTypes.Template, transaction);
            Locator.Resolve<StructureRepository>().CreateLinkIfNotExists(TopNode.Pool, TableNames.Node, template.ID, TableNames.Node, 0, transaction);
            return template.ID;
        }

        public void DeleteTemplate(int nodeId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            // As with filters, the links to the node go first and the cleanup removes what is no
            // longer referenced.
            structureRepository.DeleteNodeLinks(nodeId, transaction);
            structureRepository.CleanUpDatabase(transaction);
        }

        /// <summary>
        /// Returns null when no node with this id exists.
        /// </summary>
        public Template GetTemplate(int nodeID, bool transaction)
        {
            Template template = LoadNodeObject(new Template(), nodeID, (int)NodeTypes.Template, transaction);
            return template.NodeSubType == -1 ? null : template;
        }

        public List<Template> GetTemplateList(int nodeSubType, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            return structureRepository.GetSubNodes(TopNode.Pool, (int)NodeTypes.Template, nodeSubType, transaction)
                .Select(node => GetTemplate(node.Id, transaction)).ToList();
        }
    }
}
