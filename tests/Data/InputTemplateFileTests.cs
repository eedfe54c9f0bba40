using System.IO;
using System.Linq;
using Privifen.Library.Data.Did;
using Xunit;

namespace Privifen.Tests.Data
{
    public class InputTemplateFileTests
    {
        [Fact]
        public void LoadsTheFieldsOfAnItfInTheFormEvranoWrites()
        {
            // Two columns, Name (10) and Time (5), with one data row, as EvranoUtility.CreateItfFile
            // writes them: the headers, the current row, then the data rows.
            string path = Path.GetTempFileName();
            using (StreamWriter itf = new StreamWriter(path))
            {
                itf.WriteLine("[TEMPLATE]");
                itf.WriteLine("DESCRIPTION=EVRANO");
                itf.WriteLine("NUMFIELDS=6");
                string[] names = { "Header1:Name", "Header2:Time", "CurRow-Col1:Name", "CurRow-Col2:Time", "Row1-Col1:Name", "Row1-Col2:Time" };
                for (int i = 0; i < names.Length; i++)
                {
                    itf.WriteLine("[FIELD" + (i + 1) + "]");
                    itf.WriteLine("NAME=" + names[i]);
                    itf.WriteLine("LENGTH=" + (i % 2 == 0 ? 10 : 5));
                    itf.WriteLine("JUSTIFY=L");
                    itf.WriteLine("SAMPLE_TEXT=");
                }
            }

            using (InputTemplateFile template = new InputTemplateFile(path))
            {
                Assert.Equal(
                    new[] { "Header1:Name 0 10", "Header2:Time 10 5", "CurRow-Col1:Name 15 10", "CurRow-Col2:Time 25 5", "Row1-Col1:Name 30 10", "Row1-Col2:Time 40 5" },
                    template.Cast<InputTemplateItem>().Select(item => item.Name + " " + item.Offset + " " + item.Length));
            }
            File.Delete(path);
        }
    }
}
