/*
 * Tests for the parsing rules: CsvFile quoting, column letters past Z, option grouping in
 * ArgumentInterpreter, and the error message and exit code 1 for each bad invocation. CsvFile and
 * ArgumentInterpreter are built directly, while the other tests run the whole program through
 * Csvmerge.
 */
namespace CsvMerge.Tests
{
    using System.IO;
    using System.Linq;
    using Xunit;

    public sealed class RuleTests : System.IDisposable
    {
        private readonly Csvmerge csvmerge = new Csvmerge();

        public void Dispose()
        {
            this.csvmerge.Dispose();
        }

        [Fact]
        public void QuotedFieldKeepsTheDelimiterAndUndoublesQuotes()
        {
            // The first field holds a delimiter and doubled quotes; the second quoted field holds
            // a newline, so the file has three text lines but only two records.
            string file = this.csvmerge.Write("quoted.csv", "\"Smith, \"\"Jr\"\"\",5\n\"two\nlines\",6\n");

            CsvFile csv = new CsvFile(file, ',');

            Assert.Equal(new[] { "Smith, \"Jr\"", "5" }, csv.GetLine(0));
            Assert.Equal(new[] { "two\nlines", "6" }, csv.GetLine(1));
            Assert.Equal(2, csv.NumberOfLines);
        }

        [Fact]
        public void CellsPastColumnZTakeTwoLetters()
        {
            // 28 fields, 0 to 27, so field k lands in column k+1: 25 in Z, the 26th column, then
            // 26 and 27 in AA and AB.
            string file = this.csvmerge.Write("wide.csv", string.Join(",", Enumerable.Range(0, 28)) + "\n");
            string output = Path.Combine(this.csvmerge.Folder, "wide.xlsx");

            Assert.Equal(0, this.csvmerge.Run("-o", output, "-i", file));

            var cells = Csvmerge.ReadWorkbook(output)["wide"].Cells;
            Assert.Equal("n:25", cells["Z1"]);
            Assert.Equal("n:26", cells["AA1"]);
            Assert.Equal("n:27", cells["AB1"]);
        }

        [Fact]
        public void OptionsCollectTheirValuesAndTogglesStandAlone()
        {
            // Values after an option are collected until the next dash token, so -i takes both
            // file names.
            ArgumentInterpreter interpreter = new ArgumentInterpreter(new[] { "-i", "a.csv", "b.csv", "-f", "-o", "out.xlsx" });

            Assert.Equal(new[] { "a.csv", "b.csv" }, interpreter.GetOption("i"));
            // IsSet is true only for an option given with no values: -o has one value and so is
            // not a toggle, and an absent option gives false and a null GetOption.
            Assert.True(interpreter.IsSet("f"));
            Assert.False(interpreter.IsSet("o"));
            Assert.False(interpreter.IsSet("text"));
            Assert.Null(interpreter.GetOption("delimiter"));
        }

        [Fact]
        public void ErrorsAreReported()
        {
            string file = this.csvmerge.Write("data.csv", "1\n");
            string sameName = this.csvmerge.Write("other/data.csv", "2\n");
            string output = Path.Combine(this.csvmerge.Folder, "out.xlsx");

            Assert.Equal(1, this.csvmerge.Run("-i", file));
            Assert.Contains("Error: No output file was specified.", this.csvmerge.Output);

            Assert.Equal(1, this.csvmerge.Run("-o", output, "other.xlsx", "-i", file));
            Assert.Contains("Error: Only one output file may be specified.", this.csvmerge.Output);

            // -o followed directly by -i has no value, yet it gets the same message as two values.
            Assert.Equal(1, this.csvmerge.Run("-o", "-i", file));
            Assert.Contains("Error: Only one output file may be specified.", this.csvmerge.Output);

            Assert.Equal(1, this.csvmerge.Run("-o", output));
            Assert.Contains("Error: No input files were specified.", this.csvmerge.Output);

            // A delimiter must be one character or a valid 0x hex code; ab and 0xZZ are both
            // refused.
            Assert.Equal(1, this.csvmerge.Run("-o", output, "-i", file, "-delimiter", "ab"));
            Assert.Contains("Error: The delimiter must be", this.csvmerge.Output);

            Assert.Equal(1, this.csvmerge.Run("-o", output, "-i", file, "-delimiter", "0xZZ"));
            Assert.Contains("Error: The delimiter must be", this.csvmerge.Output);

            Assert.Equal(1, this.csvmerge.Run("-o", output, "-i", Path.Combine(this.csvmerge.Folder, "missing.csv")));
            // These prefixes are the .NET FileNotFoundException and DirectoryNotFoundException
            // messages, for a missing file and for a missing folder.
            Assert.Contains("Error: Could not find file", this.csvmerge.Output);

            Assert.Equal(1, this.csvmerge.Run("-o", output, "-i", Path.Combine(this.csvmerge.Folder, "missing", "data.csv")));
            Assert.Contains("Error: Could not find a part of the path", this.csvmerge.Output);

            // Both files are named data.csv, which would give two sheets named data; the run
            // fails, and no output file is left behind.
            Assert.Equal(1, this.csvmerge.Run("-o", output, "-i", file, sameName));
            Assert.Contains("Error: Cannot add the worksheet 'data'", this.csvmerge.Output);
            Assert.False(File.Exists(output));
        }
    }
}
