/*
 * End-to-end tests that run the program with command-line arguments, then check the exit code, the
 * console output and the cells of the workbook produced. xUnit builds a new class instance per
 * test, so each test gets a fresh Csvmerge, and Dispose removes its folder along with out.xlsx.
 */
namespace CsvMerge.Tests
{
    using System.IO;
    using System.Linq;
    using Xunit;

    public sealed class JobTests : System.IDisposable
    {
        private readonly Csvmerge csvmerge = new Csvmerge();

        private string Out
        {
            get { return Path.Combine(this.csvmerge.Folder, "out.xlsx"); }
        }

        public void Dispose()
        {
            this.csvmerge.Dispose();
        }

        [Fact]
        public void HelpPrintsUsageAndVersion()
        {
            Assert.Equal(0, this.csvmerge.Run("-help"));
            Assert.Contains("=== CSVMerge v", this.csvmerge.Output);
            Assert.Contains("Usage: csvmerge.exe -o <outputfile> -i <inputfiles>", this.csvmerge.Output);
        }

        [Fact]
        public void MergesEachFileIntoASheetNamedAfterIt()
        {
            string prices = this.csvmerge.Write("prices.csv", "item,price\napple,1.5\npear,3\n");
            // The & in the file name must be escaped in the workbook XML, or ReadWorkbook could
            // not load the sheet names.
            string stock = this.csvmerge.Write("stock & sales.txt", "item,count\napple,12\n");

            Assert.Equal(0, this.csvmerge.Run("-o", this.Out, "-i", prices, stock));

            Assert.Contains("Saving as " + this.Out, this.csvmerge.Output);
            var sheets = Csvmerge.ReadWorkbook(this.Out);
            // Sheet order follows argument order; comparing Keys in order relies on Dictionary
            // keeping insertion order when nothing is removed.
            Assert.Equal(new[] { "prices", "stock & sales" }, sheets.Keys);
            Assert.Equal("s:item", sheets["prices"].Cells["A1"]);
            Assert.Equal("s:price", sheets["prices"].Cells["B1"]);
            // The integer fields 3 and 12 become number cells, while 1.5 stays a shared string;
            // without -autosize no cols element is written.
            Assert.Equal("s:1.5", sheets["prices"].Cells["B2"]);
            Assert.Equal("n:3", sheets["prices"].Cells["B3"]);
            Assert.Equal("s:apple", sheets["stock & sales"].Cells["A2"]);
            Assert.Equal("n:12", sheets["stock & sales"].Cells["B2"]);
            Assert.Null(sheets["prices"].Xml.Element(Csvmerge.Main + "cols"));
        }

        [Fact]
        public void WildcardWithAFolderTakesTheMatchingFiles()
        {
            this.csvmerge.Write("in/report1.txt", "1\n");
            this.csvmerge.Write("in/report2.txt", "2\n");
            this.csvmerge.Write("in/summary.txt", "3\n");

            Assert.Equal(0, this.csvmerge.Run("-o", this.Out, "-i", Path.Combine(this.csvmerge.Folder, "in", "report*.txt")));

            // Sorted because the order of wildcard matches is not fixed; summary.txt does not
            // match the pattern and is left out.
            Assert.Equal(new[] { "report1", "report2" }, Csvmerge.ReadWorkbook(this.Out).Keys.OrderBy(name => name));

            // -f is passed since out.xlsx exists from the first run, so the failure checked here
            // comes from the empty match.
            Assert.Equal(1, this.csvmerge.Run("-o", this.Out, "-f", "-i", Path.Combine(this.csvmerge.Folder, "in", "none*.txt")));
            Assert.Contains("Error: No input files were found.", this.csvmerge.Output);
        }

        [Fact]
        public void HexDelimiterSplitsColumns()
        {
            // 0x09 is read as a hex character code, the tab, so the comma no longer splits and
            // "a,b" stays one field.
            string file = this.csvmerge.Write("tabs.tsv", "a,b\t7\n");

            Assert.Equal(0, this.csvmerge.Run("-o", this.Out, "-i", file, "-delimiter", "0x09"));

            var cells = Csvmerge.ReadWorkbook(this.Out)["tabs"].Cells;
            Assert.Equal("s:a,b", cells["A1"]);
            Assert.Equal("n:7", cells["B1"]);
        }

        [Fact]
        public void AutosizeSetsColumnWidthsFromTheLongestField()
        {
            string file = this.csvmerge.Write("sizes.csv", "ab,c\nabcdef,1\n");

            Assert.Equal(0, this.csvmerge.Run("-o", this.Out, "-i", file, "-autosize"));

            var columns = Csvmerge.ReadWorkbook(this.Out)["sizes"].Xml.Element(Csvmerge.Main + "cols").Elements();
            // Column A's longest field, "abcdef", has 6 characters and gives width 11; column B's
            // longest has 1 and gives 6, so both fit length plus 5.
            Assert.Equal(new[] { "11", "6" }, columns.Select(column => column.Attribute("width").Value));
        }

        [Fact]
        public void TextStoresNumbersAsSharedStrings()
        {
            // With -text, even 007, which looks numeric, is kept as a shared string with its
            // leading zeros.
            string file = this.csvmerge.Write("codes.csv", "007,x\n");

            Assert.Equal(0, this.csvmerge.Run("-o", this.Out, "-i", file, "-text"));

            var cells = Csvmerge.ReadWorkbook(this.Out)["codes"].Cells;
            Assert.Equal("s:007", cells["A1"]);
            Assert.Equal("s:x", cells["B1"]);
        }

        [Fact]
        public void ExistingOutputIsRefusedUnlessForced()
        {
            string file = this.csvmerge.Write("data.csv", "1\n");
            File.WriteAllText(this.Out, "old");

            // Exit code 5 marks an existing output, and the old content must be left untouched.
            Assert.Equal(5, this.csvmerge.Run("-o", this.Out, "-i", file));
            Assert.Contains("already exists", this.csvmerge.Output);
            Assert.Equal("old", File.ReadAllText(this.Out));

            Assert.Equal(0, this.csvmerge.Run("-o", this.Out, "-i", file, "-f"));
            Assert.Equal("n:1", Csvmerge.ReadWorkbook(this.Out)["data"].Cells["A1"]);
        }
    }
}
