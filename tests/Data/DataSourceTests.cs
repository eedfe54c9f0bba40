/*
 * Saves a data source under a generated name and places a malformed file beside it, then checks
 * listing, loading, equality, cloning and copying. The finally block deletes both files, so later
 * runs don't find them.
 */
using System;
using System.IO;
using Privifen.Library.Data;
using Xunit;

namespace Privifen.Tests.Data
{
    [Collection("CommonApplicationData")]
    public class DataSourceTests
    {
        [Fact]
        public void SavedSourceIsListedLoadsBackAndCopiesCompareEqual()
        {
            string name = "Test" + Guid.NewGuid().ToString("N");
            string bad = DataSource.GetPersistPath("Bad" + name);
            DataSource source = new DataSource();
            source.Provider = "OdbcClient";
            source.ConnectionString = "Driver=SQLite3;Database=plant.db";
            source.DidName = "Plant";
            source.ListenerUris.Add("udp://127.0.0.1:9000");
            source.DataFileDownloads.Add("http://127.0.0.1/a.txt|a.txt");
            source.XslStyleSheetPath = "plant.xslt";
            try
            {
                // The folder in this path does not decide where the file goes: the source is later
                // found and loaded by name alone, and it is cleaned up through
                // GetPersistPath(name).
                source.Save("/elsewhere/" + name + ".dsrc");
                // This XML is never closed; it is left out of the system list, and Load returns
                // null for it instead of throwing.
                File.WriteAllText(bad, "<DataSource>");

                DataSource listed = Array.Find(DataSource.GetSystemDataSources(), s => s.Name == name);
                Assert.NotNull(listed);
                Assert.DoesNotContain(DataSource.GetSystemDataSources(), s => s.Name == "Bad" + name);
                Assert.Null(DataSource.Load(bad));

                DataSource loaded = DataSource.Load(name);
                Assert.Equal(name, loaded.Name);
                // ToString joins the provider, connection string, DID name, listener URIs and
                // downloads with ", ", and leaves out the style sheet path.
                Assert.Equal("OdbcClient, Driver=SQLite3;Database=plant.db, Plant, udp://127.0.0.1:9000, http://127.0.0.1/a.txt|a.txt", loaded.ToString());
                Assert.Equal("plant.xslt", loaded.XslStyleSheetPath);
                Assert.True(loaded == source && loaded.Equals(listed));

                DataSource clone = loaded.Clone();
                DataSource copy = new DataSource();
                copy.Copy(loaded);
                Assert.True(clone == loaded && copy == loaded);
                Assert.Equal(loaded.GetHashCode(), copy.GetHashCode());
                Assert.Equal("plant.xslt", copy.XslStyleSheetPath);
                // The clone has its own ListenerUris list, so adding to it changes the clone and
                // leaves loaded with a single URI.
                clone.ListenerUris.Add("tcp://127.0.0.1:9001");
                Assert.True(clone != loaded);
                Assert.Single(loaded.ListenerUris);
            }
            finally
            {
                File.Delete(bad);
                CommonData.Clean(DataSource.GetPersistPath(name));
            }
        }
    }
}
