using System.Data.OleDb;

namespace Landeno.Data.OleDatabases
{
    /// <summary>
    /// A value for the <c>[Name:]</c> placeholder of the same name in a command's text.
    /// </summary>
    public class OleDatabaseCommandParameter
    {
        public OleDatabaseCommandParameter(string name, OleDbType type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        internal string Name { get; }
        internal OleDbType Type { get; }
        internal object Value { get; }
    }
}
