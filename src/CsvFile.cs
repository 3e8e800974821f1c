/*
 * Reads a delimited text file into rows of string fields. It handles double-quoted fields that
 * hold the separator, doubled quotes or line breaks. The constructor parses the whole file at
 * once, strips quotes through CutString, and records the longest field seen at each column index
 * for ExcelFile's column sizing. Rows are then read back by index with GetLine.
 */
namespace CsvMerge
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    class CsvFile
    {
        private List<List<string>> lines;
        private string name;
        /// <summary>
        /// Longest field length per column index across all rows; rows with fewer fields leave the
        /// later columns untouched.
        /// </summary>
        public List<int> maxColumnLengths;

        public string Name
        {
            get { return this.name; }
        }

        public int NumberOfLines
        {
            get { return this.lines.Count; }
        }

        private string CutString(string line, int start, int length, bool fieldWasQuoted)
        {
            string s = line.Substring(start, length);
            if (fieldWasQuoted)
            {
                // Drops the first and last characters and turns doubled quotes into single ones,
                // so "a""b" becomes a"b.
                s = s.Substring(1, s.Length - 2).Replace("\"\"", "\"");
            }

            return s;
        }

        public CsvFile(string fileName, char separator)
        {
            this.name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
            this.maxColumnLengths = new List<int>();
            this.lines = new List<List<string>>();
            while (sr.EndOfStream == false)
            {
                List<string> fields;
                string line = sr.ReadLine();
                fields = new List<string>();
                int start = 0;
                bool insideQuote = false;
                bool fieldWasQuoted = false;
                for (int i = 0; i < line.Length; i++)
                {
                    char c = line[i];
                    // Each quote flips the state, so an escaped doubled quote flips it twice and
                    // leaves it unchanged.
                    if (c == '\"')
                    {
                        insideQuote = !insideQuote;
                        fieldWasQuoted = true;
                    }
                    else if (c == separator && !insideQuote)
                    {
                        string s = this.CutString(line, start, i - start, fieldWasQuoted);
                        fields.Add(s);
                        start = i + 1;
                        fieldWasQuoted = false;
                    }
                    // A line that ends inside quotes is joined to the next physical line with a
                    // newline, and the loop keeps scanning because line.Length has grown.
                    if (insideQuote && i == line.Length - 1 && sr.EndOfStream == false)
                    {
                        line += "\n" + sr.ReadLine();
                    }
                }
                if (!insideQuote)
                {
                    string s = this.CutString(line, start, line.Length - start, fieldWasQuoted);
                    fields.Add(s);
                }
                for (int i = 0; i < fields.Count; i++)
                {
                    if (this.maxColumnLengths.Count <= i)
                    {
                        this.maxColumnLengths.Add(fields[i].Length);
                    }
                    else
                    {
                        if (fields[i].Length > this.maxColumnLengths[i])
                        {
                            this.maxColumnLengths[i] = fields[i].Length;
                        }
                    }
                }
                this.lines.Add(fields);
            }
        }

        public List<string> GetLine(int n)
        {
            return this.lines[n];
        }
    }
}
