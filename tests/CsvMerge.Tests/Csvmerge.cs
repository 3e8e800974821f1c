/*
 * Test harness that runs the program's entry point in-process against a private temp folder and
 * reads back the .xlsx it writes. Run swaps the process-wide Console.Out, so parallel test runs
 * are turned off to keep one test's output out of another's capture. Each instance creates its
 * folder when built and deletes it on Dispose.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CsvMerge.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Xml.Linq;

    // Runs csvmerge through its own entry point, as a user starts it, in a fresh folder of its own.
    public sealed class Csvmerge : IDisposable
    {
        public static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        public Csvmerge()
        {
            // The GUID in N format, 32 hex digits with no dashes, keeps folders from different
            // test instances apart.
            this.Folder = Path.Combine(Path.GetTempPath(), "CsvMergeTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Folder);
        }

        public string Folder { get; }

        public string Output { get; private set; }

        public string Write(string name, string content)
        {
            string path = Path.Combine(this.Folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        public int Run(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Main must take string[] and return int for this cast; an exception it throws
                // arrives wrapped in TargetInvocationException.
                return (int)typeof(ExcelFile).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Runs even when Main throws, so the console is restored and Output still holds
                // what was printed.
                Console.SetOut(console);
                this.Output = output.ToString();
            }
        }

        // Reads each worksheet of a workbook by its name: its XML, and its cells as "n:42" for a number, "s:text" for a shared string.
        public static Dictionary<string, (XElement Xml, Dictionary<string, string> Cells)> ReadWorkbook(string path)
        {
            using ZipArchive zip = ZipFile.OpenRead(path);
            XElement Part(string name) => XElement.Load(zip.GetEntry(name).Open());
            List<string> strings = Part("xl/sharedStrings.xml").Elements(Main + "si").Select(si => si.Element(Main + "t").Value).ToList();
            var sheets = new Dictionary<string, (XElement, Dictionary<string, string>)>();
            int number = 1;
            foreach (XElement sheet in Part("xl/workbook.xml").Descendants(Main + "sheet"))
            {
                // The n-th sheet element is read from xl/worksheets/sheetN.xml by position, not
                // through its r:id, so this relies on that part naming.
                XElement xml = Part("xl/worksheets/sheet" + number++ + ".xml");
                var cells = xml.Descendants(Main + "c").ToDictionary(
                    c => c.Attribute("r").Value,
                    c => c.Attribute("t") == null ? "n:" + c.Value : "s:" + strings[int.Parse(c.Value)]);
                sheets.Add(sheet.Attribute("name").Value, (xml, cells));
            }
            return sheets;
        }

        public void Dispose()
        {
            Directory.Delete(this.Folder, true);
        }
    }
}
