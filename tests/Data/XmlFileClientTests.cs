/*
 * Each test writes XML into its own temp folder, and the source's ConnectionString is the path of
 * the XML file. Run sets the command type, adds parameters from name and value pairs, and expects
 * exactly one table back. Names joins the Name column of each row with ";" so the row order can be
 * checked in one string.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Privifen.Library.Data;
using Xunit;

namespace Privifen.Tests.Data
{
    [Collection("CommonApplicationData")]
    public class XmlFileClientTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "xml" + Guid.NewGuid().ToString("N"));
        readonly DataSource source = new DataSource();

        public XmlFileClientTests()
        {
            Directory.CreateDirectory(folder);
            source.Provider = "XmlFileClient";
            source.ConnectionString = Write("items.xml", "<Items>" +
                "<Item><Name>bolt</Name><Kind>x</Kind><Price>3</Price></Item>" +
                "<Item><Name>nut</Name><Kind>y</Kind><Price>1</Price></Item>" +
                "<Item><Name>pin</Name><Kind>x</Kind><Price>2</Price></Item>" +
                "<Item><Name>rod</Name><Kind>x</Kind><Price>5</Price></Item></Items>");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        DataTable Run(DataCommandType type, string text, params string[] nameValues)
        {
            DataCommand command = new DataCommand(source, text);
            command.CommandType = type;
            // nameValues alternates between names and values, so an odd count would fail at index
            // + 1.
            for (int index = 0; index < nameValues.Length; index += 2)
                command.Parameters.Add(nameValues[index], nameValues[index + 1]);
            return (DataTable)Assert.Single(command.ExecuteQuery().Tables);
        }

        static string Names(DataTable table)
        {
            string names = "";
            foreach (DataRow row in table.Rows)
                names += row["Name"] + ";";
            return names;
        }

        [Fact]
        public void XPathTakesBracedParametersAsLiterals()
        {
            // Each braced name is replaced by a quoted literal. The name value holds both ' and ",
            // yet the XPath still parses. No item has that name, so all three items of kind x come
            // back in document order.
            DataTable items = Run(DataCommandType.XPath, "/Items/Item[Kind={kind} and Name!={name}]", "kind", "x", "name", "it's \"pin\"");
            Assert.Equal("bolt;pin;rod;", Names(items));
        }

        [Fact]
        public void SelectFiltersOrdersAndPicksColumnsWithAtParameters()
        {
            // "k" and "@k2" both bind, so names match with or without the @. Kind x minus pin
            // leaves bolt at 3 and rod at 5, and ordering by price descending gives rod, then
            // bolt.
            DataTable items = Run(DataCommandType.Text, "select Name, Price from Item where Kind = @k and Name <> @k2 order by Price desc", "k", "x", "@k2", "pin");
            Assert.Equal(new[] { "Name", "Price" }, new[] { items.Columns[0].ColumnName, items.Columns[1].ColumnName });
            Assert.Equal(2, items.Columns.Count);
            Assert.Equal("rod;bolt;", Names(items));
        }

        [Fact]
        public void StyleSheetRunsFirst()
        {
            // The style sheet turns Part attributes into Item elements, and the select runs on
            // that transformed document.
            source.ConnectionString = Write("stock.xml", "<Stock><Part name='bolt' kind='x'/><Part name='nut' kind='y'/><Part name='pin' kind='x'/></Stock>");
            source.XslStyleSheetPath = Write("stock.xslt",
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                "<xsl:template match='/Stock'><Items><xsl:for-each select='Part'>" +
                "<Item><Name><xsl:value-of select='@name'/></Name><Kind><xsl:value-of select='@kind'/></Kind></Item>" +
                "</xsl:for-each></Items></xsl:template></xsl:stylesheet>");
            try
            {
                Assert.Equal("pin;bolt;", Names(Run(DataCommandType.Text, "select Name from Item where Kind = @kind order by Name desc", "kind", "x")));
            }
            finally
            {
                CommonData.Clean(DataSource.SystemDataSourcesPath);
            }
        }

        [Fact]
        public void MalformedFileReportsItsOwnError()
        {
            source.ConnectionString = Write("bad.xml", "<Items><Item>");
            // The unclosed XML makes both command types fail with the parser's own XmlException.
            Assert.Throws<XmlException>(() => Run(DataCommandType.XPath, "/Items/Item"));
            Assert.Throws<XmlException>(() => Run(DataCommandType.Text, "select * from Item"));
        }
    }
}
