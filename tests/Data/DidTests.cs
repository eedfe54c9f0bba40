/*
 * Builds a data interface definition with two queries, a parameter and two result columns, saves
 * it by name to the shared DID folder, and loads it back. It then checks the properties, the
 * visible queries, the schema built from a query, and how a DataSource that names the DID picks up
 * its values. A second test builds queries from the tables of a DataSet.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using Privifen.Library.Data;
using Privifen.Library.Data.Did;
using Xunit;

namespace Privifen.Tests.Data
{
    [Collection("CommonApplicationData")]
    public class DidTests
    {
        [Fact]
        public void CreatedDidSavesLoadsByNameAndGivesItsQueries()
        {
            string name = "Test" + Guid.NewGuid().ToString("N");
            DataInterfaceDefinition did = (DataInterfaceDefinition)DidCreator.CreateNew();
            did.Description = "Plant stock";
            did.Provider = "OdbcClient";
            did.ListenerUri = "udp://127.0.0.1:9000";
            did.Template = true;
            // Items is stored with a 30-second interval and the last flag true, and Count has
            // false. Only Items shows in VisibleQueries, while Queries holds both.
            QueriesRow items = did.Queries.AddQueriesRow("Items", "Stock", "Items of a kind", "select id, name from item where kind = ?", (int)DataCommandType.Text, 30f, false, "", true);
            did.Queries.AddQueriesRow("Count", "Stock", "", "select count(*) from item", (int)DataCommandType.Text, 0f, false, "", false);
            // Values follow the QueryParams column order; "Kinds" comes back as the parameter's
            // ValuesTable.
            did.QueryParams.Rows.Add("Items", "kind", "Item kind", typeof(string), false, "Kinds", "", "", "", "Kind");
            // Id takes 4 characters from offset 0, and Name takes 20 from offset 4.
            did.QueryResults.AddQueryResultsRow(items, "Id", "Item id", typeof(int), 0, 4);
            did.QueryResults.AddQueryResultsRow(items, "Name", "Item name", typeof(string), 4, 20);
            string path = DataInterfaceDefinition.GetPersistPath(name);
            try
            {
                did.SaveByName(name);
                Assert.Equal(Path.Combine(CommonData.Root, "Privifen", "DDS", "DID", name + ".did"), path);
                Assert.True(File.Exists(path));

                // CreateByName expects the file name with its .did extension.
                IDid loaded = DidCreator.CreateByName(name + ".did");
                Assert.Equal(name, loaded.Name);
                Assert.Contains(DidCreator.CreateSystemDids(), d => d.Name == name);
                NameValueCollection properties = loaded.Properties;
                Assert.Equal("Plant stock", properties["Description"]);
                Assert.Equal("OdbcClient", loaded.Provider);
                Assert.True(((DataInterfaceDefinition)loaded).Template);
                Assert.Equal(new[] { "Items", "Count" }, ((DataInterfaceDefinition)loaded).GetQueryNames());

                Assert.Equal(2, loaded.Queries.Count);
                IQuery query = (IQuery)Assert.Single(loaded.VisibleQueries);
                Assert.Equal("Items", query.Name);
                Assert.Equal(DataCommandType.Text, query.QueryType);
                Assert.Equal(30f, query.QueryInterval);
                Assert.Equal(new[] { "Id", "Name" }, query.DataFields);
                Assert.Equal(new[] { "Item id", "Item name" }, query.DataFieldFriendlyNames);
                IQueryParameter parameter = (IQueryParameter)Assert.Single(query.Parameters);
                Assert.Equal("kind", parameter.Name);
                Assert.Equal(typeof(string), parameter.Type);
                Assert.Equal("Kinds", parameter.ValuesTable);

                // The schema has one typed column for each result row of the query and no data
                // rows.
                DataTable schema = ((DataInterfaceDefinition)loaded).CreateDatasetSchemaFromQuery("Items").Tables["Items"];
                Assert.Equal(2, schema.Columns.Count);
                Assert.Equal(typeof(int), schema.Columns["Id"].DataType);
                Assert.Equal(typeof(string), schema.Columns["Name"].DataType);
                Assert.Equal(0, schema.Rows.Count);

                DataSource source = new DataSource();
                source.DidName = name;
                source.ListenerUris.Add("tcp://127.0.0.1:9001");
                Assert.Equal("Items of a kind", source.Did.Queries.FindByQueryName("Items").Description);
                // ListenerUris ends up holding only the DID's URI, even though the tcp URI was
                // added after DidName was set.
                Assert.Equal(new[] { "udp://127.0.0.1:9000" }, source.ListenerUris.Cast<string>());
            }
            finally
            {
                CommonData.Clean(path);
            }
        }

        [Fact]
        public void DatasetTablesBecomeTextQueriesOnlyInAnEmptyDid()
        {
            DataSet data = new DataSet("Plant");
            data.Tables.Add("Items");
            data.Tables.Add("Kinds");
            DataInterfaceDefinition did = new DataInterfaceDefinition();

            // Each table becomes a Text query whose text is the table's name, and the DataSet's
            // name becomes the description.
            did.FillQueriesDataTableFromDataset(data);

            Assert.Equal("Plant", did.Description);
            QueryCollection queries = ((IDid)did).VisibleQueries;
            Assert.Equal(2, queries.Count);
            Assert.Equal("Kinds", queries[1].Name);
            Assert.Equal("Kinds", queries[1].QueryText);
            Assert.Equal(DataCommandType.Text, queries[1].QueryType);
            // The DID already has queries now, so a second fill throws.
            Assert.Throws<InvalidOperationException>(() => did.FillQueriesDataTableFromDataset(data));
        }
    }
}
