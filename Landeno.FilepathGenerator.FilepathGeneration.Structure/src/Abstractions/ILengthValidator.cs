/*
 * Contract exposing the filename and filepath length limits and checks against them.
 */
namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions
{
    public interface ILengthValidator
    {
        int MaximumFilenameLength { get; }
        int MaximumFilepathLength { get; }
        bool IsFilenameValid(string filename);
        bool IsFilepathValid(string filepath);
    }
}
