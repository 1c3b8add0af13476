/*
 * Edits, compacts, imports into and writes entries to a Universe held in a binary file, using a
 * WPF TextBox as both the console output and, through Command_Processor, the prompt input. The
 * edit, import and write paths open the Universe file and assign the stream, writer and reader to
 * the shared class fields stream_1, write_access_1 and read_access_1, then call the storage
 * helpers while those using blocks are still open. Defrag instead calls stream_create and
 * stream_close_free_up and copies active entries into a fresh file that replaces the old one. The
 * CSV import reads a header line and then one Entry per data line, with ImportCommaCSVParser
 * splitting each line into fields. Results are status numbers: 0 for normal completion and
 * negative values for the different aborts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows; // Required for MessageBox under .NET 10 WPF
using System.Windows.Controls; // Required for TextBox under .NET 10 WPF


namespace Garredex
{
    partial class Universe
    {   // Start class Universe

        // ************************************************************************

        public async Task<short> EditAnEntry(TextBox the_text_window)
        {
            // This function Edits an Entry
            //
            // return -3 for general error.
            // return 0 for normal completion.

            long entryStatusPosition = 0;

            // Holds the entry as read from the file; it stays unchanged so that the old record can
            // be deleted after editing.
            Entry EntryToEdit = new();
            // Working copy that the menu actions change; it is later stored in place of
            // EntryToEdit.
            Entry EditedEntry = new();

            the_text_window.AppendText("\n"
            + "Edit an Entry in the "
            + UniverseName + " Universe."
            + "\n");

            the_text_window.Focus();

            // A zero-length selection at the end of the text puts the caret after the last
            // character, so the next output or typing lands there; this pairing with Focus recurs
            // after most writes.
            the_text_window.Select(the_text_window.Text.Length, 0);

            try
            {
                long entryNumberToEdit = 0;

                // OpenOrCreate makes an empty file if none exists. Because the stream, writer and
                // reader are held in class fields, the retrieve, delete and store calls below can
                // use the same open file. The nested using blocks dispose all three on every exit,
                // including the early returns.
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {

                    using (write_access_1 = new BinaryWriter(stream_1))
                    {

                        using (read_access_1 = new BinaryReader(stream_1))
                        {


                            // Target of the retry jumps after bad input or a not-active entry;
                            // they all stay inside the using blocks, so the file stays open while
                            // the user re-enters a number.
                            GetEntryNumberTag:  // goto tag for Get Entry Number

                            the_text_window.Focus();

                            the_text_window.Select(the_text_window.Text.Length, 0);

                            the_text_window.AppendText("Enter the Entry Number of the Entry to edit." + Command_Processor.the_cursor);

                            // Records the index of the line holding the prompt in the shared
                            // Utilities field before waiting for input.
                            Utilities.last_line_number = the_text_window.LineCount - 1;

                            await Command_Processor.command_receiver(the_text_window);

                            string dt = Command_Processor.the_input;

                            try
                            {

                                // Convert.ToInt64 throws on text such as "12abc" or an empty reply
                                // (FormatException) and on values beyond the long range
                                // (OverflowException); both reach the catch and reprompt.
                                entryNumberToEdit = Convert.ToInt64(dt);

                            }
                            catch (Exception)
                            {
                                the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");

                                the_text_window.Focus();

                                the_text_window.Select(the_text_window.Text.Length, 0);

                                goto GetEntryNumberTag;

                            }


                            // Fills EntryToEdit and entryStatusPosition by reference; that
                            // position is what DeleteEntryPropagated2 later uses to remove the old
                            // record. A false result is reported to the user as the entry not
                            // being active.
                            bool retrieve_result = RetrieveEntryNumber_2(entryNumberToEdit, ref EntryToEdit, ref entryStatusPosition);

                            if (retrieve_result == false)
                            {
                                MessageBoxResult query_result;

                                query_result = MessageBox.Show($"Entry {entryNumberToEdit} is not active in the {UniverseName} Universe. Try another Entry Number?", "Confirmation",
                                                 MessageBoxButton.YesNo);

                                // Yes loops back to ask for another number; No ends the operation
                                // with status 0, and nothing is changed in the file.
                                if (query_result == MessageBoxResult.Yes)
                                {
                                    the_text_window.AppendText("\n");

                                    goto GetEntryNumberTag;

                                }
                                else
                                {
                                    the_text_window.AppendText("\nEdit Entry function done.\n");

                                    the_text_window.Focus();

                                    the_text_window.Select(the_text_window.Text.Length, 0);

                                    return 0;
                                }

                            }

                            the_text_window.AppendText("\n"
                            + EntryToEdit?.ToString()
                            + "\n");

                            the_text_window.Focus();

                            the_text_window.Select(the_text_window.Text.Length, 0);

                            // The copy is made before any menu action, so EntryToEdit still
                            // describes the record on disk when it is deleted.
                            EditedEntry.EntryCopy_II(EntryToEdit);

                            // Starts as any value other than 'q' so that the menu loop runs at
                            // least once.
                            char input_control = 'x';

                            while (input_control != 'q')
                            {

                                the_text_window.AppendText(
                                "Enter:\n"
                                + "n to change the Entry Name" + "\n"
                                + "f to change the Fast-Find text" + "\n"
                                + "a to add a Component" + "\n"
                                + "d to delete a Component" + "\n"
                                + "h for help" + "\n"
                                + "q to quit" + "\n"
                                + "Enter Choice" + Command_Processor.the_cursor);

                                Utilities.last_line_number = the_text_window.LineCount - 1;

                                the_text_window.Focus();

                                the_text_window.Select(the_text_window.Text.Length, 0);

                                await Command_Processor.command_receiver(the_text_window);

                                // An empty reply only prints a newline and shows the menu again,
                                // leaving input_control as it was.
                                if (Command_Processor.the_input == "")
                                {

                                    the_text_window.AppendText("\n");

                                    continue;

                                }
                                else
                                {

                                    // Only the first character is used, so "Quit" lowercases to
                                    // 'q' and ends the loop, and "name" selects 'n'.
                                    input_control = Command_Processor.the_input[0];

                                    input_control = Char.ToLower(input_control);

                                    switch (input_control)
                                    {
                                        case 'n':
                                            // Change Entry Name {main menu}

                                            await EditedEntry.EnterEntryName(the_text_window);

                                            break;

                                        case 'f':
                                            await EditedEntry.EnterFastFind(the_text_window);
                                            break;

                                        case 'a':
                                            // Adding first collects data components on the working
                                            // copy, then connection components.
                                            // PopulateConnectionComponents returns an Entry that
                                            // replaces the local EditedEntry reference.
                                            await EditedEntry.PopulateDataComponents_II(the_text_window);


                                            // Add Connection Components {main menu}
                                            EditedEntry = await PopulateConnectionComponents(EditedEntry, the_text_window);

                                            break;

                                        case 'd':
                                            // Delete a Component {main menu}

                                            await EditedEntry.DeleteComponent(the_text_window);
                                            break;

                                        case 'h':
                                            // Help {main menu}

                                            MessageBox.Show("To change a Component, delete the Component that you want to change" +
                                            " by referencing it with the number which appears to the" +
                                            " left of the Component in the Entry Components listing, and then add a new Component" +
                                            " with the desired changes.", "Help", MessageBoxButton.OK, MessageBoxImage.Information);

                                            break;

                                        case 'q':

                                            the_text_window.AppendText("Entry Edit Operation done.\n"
                                            + "\n");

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



                            // Reached only after 'q'. The old entry is then deleted and the edited
                            // one stored, even when no menu action changed anything.
                            Utilities.last_line_number = the_text_window.LineCount - 1;

                            // Replace the old Entry with the Edited Entry, propagating the change to the connections.

                            await DeleteEntryPropagated2(EntryToEdit, entryStatusPosition, the_text_window);

                            (int storage_result1, EditedEntry) = await StoreEntryPropagated(EditedEntry, the_text_window);

                            // Prints the entry returned by StoreEntryPropagated rather than the
                            // copy that was passed in.
                            the_text_window.AppendText($"\nThe Edited Entry:\n{EditedEntry}\n");

                            the_text_window.Focus();

                            the_text_window.Select(the_text_window.Text.Length, 0);

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // Any exception from reading, editing, deleting or storing lands here. The full
                // exception text, with its stack trace, is shown, and the method returns -3.
                MessageBox.Show($"Database Engine Abort during Edit Entry: {ex}",
                                    "Problem", MessageBoxButton.OK,
                                    MessageBoxImage.Warning);

                return -3;
            }

            the_text_window.AppendText("\n"
            + "End of the Edit Entry operation." + "\n"); ;

            the_text_window.Focus();

            the_text_window.Select(the_text_window.Text.Length, 0);

            return 0;
        }

        // ************************************************************************

        public short Defrag(ref Universe UniverseToDefrag, TextBox the_text_window)
        {
            // Receives a position from each RetrieveAnEntry_2 call; the loop only needs the entry
            // itself.
            long e = 0;

            Entry EntryToTransfer = new();

            // Create a temp file
            try
            {

                // The current instance becomes the compacted Universe, created at
                // defrag_file_name. A negative result from Create returns -1, and an exception
                // returns -2, before either file is opened.
                if (Create(1, defrag_file_name) < 0)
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

                // Opens streams on both files: this instance is written and UniverseToDefrag is
                // read.
                stream_create();

                UniverseToDefrag.stream_create();

                // The new header carries the source Universe's NextEntryNumber, so entry numbers
                // handed out after compaction keep counting from where the old file stopped rather
                // than reusing numbers.
                WriteUniverseHeader(DVIS, UniverseToDefrag.NextEntryNumber);

                UniverseToDefrag.GoToStartOfEntries();

                // Both files are positioned past their headers, so reading starts at the first
                // stored entry and writing starts right after the new header.
                GoToStartOfEntries();

                // RetrieveAnEntry_2 returns -1 at the end of the entries, which ends the copy
                // loop.
                while (UniverseToDefrag.RetrieveAnEntry_2(ref EntryToTransfer, ref e) != -1)
                {
                    // Only entries with status 'a' are copied; entries with any other status are
                    // dropped, which is what shrinks the file.
                    if (EntryToTransfer.Status == 'a')
                    {
                        StoreAnEntrySimple_1(EntryToTransfer);
                    }

                }

                // Both streams are closed before the file operations, since the original file is
                // deleted and replaced next.
                UniverseToDefrag.stream_close_free_up();

                stream_close_free_up();

                // The original file is deleted first because File.Move does not overwrite an
                // existing target here. The compacted file is then renamed to the original path,
                // so callers keep using the same file name.
                File.Delete(UniverseToDefrag.FilePathAndName);

                File.Move(defrag_file_name, UniverseToDefrag.FilePathAndName);

                File.Delete(defrag_file_name);

            }
            catch (Exception ex)
            {
                // Closes both streams before reporting, and returns -3. The original file is
                // deleted only after the copy loop has finished, so a failure during the loop
                // happens before that deletion.
                UniverseToDefrag.stream_close_free_up();

                stream_close_free_up();

                the_text_window.AppendText("Problem during DeFrag Universe operation.\n"
                                + "MAY BE A CORRUPTED UNIVERSE FILE.\n"
                                + $"{ex}\n");

                return -3;
            }

            return 0;  // normal operation
        }

        // ##############################################################
        public async Task<int> ImportData_IV(string file_path_and_name, TextBox the_text_window)
        {
            List<string> HeaderLineFields = new();

            List<string> DataLineFields = new();

            List<string> InputLineFields = new();

            List<string> TagStmt = new();

            // Type of each column ("Entry Name", "Date-Time", "Numeric" or "Text"), fixed by the
            // first data line and enforced on every later line.
            List<string> ColumnTypes = new();

            // Once set by an "Entry Number" heading it stays true for the rest of the import.
            bool importing_entry_names = false;

            String? input_line;

            decimal numeric_data = 0.0M;

            bool data_line_ready = false;

            using StreamReader import_file = new(file_path_and_name);
            // Read all lines from the file and get a count
            int total_lines = File.ReadLines(file_path_and_name).Count();

            long line_number = 0;

            // #######################################################
            try
            {
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))

                {

                    using (write_access_1 = new BinaryWriter(stream_1))

                    {

                        using (read_access_1 = new BinaryReader(stream_1))

                        {

                            // ############################################################
                            input_line = "";

                            the_text_window.AppendText("\n"
                               + "\n"
                           + $"Importing File {Path.GetFileName(file_path_and_name)} with {total_lines - 1} lines.  \n");

                            the_text_window.AppendText("\n"
                           + "Working on It ---->");

                            the_text_window.Focus();

                            the_text_window.Select(the_text_window.Text.Length, 0);

                            the_text_window.AppendText("\n\nPrinting out the import file contents....\n\n");

                            // Read lines from the file until the end of the file is reached.
                            while (true)
                            {
                                line_number++;

                                input_line = import_file.ReadLine();

                                if (input_line == null)
                                {
                                    if (line_number != 1)
                                    {
                                        break;
                                    }

                                    MessageBox.Show("Missing Header Line at beginning of file.", "Abort", MessageBoxButton.OK,
                                       MessageBoxImage.Warning);

                                    return -1;
                                }

                                // Every 100000 lines the loop awaits a short delay, which lets the
                                // UI thread update the text box, and appends a "  >" progress
                                // mark.
                                if ((line_number % 100000) == 0)
                                {

                                    await Task.Delay(1);

                                    if ((line_number % 100000) == 0)
                                    {

                                        the_text_window.AppendText("  >");

                                    }

                                    the_text_window.Focus();

                                    the_text_window.Select(the_text_window.Text.Length, 0);

                                }

                                InputLineFields.Clear();

                                // The parser always yields at least one field, even for an empty
                                // line, so every data line counts as ready.
                                InputLineFields = await ImportCommaCSVParser(InputLineFields, input_line, the_text_window);

                                // remove blank space surronding the input fields
                                for (int i = 0; i < InputLineFields.Count; i++)
                                {

                                    // Trim(' ') removes only spaces; tabs and other whitespace
                                    // stay in the field.
                                    InputLineFields[i] = InputLineFields[i].Trim(' ');

                                }

                                // The first line is kept only as headings and creates no entry.
                                if (line_number == 1)
                                {

                                    // Copy the Header Line fields into a list.  They become the Compound Tags of the Data Components

                                    HeaderLineFields.Clear();

                                    for (int i = 0; i < InputLineFields.Count(); i++)
                                    {

                                        HeaderLineFields.Add(InputLineFields[i]);

                                    }

                                }
                                else
                                {

                                    // Copy a Line of Data, which are individual Data Components inserted into an Entry
                                    // When a Data Line is found, it is time to begin making an Entry.

                                    DataLineFields.Clear();

                                    for (int i = 0; i < InputLineFields.Count(); i++)
                                    {

                                        DataLineFields.Add(InputLineFields[i]);

                                        // data_line_ready is set only when a data line has at least one
                                        // field, and it is cleared after each stored entry.
                                        // Because of this the header line itself never creates an
                                        // entry.
                                        data_line_ready = true;

                                    }

                                }

                                if (data_line_ready)
                                {

                                    Entry DataEntry = new();

                                    // Column counts must match line by line. For example, a header
                                    // with 3 fields and a data line with 2 returns -1. Entries
                                    // from earlier lines are already stored by then and remain in
                                    // the file.
                                    if (HeaderLineFields.Count() != DataLineFields.Count())
                                    {
                                        MessageBox.Show(
                                        $"Invalid Data Line or Header Line at line # {line_number} . The number of fields in the Header Line {HeaderLineFields.Count()} must = the number of fields in the Data Line {DataLineFields.Count()}.",
                                        "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);

                                        return -1;
                                    }

                                    // Each data line gets a fresh entry number from the Universe.
                                    DataEntry.EntryNumber = GetNewEntryNumber();

                                    DataEntry.EntryName = "";

                                    DataEntry.FastFind = "";

                                    // Process the Headings
                                    TagStmt = HeaderLineFields[0].Split(' ').ToList();
                                    // Because the first heading is split on single spaces, "Entry
                                    // Number" with two spaces yields three pieces and is not taken
                                    // as the entry-name column.
                                    for (int i = 0; i < TagStmt.Count(); i++)
                                    {

                                        TagStmt[i] = TagStmt[i].Trim(' ');

                                    }

                                    // If the first header field is "Entry Number", then the first data field is used as the Entry Name

                                    if (TagStmt.Count() == 2 && TagStmt[0].ToLower() == "entry" && TagStmt[1].ToLower() == "number")
                                    {
                                        importing_entry_names = true;
                                    }

                                    for (int i = 0; i < DataLineFields.Count; i++)
                                    {

                                        // When entry names are imported, column 0 becomes the
                                        // EntryName and adds no component, so NumberOfComponents
                                        // counts only the other columns.
                                        if (i == 0 & importing_entry_names)
                                        {

                                            DataEntry.EntryName = DataLineFields[i];

                                            // Column 0 keeps its place in ColumnTypes, so the
                                            // types stay aligned with the data columns.
                                            if (line_number == 2)
                                            {
                                                ColumnTypes.Add("Entry Name");
                                            }

                                        }
                                        else if (!decimal.TryParse(DataLineFields[i], out _) && DateTime.TryParse(DataLineFields[i], out DateTime dt))
                                        {

                                            if (line_number > 2 && ColumnTypes[i] != "Date-Time")
                                            {
                                                MessageBox.Show($"Import Failed: trying to put Date-Time data into {ColumnTypes[i]} column# {i + 1} at line #{line_number} .", "Abort", MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);

                                                return -1;
                                            }

                                            var compound_tag = HeaderLineFields[i];

                                            // The value is stored as its tick count together with
                                            // the column heading as its compound tag.
                                            DataEntry.theComponents.Add(new TheDateTime(compound_tag, dt.Ticks));
                                            DataEntry.NumberOfComponents++;

                                            if (line_number == 2)
                                            {
                                                ColumnTypes.Add("Date-Time");
                                            }

                                        }
                                        else if (decimal.TryParse(DataLineFields[i], out numeric_data))
                                        {

                                            // Decimal parsing is tried before the date test
                                            // excludes it, so a value such as 3.5 that
                                            // DateTime.TryParse might also accept is classed as
                                            // Numeric.
                                            if (line_number > 2 && ColumnTypes[i] != "Numeric")
                                            {
                                                MessageBox.Show($"Import Failed: trying to put Numeric data into {ColumnTypes[i]} column #{i + 1} at line #{line_number} .", "Abort", MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);

                                                return -1;
                                            }

                                            var compound_tag = HeaderLineFields[i];

                                            string notes = "";

                                            DataEntry.theComponents.Add(new NumericData(compound_tag, numeric_data, notes));
                                            DataEntry.NumberOfComponents++;

                                            if (line_number == 2)
                                            {
                                                ColumnTypes.Add("Numeric");
                                            }


                                        }
                                        else
                                        {

                                            // Empty fields parse as neither decimal nor date, so
                                            // they fall into this branch and make a column Text.
                                            if (line_number > 2 && ColumnTypes[i] != "Text")
                                            {
                                                MessageBox.Show($"Import Failed: trying to put Text data into {ColumnTypes[i]} column #{i + 1} at line #{line_number} .", "Abort", MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);

                                                return -1;
                                            }

                                            var compound_tag = HeaderLineFields[i];

                                            DataEntry.theComponents.Add(new TextData(compound_tag, DataLineFields[i]));
                                            DataEntry.NumberOfComponents++;

                                            if (line_number == 2)
                                            {
                                                ColumnTypes.Add("Text");
                                            }

                                        }
                                    }

                                    // Each entry is written before the next line is read, so the
                                    // file grows row by row.
                                    StoreAnEntrySimple_1(DataEntry);

                                    // Cleared so that the next iteration creates an entry only if
                                    // another data line is read.
                                    data_line_ready = false;
                                }
                            }

                        }

                    }

                }

            }
            catch (Exception ex)
            {

                // Any exception inside the file block ends the import with -4; entries already
                // stored stay in the file.
                the_text_window.AppendText(
                        $"\n"
                    + $"General Abort Error during Import operation:\n{ex}\n"
                    + $"\n");

                return -4;

            }

            the_text_window.AppendText(
                            "\n"
                            + "\n"
                            + "\n"
                            + $"File {Path.GetFileName(file_path_and_name)} Imported.  Done."
                            + "\n"
                            + "\n");

            the_text_window.Focus();

            the_text_window.Select(the_text_window.Text.Length, 0);

            // The using declaration would also dispose the reader at method exit; this closes it
            // before the return.
            import_file.Close();

            return 0;
        }

        //#######################################################
        public async Task<List<string>> ImportCommaCSVParser(List<string> InputLineFields, string input_line, TextBox the_text_window)
        {

            // ############################################

            InputLineFields.Clear();

            // start_of_line marks the start of the current field, parsing_quote marks a field that
            // opened with a quote, go_quote_found marks a quote just seen inside a field, and
            // add_field_flag asks for the state to be reset before the next character.
            bool start_of_line = true,
                parsing_quote = false,
                go_quote_found = false,
                add_field_flag = true;

            string word = "";

            foreach (char c in input_line)
            {

                // Runs on the first character and after every field is emitted, so each field
                // starts with an empty word and cleared quote state.
                if (add_field_flag)
                {
                    word = "";

                    start_of_line = true;
                    go_quote_found = false;
                    parsing_quote = false;

                    add_field_flag = false;
                }

                // Leading spaces of a field are skipped, so " a" becomes "a"; trailing spaces are
                // kept and are trimmed by the caller.
                if (start_of_line && c == ' ')
                {
                    continue;
                }

                // Either line-break character stops parsing the line; the partial word gathered so
                // far is still added after the loop.
                if (c == '\r')
                {
                    MessageBox.Show("IMPORT PROBLEM: Carriage Return '\\r' character found unexpectedly.",
                        "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;

                }
                if (c == '\n')
                {
                    MessageBox.Show("IMPORT PROBLEM: Line Feed '\\n' character found unexpectedly.",
                        "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;

                }

                if (start_of_line)
                {
                    start_of_line = false;

                    // A comma as the first character of a field emits an empty field, so "a,,b"
                    // gives "a", "", "b".
                    if (c == ',')
                    {
                        InputLineFields.Add("");
                        add_field_flag = true;
                    }
                    else if (c == '"')
                    {
                        // The opening quote is not stored in the word.
                        parsing_quote = true;
                    }
                    else
                    {
                        word += c;
                    }
                }
                else // start of line is false
                {
                    if (c == ',')
                    {
                        // Inside a quoted field, a comma ends the field only right after a quote.
                        // For "a, b",c the first comma is kept as text, giving the fields "a, b"
                        // and "c".
                        if (parsing_quote)
                        {
                            // Check if previous char was a closing quote

                            if (go_quote_found)
                            {
                                InputLineFields.Add(word);
                                add_field_flag = true;
                            }
                            else
                            {
                                word = word + ",";
                            }
                        }
                        else
                        {
                            InputLineFields.Add(word);
                            add_field_flag = true;
                        }

                        continue;
                    }
                    else if (c == '"')
                    {
                        // Two quotes in a row become one literal quote: the first sets
                        // go_quote_found and the second appends the quote and clears the flag. A
                        // single closing quote is never stored.
                        if (go_quote_found)
                        {
                            go_quote_found = false;
                            word = word + "\"";
                        }
                        else
                        {
                            go_quote_found = true;
                        }
                    }
                    else
                    {
                        // Any other character clears go_quote_found. So for "ab"c,d the comma
                        // after c is kept inside the quoted field, and the whole line is the
                        // single field abc,d.
                        if (go_quote_found)
                        {
                            go_quote_found = false;
                        }
                        word = word + c;
                    }
                }
            }

            // Add last word (empty when the line ends with a comma)
            InputLineFields.Add(add_field_flag ? "" : word);

            // Returns the same list object the caller passed in, now refilled.
            return InputLineFields;

        }   // import csv parser



        /// <summary>
        /// Opens the Universe file and stores one entry through StoreEntryPropagated, returning 0
        /// or, after a message box, -3. The Entry returned by the store replaces only the local
        /// parameter, so the caller's reference is unchanged.
        /// </summary>
        public async Task<int> WriteEntryToUniverse(Entry anEntry, TextBox the_text_window)
        {
            var entry_number = anEntry.EntryNumber;

            try
            {

                // The stream, writer and reader are again assigned to the class fields, so
                // StoreEntryPropagated can use the open file; all three are disposed when the
                // blocks end.
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {

                    using (write_access_1 = new BinaryWriter(stream_1))
                    {

                        using (read_access_1 = new BinaryReader(stream_1))
                        {

                            (int storage_result2, anEntry) = await StoreEntryPropagated(anEntry, the_text_window);

                        }

                    }

                }
            }
            catch (Exception ex)
            {

                // Shows only the exception message, without the stack trace, before returning -3.
                MessageBox.Show(ex.Message);

                return -3;
            }

            return 0; // normal exit
        }

    }   // End class Universe
}
