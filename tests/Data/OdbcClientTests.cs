/*
 * Each test gets its own temp folder holding a SQLite database, reached through an ODBC connection
 * string; Dispose deletes the folder with everything in it. Run builds a command with a timeout
 * and adds every value as an unnamed parameter, so the values bind in order to the ? marks.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using Privifen.Library.Data;
using Xunit;

namespace Privifen.Tests.Data
{
    /// <summary>
    /// Runs through unixODBC and SQLite's ODBC driver (Debian: unixodbc, libsqliteodbc) on a
    /// database file that each test creates.
    /// </summary>
    public class OdbcClientTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "odbc" + Guid.NewGuid().ToString("N"));
        readonly DataSource source = new DataSource();

        public OdbcClientTests()
        {
            Directory.CreateDirectory(folder);
            source.Provider = "OdbcClient";
            source.ConnectionString = "Driver=SQLite3;Database=" + Path.Combine(folder, "plant.db");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        DataSet Run(string text, int timeout, params object[] values)
        {
            DataCommand command = new DataCommand(source, text);
            command.CommandTimeout = timeout;
            foreach (object value in values)
                command.Parameters.Add(null, value);
            return command.ExecuteQuery();
        }

        [Fact]
        public void QueryWithPositionalParametersGivesItsRows()
        {
            // A script of creates and inserts returns a DataSet with no tables.
            Assert.Empty(Run("create table item (id integer, name text, kind text);" +
                " insert into item values (1, 'bolt', 'x'); insert into item values (2, 'nut', 'y');" +
                " insert into item values (3, 'pin', 'x'); insert into item values (4, 'rod', 'x')", 5).Tables);

            // The parameters are 1 and the one-element array ["x"]. Rows with id > 1 and kind x
            // are 3 pin and 4 rod, so the descending order gives rod, then pin.
            DataSet result = Run("select id, name from item where id > ? and kind = ? order by id desc", 5, 1, new[] { "x" });

            DataTable table = (DataTable)Assert.Single(result.Tables);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("rod", table.Rows[0]["name"]);
            Assert.Equal("pin", table.Rows[1]["name"]);
        }

        [Fact]
        public void BadStatementOrTimeoutReportsTheDriversError()
        {
            OdbcException error = Assert.Throws<OdbcException>(() => Run("select * from missing", 5));
            Assert.Contains("no such table: missing", error.Message);
            // A negative timeout throws ArgumentException instead of a driver error.
            Assert.Throws<ArgumentException>(() => Run("select 1", -1));
        }
    }
}
