using System.Collections;
using System.IO;
using System.Linq;
using EVRANO;
using Privifen.Library.Data.Did;
using Xunit;

namespace Privifen.Tests.Data
{
    [Collection("EVRANO Globals")]
    public class InputTemplateFileTests
    {
        [Fact]
        public void LoadsTheFieldsOfAnItfThatEvranoWrites()
        {
            // A new sheet's range (six columns of 25) written by EVRANO's ITF writer: the headers,
            // the current row, then four data rows, each field after the one before.
            Globals.Messages2Excel = new Queue();
            Globals.MessageDispatcher = new MessageDispatcher();
            Globals.DataInput = new DataInput();
            Globals.DisplayManager = new Display();
            Globals.Configuration = new Configuration();
            Globals.Configuration.SetCurrentSheet("Sheet1");
            string path = Path.GetTempFileName();
            EvranoUtility.CreateItfFile(Globals.Configuration.CurrentSheet.CurrentRange, path);

            using (InputTemplateFile template = new InputTemplateFile(path))
            {
                InputTemplateItem[] items = template.Cast<InputTemplateItem>().ToArray();
                Assert.Equal(36, items.Length);
                Assert.Equal("Header1:", items[0].Name);
                Assert.Equal(25, items[0].Length);
                Assert.Equal(25 * 35, items[35].Offset);
            }
            File.Delete(path);
        }
    }
}
