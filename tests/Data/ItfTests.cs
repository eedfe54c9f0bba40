/*
 * Writes a template file to the temp folder for each test and checks the fields that
 * InputTemplateFile reads and the DID built from it. xUnit makes a new instance for every test, so
 * Dispose removes that instance's file.
 */
using System;
using System.IO;
using Privifen.Library.Data.Did;
using Xunit;

namespace Privifen.Tests.Data
{
    /// <summary>
    /// Needs the kernel32 stand-in (stubs/kernel32) for GetPrivateProfileString/Int.
    /// </summary>
    public class ItfTests : IDisposable
    {
        readonly string path = Path.Combine(Path.GetTempPath(), "itf" + Guid.NewGuid().ToString("N") + ".itf");

        public ItfTests()
        {
            // As EVRANO writes it (EvranoUtility.CreateItfFile): upper-case names, fields from 1.
            File.WriteAllText(path, "[TEMPLATE]\nDESCRIPTION=Signs\nNUMFIELDS=4\n" +
                "[FIELD1]\nNAME=Sign No.\nLENGTH=3\n[FIELD2]\nNAME=Text\nLENGTH=0\n" +
                "[FIELD3]\nNAME=Sign No\nLENGTH=5\n[FIELD4]\nNAME=Dim\nLENGTH=4\n");
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void ItfFieldsArePackedAndBecomeTheRtdQueryColumns()
        {
            InputTemplateFile itf = new InputTemplateFile(path);
            // Four fields are written but three are counted, because Text has LENGTH=0 and is
            // dropped. Offsets add up over the fields that remain: Sign No. at 0 for 3, Sign No at
            // 3 for 5, Dim at 8 for 4.
            Assert.Equal(3, itf.Count);
            InputTemplateItem[] items = new InputTemplateItem[itf.Count];
            itf.CopyTo(items, 0);
            Assert.Equal("Sign No, Offset=3, Length=5", items[1].ToString());
            Assert.Equal("Dim, Offset=8, Length=4", items[2].ToString());

            DataInterfaceDefinition did = DataInterfaceDefinition.CreateFromItf(path);
            IQuery query = (IQuery)Assert.Single(((IDid)did).VisibleQueries);
            Assert.Equal("Privifen.Rtd", did.Provider);
            Assert.Equal("RtdData", query.Name);
            // Column names lose their spaces and dots, and the second "SignNo" gets a 2 so that it
            // stays unique.
            Assert.Equal(new[] { "SignNo", "SignNo2", "Dim" }, query.DataFields);
            Assert.Equal(new[] { "Sign No.", "Sign No", "Dim" }, query.DataFieldFriendlyNames);
            QueryResultsRow dim = did.QueryResults.FindByQueryNameColumnName("RtdData", "Dim");
            Assert.Equal(8, dim.Offset);
            Assert.Equal(typeof(string), dim.Type);
            // A template file that doesn't exist throws InvalidOperationException when it is
            // opened.
            Assert.Throws<InvalidOperationException>(() => new InputTemplateFile(path + ".missing"));
        }
    }
}
