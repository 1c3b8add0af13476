/*
 * Reads a tab-separated text file line by line and turns each data line into a new Entry, which it
 * passes to StoreAnEntrySimple_1. The universe file at FilePathAndName is held open throughout.
 * The first fields of each line mark it as a header, whose names label the later columns, or as a
 * data line, whose remaining columns become date, numeric-with-units or text components. Progress
 * goes to the given TextBox. The result is 0 on success, -1 after a message box for bad input, and
 * -4 when an exception is caught.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static Garredex.Entry;

namespace Garredex
{
    internal partial class Universe
    {
        /// <summary>
        /// Carries an Entry named UpperBounds, an int rtn and two bool flags, dont_search_names and
        /// dont_search_entry_nos, together as one value.
        /// </summary>
        public struct PopulateSearchRtns
        {
            public Entry UpperBounds;
            public int rtn;
            public bool dont_search_names;
            public bool dont_search_entry_nos;
        }


        // Imports tab-separated data from a text file into Garredex; the first line of the file must be the header line. 
        public async Task<int> ImportCsvFileIntoGarredex(string file_path_and_name, TextBox the_text_window)
        {
            // first_field, second_field and third_field hold the space-separated words of the
            // current line's first three tab fields. header_fields keeps the latest header line
            // and data_fields the latest data line.
            List<string> first_field = new List<string>();
            List<string> data_line = new List<string>();
            List<string> second_field = new List<string>();
            List<string> third_field = new List<string>();
            List<string> header_fields = new List<string>();
            List<string> data_fields = new List<string>();

            // Counts every line read, headers included, so it serves as the 1-based line number in
            // the abort messages.
            long number_of_lines_read = 0;
            long number_of_lines;
            decimal amount;
            bool OK_to_store = false;
            string one_line;

            // First, we need to know (and report) how many lines there are:
            using StreamReader file_reader = new StreamReader(file_path_and_name);
            // File.ReadLines makes a separate pass only to count lines for the percentage; the
            // count includes the header, which is why the report below subtracts one.
            number_of_lines = File.ReadLines(file_path_and_name).Count();

            try
            {
                // Opens the universe file, creating it if absent, and assigns it, a writer and a
                // reader to the class fields stream_1, write_access_1 and read_access_1. The using
                // blocks dispose them on every exit, the early returns included.
                using (stream_1 = new FileStream(this.FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                using (write_access_1 = new BinaryWriter(stream_1))
                using (read_access_1 = new BinaryReader(stream_1))
                {
                    the_text_window.AppendText($"\n\nImporting File {Path.GetFileName(file_path_and_name)} with {number_of_lines-1} lines.  \n");
                    the_text_window.AppendText($"Working on It.......\n");
                    the_text_window.Focus();
                    the_text_window.Select(the_text_window.Text.Length, 0);

                    while ((one_line = file_reader.ReadLine()) != null)
                    {
                        number_of_lines_read++;
                        if (number_of_lines_read % 1000 == 0)
                        {
                            await Task.Delay(1);
                            the_text_window.AppendText($"{(int)(((double)number_of_lines_read / number_of_lines) * 100)}% Done\n");
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                        }
                        data_line.Clear();
                        // Splits on tabs only; quotes are not treated specially, so a tab inside a
                        // value starts a new field.
                        data_line = one_line.Split('\t').ToList();
                        // The name and Fast-Find columns are read unconditionally below, so a line
                        // with fewer than three fields aborts the whole import with -1.
                        if (data_line.Count() < 3)
                        {
                            MessageBox.Show($"Invalid csv line: less than 3 fields in line at line # {number_of_lines_read}.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning); return -1;
                        }
                        for (int i = 0; i < data_line.Count; i++)
                        {
                            data_line[i] = data_line[i].Trim(' ');
                        }

                        // Each of the first three fields is split again on spaces so the header
                        // test can match the two-word names word by word; for a data line only
                        // first_field[0] is used.
                        first_field = data_line[0].Split(' ').ToList();
                        for(int i = 0; i < first_field.Count(); i++)
                        {
                            first_field[i] = first_field[i].Trim(' ');
                        }
                        second_field = data_line[1].Split(' ').ToList();
                        for (int i = 0; i < second_field.Count(); i++)
                        {
                            second_field[i] = second_field[i].Trim(' ');
                        }
                        third_field = data_line[2].Split(' ').ToList();
                        for (int i = 0; i < third_field.Count(); i++)
                        {
                            third_field[i] = third_field[i].Trim(' ');
                        }
                        // A header is recognized by its first three fields reading "Entry Number",
                        // "Entry Name" and "Fast-Find", in any letter case. It is kept in
                        // header_fields, and a later header line replaces it for the lines that
                        // follow.
                        if (first_field[0].ToLower() == "entry" && first_field[1].ToLower() == "number" && first_field.Count() == 2 &&
                          second_field[0].ToLower() == "entry" && second_field[1].ToLower() == "name" && second_field.Count() == 2 &&
                          third_field[0].ToLower() == "fast-find" && third_field.Count() == 1)
                        {
                            header_fields.Clear();
                            for (int i = 0; i < data_line.Count(); i++)
                            {
                                header_fields.Add(data_line[i]);
                            }
                        }
                        else if (Int64.TryParse(first_field[0], out _) || first_field[0] == "")
                        {
                            data_fields.Clear();
                            for (int i = 0; i < data_line.Count(); i++)
                            {
                                data_fields.Add(data_line[i]);
                                OK_to_store = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show($"Invalid Input Line # {number_of_lines_read}.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning); return -1;
                        }

                        if (OK_to_store)
                        {
                            // A few quick checks to ensure that the "internal" universe file will be written properly:
                            Entry entry = new Entry();
                            // Until a header line has been read, header_fields is empty, so a
                            // data line that comes before the header aborts here.
                            if (header_fields.Count() != data_fields.Count())
                            {
                                MessageBox.Show($"Invalid Data Line or Header Line at line # {number_of_lines_read} . The number of fields in the Header Line {header_fields.Count()} must = the number of fields in the Data Line {data_fields.Count()}.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning); return -1;
                            }

                            // The entry number always comes from GetNewEntryNumber; the imported
                            // first column is not stored.
                            entry.EntryNumber = GetNewEntryNumber();
                            entry.EntryName = data_fields[1];
                            entry.FastFind = data_fields[2];

                            string the_header;
                            // Columns from index 3 on become components, each labelled by the
                            // header field in the same position.
                            for (int i = 3; i < data_fields.Count; i++)
                            {
                                // The exact date patterns (12-hour with AM/PM, or 24-hour as the
                                // export writes it) are tried first, so a matching date never
                                // reaches the number or text checks.
                                if (System.DateTime.TryParseExact(data_fields[i], ["M/d/yyyy h:mm:ss tt", "M/d/yyyy H:mm:ss"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime theTime))
                                {
                                    the_header = header_fields[i];
                                    entry.theComponents.Add(new TheDateTime(the_header, theTime.Ticks));
                                    entry.NumberOfComponents += 1;
                                }
                                else if (Decimal.TryParse(data_fields[i], out amount))
                                {
                                    the_header = header_fields[i];
                                    // Advancing i makes the next column the units of this value,
                                    // and the loop's own increment then skips past it. For
                                    // example, headers Weight, Units over data 12.5, kg give one
                                    // NumericData named Weight holding 12.5 and kg.
                                    i = i + 1;
                                    // The i < Count test keeps a number in the last column from
                                    // indexing past the header. That case, like a header other
                                    // than Units, aborts with -1.
                                    if (i < header_fields.Count && header_fields[i].ToLower() == "units")
                                    {
                                        entry.theComponents.Add(new NumericData(the_header, amount, data_fields[i]));
                                        entry.NumberOfComponents += 1;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Header Line must contain the word \"Units\" above the Numeric Value units.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning); return -1;
                                    }

                                }
                                else // assume it's just ordinary text unless the parser detects something wrong:
                                {
                                    // Anything that is neither a matching date nor a decimal, an
                                    // empty column included, is kept as text.
                                    the_header = header_fields[i];
                                    entry.theComponents.Add(new TextData(the_header, data_fields[i]));
                                    entry.NumberOfComponents += 1;
                                }
                            }

                            // Stores the finished entry, then clears OK_to_store so the next
                            // header line is not taken for data.
                            StoreAnEntrySimple_1(entry);
                            OK_to_store = false;
                        }
                        else
                        {
                            // Reached only for header lines, each marked in the window by " >".
                            the_text_window.AppendText(" >");
                        }
                    }
                    // Only an empty file leaves the counter at zero here; a file whose first line
                    // is data has already aborted on the field-count check.
                    if (number_of_lines_read == 0)
                    {
                        MessageBox.Show("Missing Header Line at beginning of file.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning); return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try, including a failure opening the universe
                // file, is shown with its full text and returns -4.
                the_text_window.AppendText($"\nGeneral Abort Error during Import operation:\n{ex}\n\n");
                return -4;
            }

            the_text_window.AppendText("\n\n\nFile " + Path.GetFileName(file_path_and_name) + " Imported.  Done.\n\n");
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            file_reader.Close();
            return 0;
        }
    }
}
