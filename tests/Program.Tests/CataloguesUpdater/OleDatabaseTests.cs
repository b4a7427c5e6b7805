/*
 * Checks that a command rewrites named bracket placeholders into positional "?" markers and binds
 * a parameter to each. Also checks that opening a connection fails cleanly when OLE DB cannot be
 * used.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Landeno.Data.OleDatabases;
using Xunit;

namespace Program.Tests.CataloguesUpdater
{
    public class OleDatabaseTests
    {
        [Fact]
        public void Command_BindsEachPlaceholderToTheParameterOfItsName()
        {
            // The names differ from the placeholders in brackets, trailing colon and letter case,
            // yet the test expects each placeholder to find its parameter.
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, 2),
                new OleDatabaseCommandParameter("[typename:]", OleDbType.Char, "Reference"),
                new OleDatabaseCommandParameter("ParentID:", OleDbType.Integer, 1),
            };

            using (var command = new OleDatabaseCommand(null, "SELECT ParentID FROM L WHERE ParentID=[ParentID:] AND TypeName=[typeName:] AND (ChildID=[ChildID:] OR [ChildID:] = 0)", parameters))
            {
                Assert.Equal("SELECT ParentID FROM L WHERE ParentID=? AND TypeName=? AND (ChildID=? OR ? = 0)", command.CommandText);
                // Binding follows placeholder order, not collection order: ParentID (index 2),
                // then typename (1), then ChildID (0) twice, because it appears twice.
                Assert.Equal(new[] { parameters[2], parameters[1], parameters[0], parameters[0] }, command.BoundParameters);
            }
        }

        [Fact]
        public void Open_WithoutOleDb_ThrowsNotSupportedAndStaysClosed()
        {
            var connection = new OleDatabaseConnection("catalogue.mdb", "");

            // A failed Open must throw NotSupportedException and leave Reference null and State
            // Closed.
            Assert.Throws<NotSupportedException>(() => connection.Open());
            Assert.Null(connection.Reference);
            Assert.Equal(ConnectionState.Closed, connection.State);
        }
    }
}
