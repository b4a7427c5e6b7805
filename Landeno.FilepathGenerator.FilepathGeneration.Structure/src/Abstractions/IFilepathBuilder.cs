/*
 * Contract for joining a target folder and a filename into one path.
 */
namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions
{
    public interface IFilepathBuilder
    {
        string BuildFilePath(string targetFolderPath, string filename);
    }
}
