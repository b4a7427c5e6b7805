/*
 * Joins a target folder and a filename into a path after removing characters matched by the
 * illegal-filename regex. If the path is too long, the filename's stem is shortened while its
 * extension is kept. Null is returned when the result still exceeds the maximum path length.
 */
using System.IO;
using Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions;
using Landeno.FilepathGenerator.GenerationPattern;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure
{
    public class FilepathBuilder : IFilepathBuilder
    {
        private readonly ILengthValidator _lengthValidator;
        private readonly InvalidFilenameCharacters _regexPattern;

        public FilepathBuilder() : this(new LengthValidator())
        {
            
        }
        
        public FilepathBuilder(ILengthValidator lengthValidator)
        {
            _lengthValidator = lengthValidator;
            _regexPattern = new InvalidFilenameCharacters();
        }


        public string BuildFilePath(string targetFolderPath, string filename)
        {
            filename = _regexPattern.IllegalInFileName.Replace(filename, string.Empty);
            
            string filepath = Path.Combine(targetFolderPath, filename);

            if (!_lengthValidator.IsFilepathValid(filepath))
                filepath = HandleInvalidFilepath(targetFolderPath, filename);
            
            return _lengthValidator.IsFilepathValid(filepath) ? filepath : null;
        }

        internal string HandleInvalidFilepath(string targetFolderPath, string filename)
        {
            // The +1 allows for the separator Path.Combine inserts. A 250-character folder, a
            // 10-character name and a 255 limit give 6 characters to remove.
            int charactersToRemove = targetFolderPath.Length + filename.Length + 1 - _lengthValidator.MaximumFilepathLength;

            // include the file extension length if it exists
            int extensionLength = 0;
            string extension = Path.GetExtension(filename);
            if (!string.IsNullOrWhiteSpace(extension))
                extensionLength = extension.Length;

            // filename !< characters to remove + extension length
            if (charactersToRemove >= filename.Length - extensionLength)
                return Path.Combine(targetFolderPath, filename);

            // The overflow is removed from the end of the stem, so "report.pdf" with 2 to remove
            // becomes "repo.pdf".
            int startRemoveIndex = filename.Length - extensionLength - charactersToRemove;
            filename = filename.Remove(startRemoveIndex, charactersToRemove);

            return Path.Combine(targetFolderPath, filename);
        }
    }
}
