/*
 * Declares HierarchyItemNode as a BasicFilesObject subclass with no members of its own.
 */
namespace Structure
{
	public class HierarchyItemNode : BasicFilesObject
	{
	}
}
