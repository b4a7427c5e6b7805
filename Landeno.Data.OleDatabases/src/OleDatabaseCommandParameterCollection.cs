using System.Collections.Generic;

namespace Landeno.Data.OleDatabases
{
    /// <summary>
    /// The parameters of an <see cref="OleDatabaseCommand"/>.
    /// </summary>
    public class OleDatabaseCommandParameterCollection<T> : List<T> where T : OleDatabaseCommandParameter
    {
    }
}
