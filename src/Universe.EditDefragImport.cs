/*
 * Handles four operations on the Universe's entry file: editing one entry at the console,
 * defragmenting the file into a fresh file, importing a comma-separated file as new entries, and
 * storing a single entry. EditAnEntry, ImportData_IV and WriteEntryToUniverse open the class
 * fields stream_1, write_access_1 and read_access_1 on FilePathAndName in nested using blocks, so
 * the store and retrieve calls inside them run while those fields hold an open stream. Defrag
 * instead opens streams with stream_create on both this (the target) and the source Universe, and
 * closes them before swapping files. Console input goes through
 * Command_Processor.command_receiver, which is awaited and then read from
 * Command_Processor.the_input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using static System.Linq.Enumerable;

namespace Garredex
{
    partial class Universe
    {
        /// <summary>
        /// Returns 0 when the user finishes or gives up, and -3 if any exception escapes. The edit
        /// is made on a copy; on quit, the original record is deleted and the copy is stored as a
        /// new record, even if nothing was changed.
        /// </summary>
        public async Task<short> EditAnEntry(TextBox the_text_window)
        {
            // Filled by RetrieveEntryNumber_2 and passed later to DeleteEntryPropagated2, so the
            // same record that was read is the one deleted.
            long entryStatusPosition = 0;
            Entry EntryToEdit = new Entry();
            // EditedEntry receives the edits, while EntryToEdit keeps the original for the delete
            // step.
            Entry EditedEntry = new Entry();
            the_text_window.AppendText("\nEdit an Entry in the " + UniverseName + " Universe.\n");
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            try
            {
                {
                    // OpenOrCreate makes an empty file if none exists, so the lookup below then
                    // finds no active entry.
                    using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    using (write_access_1 = new BinaryWriter(stream_1))
                    using (read_access_1 = new BinaryReader(stream_1))
                    {
                        // Repeats until a number parses and names an active entry; the only other
                        // exit is the user declining to retry.
                        while (true)
                        {
                            // Get input
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                            the_text_window.AppendText("Enter the Entry Number of the Entry to edit.");
                            the_text_window.AppendText(Command_Processor.the_cursor);
                            // Records the prompt's line so the command receiver knows where the
                            // typed input starts.
                            Utilities.last_line_number = the_text_window.LineCount - 1;
                            await Command_Processor.command_receiver(the_text_window);
                            string inputLine = Command_Processor.the_input;

                            long entryNumberToEdit;
                            try
                            {
                                // Non-numeric or out-of-range text throws here, and the catch
                                // shows a message and asks again.
                                entryNumberToEdit = Convert.ToInt64(inputLine);
                            }
                            catch (Exception)
                            {
                                the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                                continue;
                            }
                            // False means no active entry was found for the number; true fills
                            // EntryToEdit and its status position.
                            if (!RetrieveEntryNumber_2(entryNumberToEdit, ref EntryToEdit, ref entryStatusPosition))
                            {
                                MessageBoxResult wantToRetry =
                                    MessageBox.Show($"Entry {entryNumberToEdit} is not active in the {UniverseName} " +
                                        "Universe. Try another Entry Number?",
                                        "Confirmation", MessageBoxButton.YesNo);
                                // Yes asks for another number; No ends the operation and returns 0
                                // without touching the file.
                                if (wantToRetry == MessageBoxResult.Yes)
                                {
                                    the_text_window.AppendText("\n");
                                    continue;
                                }
                                else
                                {
                                    the_text_window.AppendText("\nEdit Entry function done.\n");
                                    the_text_window.Focus();
                                    the_text_window.Select(the_text_window.Text.Length, 0);
                                    return 0;
                                }
                            }
                            else
                            {
                                break;
                            }
                            
                        }

                            // The null-conditional prints an empty line rather than throwing if
                            // EntryToEdit is null.
                            the_text_window.AppendText("\n" + EntryToEdit?.ToString() + "\n");
                        the_text_window.Focus();
                        the_text_window.Select(the_text_window.Text.Length, 0);

                        // on success EntryToEdit should be populated with the Entry
                        EditedEntry.EntryCopy_II(EntryToEdit);

                        // Starts as any value other than 'q' so the menu loop runs at least once.
                        char input_control = 'x';
                        while (input_control != 'q')
                        {
                            the_text_window.AppendText("Enter:\nn to change the Entry Name\nf to change the Fast-Find text\n" +
                                "a to add a Component\nd to delete a Component\n" +
                                "h for help\nq to quit\n" + "Enter Choice" + Command_Processor.the_cursor);
                            Utilities.last_line_number = the_text_window.LineCount - 1;
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                            await Command_Processor.command_receiver(the_text_window);
                            // Empty input prints a newline and shows the menu again, since
                            // the_input[0] would throw on an empty string.
                            if (Command_Processor.the_input == "")
                            {
                                the_text_window.AppendText("\n");
                            }
                            else
                            {
                                // Only the first character counts, lowercased, so "Name" and "n"
                                // both pick the name option.
                                input_control = Command_Processor.the_input[0];
                                input_control = char.ToLower(input_control);
                                switch (input_control)
                                {
                                    case 'n':
                                        await EditedEntry.EnterEntryName(the_text_window);
                                        break;
                                    case 'f':
                                        await EditedEntry.EnterFastFind(the_text_window);
                                        break;
                                    case 'a':
                                        // Data components are added to EditedEntry in place, then
                                        // PopulateConnectionComponents returns an Entry that
                                        // replaces EditedEntry.
                                        await EditedEntry.PopulateDataComponents_II(the_text_window);
                                        EditedEntry = await PopulateConnectionComponents(EditedEntry, the_text_window);
                                        break;
                                    case 'd':
                                        await EditedEntry.DeleteComponent(the_text_window);
                                        break;
                                    // No component is changed in place; the help text explains
                                    // that a change is a delete followed by an add.
                                    case 'h':
                                        MessageBox.Show("To change a Component, delete the Component that " +
                                            "you want to change by referencing it with the number which " +
                                            "appears to the left of the Component in the Entry Components " +
                                            "listing, and then add a new Component with the desired changes.",
                                            "Help", MessageBoxButton.OK, MessageBoxImage.Information);
                                        break;
                                    case 'q':
                                        the_text_window.AppendText("Entry Edit Operation done.\n\n");
                                        the_text_window.Focus();
                                        the_text_window.Select(the_text_window.Text.Length, 0);
                                        break;
                                    default:
                                        the_text_window.AppendText("Invalid selection -- re-enter....");
                                        the_text_window.Focus();
                                        the_text_window.Select(the_text_window.Text.Length, 0);
                                        break;
                                }
                            }
                        }

                        // at this point the edited entry could be written over the original
                        // version of it in the database
                        Utilities.last_line_number = the_text_window.LineCount - 1;
                        // The delete must run before the store. StoreEntryPropagated returns a
                        // tuple whose second element replaces EditedEntry, so the printout shows
                        // the stored version.
                        await DeleteEntryPropagated2(EntryToEdit, entryStatusPosition, the_text_window);
                        (long _, EditedEntry) = await StoreEntryPropagated(EditedEntry,
                            the_text_window);
                        the_text_window.AppendText($"\nThe Edited Entry:\n{EditedEntry}\n");
                        the_text_window.Focus();
                        the_text_window.Select(the_text_window.Text.Length, 0);
                    }

                    the_text_window.AppendText("\nEnd of the Edit Entry operation.\n");
                    the_text_window.Focus();
                    the_text_window.Select(the_text_window.Text.Length, 0);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Catches failures from opening the file, the lookups, the edits and the
                // delete/store, and reports them as -3.
                MessageBox.Show($"Database Engine Abort during Edit Entry: {ex}", "Problem",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return -3;
            }
        }

        /// <summary>
        /// Copies only active entries from UniverseToDefrag into a new file at defrag_file_name,
        /// then replaces the source file with it. Returns -1 if Create reports failure, -2 if
        /// Create throws, -3 on a failure during copying or the file swap, and 0 on success.
        /// </summary>
        public short Defrag(ref Universe UniverseToDefrag, TextBox the_text_window)
        {
            long sourceEntryPosition = 0;
            Entry anEntry = new Entry();


            try
            {
                // Create sets this Universe up on defrag_file_name; a negative result stops the
                // defrag before either file is opened.
                if (Create(1, defrag_file_name) < 0)   // on failure Universe know it is not initialized
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                the_text_window.AppendText($"Problem during creation of the DeFrag Universe:\n{ex}\n");
                return -2;
            }

            try
            {
                // open the source Universe and write to it (we need to be able to alter the 
                // NextEntryNumber in the Universe):

                stream_create();
                // Both streams stay open during the copy: this one for writing, and the source one
                // for reading.
                UniverseToDefrag.stream_create();

                // initialize the new header so we can add to it: 

                WriteUniverseHeader(DVIS, UniverseToDefrag.NextEntryNumber);

                // now rearrange the source Entries and put them into the Defrag Universe
                // (getting rid of the space previously taken up by deleted entries)

                UniverseToDefrag.GoToStartOfEntries();

                // Both files are placed at their first entry so that reading and writing proceed
                // in step.
                GoToStartOfEntries();

                // RetrieveAnEntry_2 reads the next record into anEntry and advances
                // sourceEntryPosition; -1 ends the loop.
                while (UniverseToDefrag.RetrieveAnEntry_2(ref anEntry, ref sourceEntryPosition) != -1)
                {
                    // Only entries with status 'a' are copied, so the space held by every other
                    // record is dropped from the new file.
                    if (anEntry.Status == 'a')
                    {
                        StoreAnEntrySimple_1(anEntry);
                    }
                }
                // Both streams are closed before the file operations, since the files are deleted
                // and moved next.
                UniverseToDefrag.stream_close_free_up();

                stream_close_free_up();

                // The source file is deleted and the defrag file is moved to its path, so the
                // Universe keeps its file name with the compacted contents.
                File.Delete(
                    UniverseToDefrag.FilePathAndName);
                File.Move(defrag_file_name,
                    UniverseToDefrag.FilePathAndName);
                File.Delete(defrag_file_name);
            }
            catch (Exception ex)
            {
                // Streams are closed on failure as well. The source file is not deleted unless
                // copying finished, but a failure during the swap can leave the files
                // half-replaced, which is why the message warns of corruption.
                UniverseToDefrag.stream_close_free_up();
                stream_close_free_up();
                the_text_window.AppendText($"Problem during DeFrag Universe operation.\n"
                    + $"MAY BE A CORRUPTED UNIVERSE FILE.\n{ex}\n");
                return -3;
            }
            return 0;

        }

        /// <summary>
        /// Reads a CSV file whose first line holds the column names, and stores one new entry per
        /// later line, with one component per column. Returns 0 on success, -1 for a missing
        /// header, a field-count mismatch or a column-type conflict, and -4 for any exception
        /// inside the file block. Entries stored before an abort stay in the file.
        /// </summary>
        public async Task<int> ImportData_IV(string file_path_and_name, TextBox the_text_window)
        {
            List<string> HeaderLineFields = [];
            List<string> DataLineFields = [];
            List<string> InputLineFields = [];
            List<string> ColumnTypes = [];

            string input_line;

            // Once set by a header whose first field is "Entry Number", it stays true for the rest
            // of the file.
            bool importing_entry_names = false;

            long line_number = 0;
            decimal decimal_value = 0.0m;
            // Set when a data line has fields, then cleared after its entry is stored, so the
            // header line itself never makes an entry.
            bool data_line_ready = false;

            using StreamReader import_file = new StreamReader(file_path_and_name);

            // get the total lines:
            long total_lines = File.ReadLines(file_path_and_name).Count();

            try
            {
                // The using blocks assign the shared stream fields, so StoreAnEntrySimple_1 below
                // writes to FilePathAndName while they are open.
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate,
                        FileAccess.ReadWrite))
                {
                    using (write_access_1 = new BinaryWriter(stream_1))
                    {
                        using (read_access_1 = new BinaryReader(stream_1))
                        {
                            // One line is subtracted for the header. For example, a file of 101
                            // lines reports 100 lines.
                            the_text_window.AppendText($"\n\nImporting File {Path.GetFileName(file_path_and_name)} with {total_lines - 1} lines.  \n");
                            the_text_window.AppendText("\nWorking on It ---->");
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);

                            the_text_window.AppendText("\n\nPrinting out the import file contents....\n\n");
                            while (true)
                            {
                                ++line_number;
                                if ((input_line = import_file.ReadLine()) == null)
                                {
                                    // A null on the very first read means the file is empty, which
                                    // aborts the import. A file with only a header ends normally
                                    // and stores nothing.
                                    if (line_number == 1)
                                    {
                                        MessageBox.Show("Missing Header Line at beginning of file.",
                                            "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        return -1;
                                    }
                                    break;
                                }

                                // Every 100000 lines the awaited delay gives the UI a chance to
                                // repaint, and a progress marker is appended.
                                if (line_number % 100000 == 0)
                                {
                                    await Task.Delay(1);
                                    if (line_number % 100000 == 0)
                                    {
                                        the_text_window.AppendText("  >");
                                    }
                                    the_text_window.Focus();
                                    the_text_window.Select(the_text_window.Text.Length, 0);
                                }

                                InputLineFields.Clear();
                                // The parser clears the list and refills it, and it always returns
                                // at least one field. An empty line therefore yields a single
                                // empty field.
                                InputLineFields = await ImportCommaCSVParser(InputLineFields, input_line,
                                    the_text_window);

                                // Spaces are removed from both ends of every field, including
                                // inside quoted fields.
                                for (int i = 0; i < InputLineFields.Count; i++)
                                {
                                    InputLineFields[i] = InputLineFields[i].Trim(' ');
                                }

                                // The header fields are copied once and are then used as the
                                // component names for every data line.
                                if (line_number == 1)
                                {
                                    HeaderLineFields.Clear();
                                    for (int i = 0; i < InputLineFields.Count(); i++)
                                    {
                                        HeaderLineFields.Add(InputLineFields[i]);
                                    }
                                }
                                else
                                {
                                    DataLineFields.Clear();
                                    for (int i = 0; i < InputLineFields.Count(); i++)
                                    {
                                        DataLineFields.Add(InputLineFields[i]);
                                        data_line_ready = true;
                                    }
                                }

                                if (data_line_ready)
                                {
                                    Entry new_entry = new Entry();

                                    // For example, a 3-column header with a data line of 4 fields
                                    // aborts with -1.
                                    if (HeaderLineFields.Count() != DataLineFields.Count())
                                    {
                                        MessageBox.Show($"Invalid Data Line or Header Line at line # {line_number} . " +
                                            $"The number of fields in the Header Line {HeaderLineFields.Count()} " +
                                            $"must = the number of fields in the Data Line {DataLineFields.Count()}.",
                                            "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        return -1;
                                    }

                                    // Each imported row gets a fresh entry number, whether or not
                                    // the file has an "Entry Number" column.
                                    new_entry.EntryNumber = GetNewEntryNumber();
                                    new_entry.EntryName = "";
                                    new_entry.FastFind = "";

                                    // test for imported entry names:
                                    List<string> pieces = HeaderLineFields[0].Split(' ').ToList();
                                    for (int i = 0; i < pieces.Count(); i++)
                                    {
                                        pieces[i] = pieces[i].Trim(' ');
                                    }
                                    // The header's first field is split on single spaces, so
                                    // "entry number" in any case matches, but two spaces between
                                    // the words give three pieces and no match.
                                    if (pieces.Count() == 2 && pieces[0].ToLower() == "entry"
                                        && pieces[1].ToLower() == "number")
                                    {
                                        importing_entry_names = true;
                                    }

                                    // Each field is typed in this order: it is Numeric if
                                    // decimal.TryParse accepts it; otherwise Date-Time if
                                    // DateTime.TryParse accepts it; otherwise Text. So "42" is
                                    // Numeric, and "abc" is Text. With the name column present,
                                    // column 0 becomes the entry name instead of a component.
                                    for (int i = 0; i < DataLineFields.Count(); i++)
                                    {
                                        if (i == 0 & importing_entry_names)
                                        {
                                            new_entry.EntryName = DataLineFields[i];
                                            if (line_number == 2)
                                            {
                                                // With the name column present, ColumnTypes
                                                // index 0 is "Entry Name", so its indexes stay
                                                // aligned with the data columns.
                                                ColumnTypes.Add("Entry Name");
                                            }
                                        }
                                        else
                                        if (!decimal.TryParse(DataLineFields[i], out _) &&
                                            DateTime.TryParse(DataLineFields[i], out DateTime dt_value))
                                        {
                                            if (line_number > 2 &&
                                                ColumnTypes[i] != "Date-Time")
                                            {
                                                MessageBox.Show($"Import Failed: trying to put Date-Time data into " +
                                                    $"{ColumnTypes[i]} column# {i + 1} at line #{line_number} .",
                                                    "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                                                return -1;
                                            }
                                            string name = HeaderLineFields[i];
                                            // The date-time is stored as its Ticks count, under
                                            // the header name of the column.
                                            new_entry.theComponents.Add(new TheDateTime(name, dt_value.Ticks));
                                            ++new_entry.NumberOfComponents;
                                            if (line_number == 2)
                                            {
                                                ColumnTypes.Add("Date-Time");
                                            }
                                        }
                                        else
                                        if (decimal.TryParse(DataLineFields[i], out decimal_value))
                                        {
                                            if (line_number > 2 &&
                                                ColumnTypes[i] != "Numeric")
                                            {
                                                MessageBox.Show($"Import Failed: trying to put Numeric data into " +
                                                    $"{ColumnTypes[i]} column #{i + 1} at line #{line_number} .",
                                                    "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                                                return -1;
                                            }
                                            string name = HeaderLineFields[i];
                                            string units = "";
                                            // Imported numbers carry no units.
                                            new_entry.theComponents.Add(new NumericData(name, decimal_value, units));
                                            ++new_entry.NumberOfComponents;
                                            if (line_number == 2)
                                            {
                                                ColumnTypes.Add("Numeric");
                                            }
                                        }
                                        else
                                        {
                                            if (line_number > 2 &&
                                                ColumnTypes[i] != "Text")
                                            {
                                                MessageBox.Show($"Import Failed: trying to put Text data into " +
                                                    $"{ColumnTypes[i]} column #{i + 1} at line #{line_number} .",
                                                    "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                                                return -1;
                                            }
                                            string name = HeaderLineFields[i];
                                            new_entry.theComponents.Add(new TextData(name, DataLineFields[i]));
                                            ++new_entry.NumberOfComponents;
                                            if (line_number == 2)
                                            {
                                                ColumnTypes.Add("Text");
                                            }
                                        }
                                    }
                                    // The entry is written at the current file position with the
                                    // components gathered above.
                                    StoreAnEntrySimple_1(new_entry);

                                    // Cleared so that the next data line must set it again.
                                    data_line_ready = false;
                                }

                            }  // closes while loop for reading header plus data file...

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Parse errors, type errors and I/O errors all end here with -4, leaving the
                // entries stored so far in place.
                the_text_window.AppendText($"\nGeneral Abort Error during Import operation:\n{ex}\n\n");
                return -4;
            }
            the_text_window.AppendText("\n\n\nFile " + Path.GetFileName(file_path_and_name) + " Imported.  Done.\n\n");
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            import_file.Close();
            return 0;
        }

        /// <summary>
        /// Splits one line into fields, honoring quotes. A field starting with a quote may hold
        /// commas, and two quotes in a row inside it give one literal quote. For example, "a,b",c
        /// yields a,b and c, and "x""y" yields x"y. The method contains no await, so it runs
        /// synchronously.
        /// </summary>
        public async Task<List<string>> ImportCommaCSVParser(List<string> InputLineFields, string input_line,
            TextBox the_text_window)
        {
            InputLineFields.Clear();
            bool newfieldflag = true;
            bool instring = false;
            bool seenOneLiteral = false;
            // Set after each field is added; the next character then resets the per-field state
            // before being handled.
            bool fieldEnded = true;

            string newfield = "";
            foreach (char a in input_line)
            {
                if (fieldEnded)
                {
                    newfield = "";
                    newfieldflag = true;
                    instring = false;
                    seenOneLiteral = false;
                    fieldEnded = false;
                }
                // Leading spaces are skipped only until the first real character of the field, so
                // a space before an opening quote does not stop quoting.
                if (newfieldflag && a == ' ')   // this removes the white space in front of the entry.
                {
                    continue;
                }
                // StreamReader.ReadLine splits lines on both '\r' and '\n', so these checks only
                // fire for lines from other sources. Parsing stops there, and the partial field is
                // still added after the loop.
                if (a == '\r')
                {
                    MessageBox.Show("IMPORT PROBLEM: Carriage Return '\\r' character found unexpectedly.",
                        "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                }
                if (a == '\n')
                {
                    MessageBox.Show("IMPORT PROBLEM: Line Feed '\\n' character found unexpectedly.",
                        "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                }
                // The first kept character decides the field's mode: a comma gives an empty field,
                // a quote starts quoted mode, and anything else begins plain text.
                if (newfieldflag == true)
                {
                    newfieldflag = false;
                    if (a == ',')
                    {
                        InputLineFields.Add("");
                        fieldEnded = true;
                    }
                    else
                    if (a == '"')
                    {
                        instring = true;
                    }
                    else
                    {
                        newfield = newfield + a;
                    }
                }
                else   // this is where the literals start to be evaluated for a newfield
                        if (a == ',')
                {
                    // A comma ends the field outside quotes, or just after a closing quote;
                    // otherwise it is kept as text inside the quoted field.
                    if (!instring || seenOneLiteral)
                    {
                        InputLineFields.Add(newfield);
                        fieldEnded = true;
                    }
                    else
                    {
                        newfield = newfield + ",";
                    }
                    continue;
                }
                else
                if (a == '"')
                {
                    // The first quote marks a possible closing quote; a second one right after it
                    // is kept as one literal quote and clears the mark.
                    if (seenOneLiteral)
                    {
                        seenOneLiteral = false;
                        newfield += '\"';
                    }
                    else
                    {
                        seenOneLiteral = true;
                    }
                    continue;
                }
                else
                {
                    // Any other character clears the quote mark, so text after a closing quote is
                    // appended and quoted mode continues.
                    if (seenOneLiteral)
                        seenOneLiteral = false;
                    newfield += a;
                    continue;
                }
            }
            // The last field is added here because no comma follows it. An empty line, or a comma
            // at the end of the line, yields one empty field.
            InputLineFields.Add(fieldEnded ? "" : newfield);
            return InputLineFields;
        }
        /// <summary>
        /// Stores anEntry through StoreEntryPropagated while the shared stream fields are open on
        /// FilePathAndName. Returns 0, or -3 after showing the exception message.
        /// </summary>
        public async Task<int> WriteEntryToUniverse(Entry anEntry, TextBox the_text_window)
        {
            {
                try
                {
                    using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate,
                        FileAccess.ReadWrite))
                    {
                        using (write_access_1 = new BinaryWriter(stream_1))
                        {
                            // The stored entry from the returned tuple is assigned to the local
                            // parameter only, so the caller's reference is not updated.
                            using (read_access_1 = new BinaryReader(stream_1))
                            {
                                (long _, anEntry) = await StoreEntryPropagated(anEntry,
                                    the_text_window);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is shown here, not the stack trace shown by the
                    // other handlers.
                    MessageBox.Show($"{ex.Message}");
                    return -3;
                }
            }

            return 0;
        }
    }
}
