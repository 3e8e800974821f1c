/*
 * Builds an xlsx workbook by writing its XML parts into a temporary directory tree and zipping
 * that tree. The constructor creates the folders. Each AddWorksheet call writes one sheet part and
 * adds the sheet's text cells to a shared string table held in memory. FinalizeFile then writes
 * the workbook-level parts, which list every sheet added, and the shared strings, and zips the
 * tree. All sheets must therefore be added before FinalizeFile, and CleanupTemporaryFiles removes
 * the directory afterwards.
 */
namespace CsvMerge
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Web;

    class ExcelFile
    {
        /// <summary>
        /// Sheet names in the order added; position i maps to sheet file i+1, relationship rId(i+1)
        /// and sheetId i+1 in every generated part.
        /// </summary>
        private List<string> worksheetNames;
        /// <summary>
        /// Maps each HTML-encoded cell text to its shared string index, assigned in order of first
        /// appearance.
        /// </summary>
        private Dictionary<string, int> sharedStringDirectory;
        private string baseDirectory;
        public ExcelFile(string temporaryDirectory)
        {
            this.baseDirectory = temporaryDirectory;
            this.worksheetNames = new List<string>();
            this.sharedStringDirectory = new Dictionary<string, int>();
            this.CreateSubDirectories();
        }

        private void CreateSubDirectories()
        {
            Directory.CreateDirectory(this.baseDirectory + @"/_rels");
            Directory.CreateDirectory(this.baseDirectory + @"/docProps");
            Directory.CreateDirectory(this.baseDirectory + @"/xl");
            Directory.CreateDirectory(this.baseDirectory + @"/xl/_rels");
            Directory.CreateDirectory(this.baseDirectory + @"/xl/theme");
            Directory.CreateDirectory(this.baseDirectory + @"/xl/worksheets");
        }

        private void WriteBaseFiles()
        {
            this.WriteContentTypesFile();
            this.WriteRelsFile();
            this.WriteAppFile();
            this.WriteCoreFile();
            this.WriteWorkbookFile();
            this.WriteStylesFile();
            this.WriteThemeFile();
            this.WriteWorkbookRelFile();
        }

        /// <summary>
        /// Converts a zero-based row and column into an A1-style reference using bijective base 26;
        /// the minus one after each division makes column 26 become AA rather than BA. For row 0,
        /// column 27 the loop yields B, then A, giving AB1.
        /// </summary>
        private static string GetCellName(int rowNumber, int columnNumber)
        {
            string columnName = "";
            do
            {
                int part = columnNumber % 26;
                columnName = ((char)('A' + part)).ToString() + columnName;
                columnNumber = columnNumber / 26 - 1;
            }
            while (columnNumber >= 0);
            return columnName + (rowNumber + 1).ToString();
        }

        /// <summary>
        /// Writes the sheet-listing parts and shared strings first, because they depend on every
        /// sheet added so far. An existing target is deleted because ZipFile.CreateFromDirectory
        /// throws when the destination file already exists.
        /// </summary>
        public void FinalizeFile(string fileName)
        {
            this.WriteBaseFiles();
            this.WriteSharedStrings();
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            ZipFile.CreateFromDirectory(this.baseDirectory, fileName);
        }

        /// <summary>
        /// Zips the directory as it stands, without writing the workbook-level parts or shared
        /// strings.
        /// </summary>
        public void JustZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            ZipFile.CreateFromDirectory(this.baseDirectory, fileName);
        }

        public void CleanupTemporaryFiles()
        {
            // Deletes the whole temporary tree recursively.
            Directory.Delete(this.baseDirectory, true);
        }

        /// <summary>
        /// Throws on a duplicate name before anything is written. Rows are built into one string
        /// and written after the optional column widths, because the sheet format requires cols to
        /// come before sheetData.
        /// </summary>
        public void AddWorksheet(string worksheetName, CsvFile csv, bool autosizeColumns = false, bool parseText = true)
        {
            if (this.worksheetNames.Contains(worksheetName))
            {
                throw new CsvMergeException("Cannot add the worksheet '" + worksheetName + "', this file already contains one with that name.");
            }
            // Numbering comes from the count before this sheet is added, so the first sheet is
            // sheet1.xml.
            int worksheetNumber = this.worksheetNames.Count + 1;
            string sheetFileName = "sheet" + worksheetNumber + ".xml";
            StreamWriter sw = new StreamWriter(this.baseDirectory + "/xl/worksheets/" + sheetFileName);
            this.worksheetNames.Add(worksheetName);
            sw.Write(FileParts.sheet_header);
            sw.Write(FileParts.sheet_header2);
            string sheetData = "<sheetData>";
            for (int i = 0; i < csv.NumberOfLines; i++)
            {
                List<string> line = csv.GetLine(i);
                sheetData += "<row r=\"" + (i + 1) + "\">";
                for (int j = 0; j < line.Count; j++)
                {
                    string s = line[j];
                    // With parseText, text that parses as a 64-bit integer becomes a numeric cell.
                    // Everything else, decimals included, becomes a shared string reference marked
                    // t="s".
                    if (parseText && long.TryParse(s, out _))
                    {
                        sheetData += "<c r=\"" + GetCellName(i, j) + "\"><v>" + s + "</v></c>";   
                    }
                    else
                    {
                        // The encoded text is the dictionary key, so equal texts across all sheets
                        // share one index.
                        string t = HttpUtility.HtmlEncode(s);
                        int index;
                        if (!sharedStringDirectory.ContainsKey(t))
                        {
                            index = sharedStringDirectory.Count;
                            sharedStringDirectory.Add(t, index);
                        }
                        else
                        {
                            index = sharedStringDirectory[t];
                        }
                        sheetData += "<c r=\"" + GetCellName(i, j) + "\" t=\"s\"><v>" + index + "</v></c>";
                    }
                }
                sheetData += "</row>";
            }
            sheetData += "</sheetData>";
            if (autosizeColumns)
            {
                string s = "<cols>";
                for (int i = 0; i < csv.maxColumnLengths.Count; i++)
                {
                    // Width is the longest field length plus five, so a column whose longest entry
                    // has 10 characters gets width 15.
                    s += "<col min=\"" + (i + 1) + "\" max=\"" + (i + 1) + "\" width=\"" + (csv.maxColumnLengths[i] + 5) + "\" bestFit=\"1\" customWidth=\"1\"/>";
                }
                s += "</cols>";
                sw.Write(s);
            }
            sw.Write(sheetData);
            sw.Write(FileParts.sheet_footer);
            sw.Close();
        }

        /// <summary>
        /// Inverts the dictionary into an array indexed by shared string id, so strings are written
        /// in the id order that the cells' index values refer to.
        /// </summary>
        public void WriteSharedStrings()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/xl/sharedStrings.xml");
            sw.Write(FileParts.sharedstrings_header);
            string[] strings = new string[this.sharedStringDirectory.Count];
            foreach (string s in this.sharedStringDirectory.Keys)
            {
                strings[sharedStringDirectory[s]] = s;
            }
            for (int i = 0; i < strings.Length; i++)
            {
                sw.Write("<si><t>" + strings[i] + "</t></si>");
            }
            sw.Write(FileParts.sharedstrings_footer);
            sw.Close();
        }

        private void WriteWorkbookFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/xl/workbook.xml");
            sw.Write(FileParts.workbook_header);
            for (int i = 0; i < this.worksheetNames.Count; i++)
            {
                // Names are HTML-encoded so that markup characters in them are escaped.
                sw.Write("<sheet name=\"" + HttpUtility.HtmlEncode(this.worksheetNames[i]) + "\" sheetId=\"" + (i + 1) + "\" r:id=\"rId" + (i + 1) + "\"/>");
            }
            sw.Write(FileParts.workbook_footer);
            sw.Close();
        }

        private void WriteStylesFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/xl/styles.xml");
            sw.Write(FileParts.styles_content);
            sw.Close();
        }

        private void WriteThemeFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/xl/theme/theme1.xml");
            sw.Write(FileParts.theme_content);
            sw.Close();
        }

        private void WriteRelsFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/_rels/.rels");
            sw.Write(FileParts.rels_content);
            sw.Close();
        }

        private void WriteCoreFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/docProps/core.xml");
            sw.Write(FileParts.core_content);
            sw.Close();
        }

        private void WriteAppFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/docProps/app.xml");
            sw.Write(FileParts.app_header);
            // The heading count and the title vector size both equal the number of sheets,
            // matching the title entries written next.
            sw.Write("<vt:i4>" + this.worksheetNames.Count + "</vt:i4></vt:variant></vt:vector></HeadingPairs><TitlesOfParts><vt:vector size=\"" + this.worksheetNames.Count + "\" baseType=\"lpstr\">");
            for (int i = 0; i < this.worksheetNames.Count; i++)
            {
                sw.Write("<vt:lpstr>" + HttpUtility.HtmlEncode(this.worksheetNames[i]) + "</vt:lpstr>");
            }
            sw.Write(FileParts.app_footer);
            sw.Close();
        }

        private void WriteContentTypesFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/[Content_Types].xml");
            sw.Write(FileParts.contenttypes_header);
            for (int i = 0; i < this.worksheetNames.Count; i++)
            {
                // Each sheet part gets its own content type override, numbered like the files
                // AddWorksheet created.
                sw.Write("<Override PartName=\"/xl/worksheets/sheet" + (i + 1) + ".xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
            }
            sw.Write(FileParts.contenttypes_footer);
            sw.Close();
        }

        private void WriteWorkbookRelFile()
        {
            StreamWriter sw = new StreamWriter(this.baseDirectory + @"/xl/_rels/workbook.xml.rels");
            sw.Write(FileParts.workbookrels_header);
            for (int i = 0; i < this.worksheetNames.Count; i++)
            {
                // The ids rId1, rId2 and so on match the r:id values written into workbook.xml.
                sw.Write("<Relationship Id=\"rId" + (i + 1) + "\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet" + (i + 1) + ".xml\"/>");
            }
            sw.Write(FileParts.workbookrels_footer);
            sw.Close();
        }
    }
}
