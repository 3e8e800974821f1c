/*
 * Turns one or more delimited text files into a single spreadsheet with one worksheet per input
 * file. Main checks options in a fixed order: help, output, overwrite, inputs, then delimiter. It
 * then expands wildcard patterns into concrete paths and feeds each file, wrapped in a CsvFile,
 * into an ExcelFile staged under a temporary path. Each error prints a message and returns a
 * nonzero exit code: 5 for an existing output without -f, and 1 for the others.
 */
using System;
namespace CsvMerge {
	class Program {
		private static Random random = new Random();
		/// <summary>
		/// Fills an array of the requested length with characters drawn by
		/// random.Next(chars.Length), which gives 0..61 over the 62 letters and digits. A length of
		/// 0 yields an empty string, and a negative length makes the array allocation throw.
		/// </summary>
		public static string RandomString(int length) {
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			char[] arr = new char[length];

			for(int i = 0; i < arr.Length; i++) {
				arr[i] = chars[random.Next(chars.Length)];
			}

			return new String(arr);
		}

		static int Main(string[] args) {
			ArgumentInterpreter interpreter = new ArgumentInterpreter(args);
			// Help is handled before any other option, so -help prints usage and returns 0 even
			// when the rest of the arguments are missing or invalid.
			if(interpreter.IsSet("help")) {
				var version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
				Console.WriteLine("=== CSVMerge v" + version.Major + "." + version.Minor + " ===");
				Console.WriteLine("");
				Console.WriteLine("Usage: csvmerge.exe -o <outputfile> -i <inputfiles> [-delimiter <char>] [-autosize] [-f] [-text]");
				Console.WriteLine("");
				Console.WriteLine("Options:");
				Console.WriteLine("\t-o\t\tSpecifies the name of the output file.");
				Console.WriteLine("\t-i\t\tSpecifies one or more input files. Wildcards are allowed.");
				Console.WriteLine("\t-delimiter\tSets what delimiter character splits columns. Defaults to the comma ','");
				Console.WriteLine("\t-autosize\tAutomatically sets column widths so that they (roughly) fit the content.");
				Console.WriteLine("\t-f\t\tAllows overwriting the output file if it already exists.");
				Console.WriteLine("\t-text\t\tStores all fields as text, even if they are numbers.");
				Console.WriteLine("");
				Console.WriteLine("Examples:");
				Console.WriteLine("\tcsvmerge.exe -o report.xlsx -i page1.csv page2.csv page3.csv");
				Console.WriteLine("\tCreates an Excel file with three worksheets containing the three CSV files");
				Console.WriteLine("");
				Console.WriteLine("\tcsvmerge.exe -o report.xlsx -i report*.txt -autosize -text");
				Console.WriteLine("\tMerges the files that match the pattern, autosizes the column widths, and stores all fields as text");
				Console.WriteLine("");
				Console.WriteLine("\tcsvmerge.exe -o report.xlsx -i server.csv clients*.csv -delimiter ; -f");
				Console.WriteLine("\tMerges the specified CSV files, using the semicolon to split columns, and overwrites the output if needed");
				Console.WriteLine("");
				Console.WriteLine("\tcsvmerge.exe -o report.xlsx -i file.tsv -delimiter 0x09");
				Console.WriteLine("\tCreates a spreadsheet out of the single text file, and uses the tabulator (ASCII code 9) to split columns");
				return 0;
			}

			bool autoSize = interpreter.IsSet("autosize");
			bool asPlainText = interpreter.IsSet("text");
			// The null checks below treat a null result as the option being absent; a present
			// option can still carry several values, which is why the count is checked next.
			string[] outputFiles = interpreter.GetOption("o");
			if(outputFiles == null) {
				Console.WriteLine("Error: No output file was specified.");
				Console.WriteLine("Use 'csvmerge -help' for Help.");
				return 1;
			}
			if(outputFiles.Length != 1) {
				Console.WriteLine("Error: Only one output file may be specified.");
				Console.WriteLine("Use 'csvmerge -help' for Help.");
				return 1;
			}
			string outputFile = outputFiles[0];
			// The overwrite check runs before any input is read, so an existing output without -f
			// stops the run with code 5 before any work is done.
			if(System.IO.File.Exists(outputFile)) {
				if(!interpreter.IsSet("f")) {
					Console.WriteLine("Error: The output file '" + outputFile + "' already exists and the -f parameter to overwrite was not specified.");
					Console.WriteLine("Use 'csvmerge -help' for Help.");
					return 5;
				}
			}

			string[] inputFiles = interpreter.GetOption("i");
			if(inputFiles == null) {
				Console.WriteLine("Error: No input files were specified.");
				Console.WriteLine("Use 'csvmerge -help' for Help.");
				return 1;
			}
			char delimiter;
			string[] delimiters = interpreter.GetOption("delimiter");
			if(delimiters != null) {
				if(delimiters.Length != 1) {
					Console.WriteLine("Error: Only a single delimiter can be specified.");
					Console.WriteLine("Use 'csvmerge -help' for Help.");
					return 1;
				}
				// A value longer than two characters that starts with "0x" is parsed as
				// hexadecimal. For example, "0x09" gives 9, the tab, because Convert.ToInt32 with
				// base 16 accepts the 0x prefix.
				if(delimiters[0].Length > 2 && delimiters[0].Substring(0, 2) == "0x") {
					try {
						delimiter = (char)Convert.ToInt32(delimiters[0], 16);
					} catch(FormatException) {
						Console.WriteLine("Error: The delimiter must be either a single character or a hexadecimal ASCII code.");
						Console.WriteLine("Use 'csvmerge -help' for Help.");
						return 1;
					}
				} else {
					// Otherwise exactly one character is required, so a bare "0x" or ";;" is
					// rejected.
					if(delimiters[0].Length != 1) {
						Console.WriteLine("Error: The delimiter must be either a single character or a hexadecimal ASCII code.");
						Console.WriteLine("Use 'csvmerge -help' for Help.");
						return 1;
					}
					delimiter = delimiters[0][0];
				}
			} else {
				delimiter = ',';
			}

			var finalInputFiles = new System.Collections.Generic.List<string>();
			foreach(var inputFile in inputFiles) {
				// Paths without * or ? are kept as given. Patterns are split into a directory and
				// a file mask for Directory.GetFiles. For "report*.txt" the directory part is
				// empty, so the current directory is searched.
				if(inputFile.IndexOfAny(new Char[] { '*', '?' }) == -1) {
					finalInputFiles.Add(inputFile);
				} else {
					string filename = System.IO.Path.GetFileName(inputFile);
					string path = System.IO.Path.GetDirectoryName(inputFile);
					if(path == "") {
						path = System.IO.Directory.GetCurrentDirectory();
					}
					foreach(var file in System.IO.Directory.GetFiles(path, filename)) {
						finalInputFiles.Add(file);
					}
				}


			}
			inputFiles = finalInputFiles.ToArray();
			// A pattern that matches nothing adds no paths, so the run can stop here even though
			// -i had values.
			if(inputFiles.Length == 0) {
				Console.WriteLine("Error: No input files were found.");
				Console.WriteLine("Use 'csvmerge -help' for Help.");
				return 1;
			}

			try {
				// The 10-character random suffix keeps the staging name under the temp directory
				// from colliding between runs.
				ExcelFile excelFile = new ExcelFile(System.IO.Path.GetTempPath() + "csvmerge." + RandomString(10));
				foreach(var file in inputFiles) {
					// Each worksheet is named after its file without the extension, so "page1.csv"
					// becomes "page1". The last argument is !asPlainText, which means -text passes
					// false.
					string worksheetName = System.IO.Path.GetFileNameWithoutExtension(file);
					Console.WriteLine("- Adding " + file);
					excelFile.AddWorksheet(worksheetName, new CsvFile(file, delimiter), autoSize, !asPlainText);
				}
				Console.WriteLine("Saving as " + outputFile);
				excelFile.FinalizeFile(outputFile);
				excelFile.CleanupTemporaryFiles();
			} catch(CsvMergeException e) {
				Console.WriteLine("Error: " + e.Message);
				return 1;
			} catch(System.IO.IOException e) {
				Console.WriteLine("Error: " + e.Message);
				return 1;
			} catch(System.UnauthorizedAccessException e) {
				Console.WriteLine("Error: " + e.Message);
				return 1;
			}
			return 0;
		}
	}
}
