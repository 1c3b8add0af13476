/*
 * Each command reads records of the Universe file into memory with GatherEntries, filters and
 * orders them with LINQ, and then prints them with PrintEntries, exports them to CSV, or deletes
 * them through DeleteEntriesByNumber and DeleteEntryPropagated2. File lookups such as
 * RetrieveEntryNumber_2A work through the shared stream_1, write_access_1 and read_access_1
 * fields, so callers open those fields in a using block first. GatherEntries opens and disposes
 * its own set, so it finishes, by ToList or by being enumerated, before another block opens the
 * file. Cancel buttons set one of three flags, which the loops read through a Func<bool> while
 * yielding with Task.Delay so the click can arrive. Prompts go through AskForInput, with
 * Utilities.key_control set true for the length of the dialogue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    /// <summary>
    /// The menu commands of MainWindow that search, print and delete Entries. Each one works on
    /// the active Entries of this Universe unless it says otherwise.
    /// </summary>
    partial class Universe
    {
        // Set by the Cancel buttons; each command clears its own flag when it starts.
        private bool basic_search_cancelled = false;
        /// <summary>
        /// Set by CancelBasicSearch2 and read by FastFindSearch.
        /// </summary>
        private bool fast_find_search_cancelled = false;
        /// <summary>
        /// Set by CancelEntryRangeSearch and read between the deletions of EntryRangeDelete.
        /// </summary>
        private bool entry_range_delete_cancelled = false;

        /// <summary>
        /// Modes: 0 Advanced Search, 1 Export Data to file_path_and_name, 2 one Entry
        /// (entryNumber), 3 a range of Entries (entryFrom to entryTo, either way round), 4 Advanced
        /// Delete. Returns 0, -9 when the search terms were cancelled, and -1 on an exception.
        /// </summary>
        public async Task<short> Search(TextBox the_text_window, int mode, string file_path_and_name, long entryNumber, long entryFrom, long entryTo)
        {
            // Every exception from the Advanced Search and export paths ends here with a message
            // and -1.
            try
            {
                // The file is opened here because RetrieveEntryNumber_2A reads through the shared
                // stream fields.
                if (mode == 2)
                {
                    using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    using (write_access_1 = new BinaryWriter(stream_1))
                    using (read_access_1 = new BinaryReader(stream_1))
                    {
                        (bool is_entry_number_found, Entry anEntry, _) = await RetrieveEntryNumber_2A(entryNumber, the_text_window);
                        if (is_entry_number_found)
                        {
                            the_text_window.AppendText($"\n{anEntry}\n");
                        }
                        else
                        {
                            the_text_window.AppendText($"\nEntry No. {entryNumber} is not an Active Entry in the {UniverseName} Universe.\n");
                        }
                    }
                    Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
                    return 0;
                }
                if (mode == 3)
                {
                    // The ends may come in either order; for example, entryFrom 9 and entryTo 4
                    // give lowest 4 and highest 9, and only numbers in 4..9 that are active print,
                    // with no message for gaps.
                    long lowest = Math.Min(entryFrom, entryTo), highest = Math.Max(entryFrom, entryTo);
                    the_text_window.AppendText($"\nEntries No. {lowest} to {highest} in the {UniverseName} Universe:\n");
                    // GatherEntries opens and closes the file itself, so this mode needs no using
                    // block, and nothing can cancel the printing.
                    await PrintEntries(GatherEntries('a').Where(x => x.EntryNumber >= lowest && x.EntryNumber <= highest)
                        .OrderBy(x => x.EntryNumber), the_text_window, () => false);
                    return 0;
                }

                // PopulateSearch fills searchEntry with the lower bounds and
                // search_bounds.UpperBounds with the upper ones. The two dont_search flags start
                // true, so names and Entry numbers are skipped unless the returned search_bounds
                // clears them.
                Entry searchEntry = new Entry();
                PopulateSearchRtns search_bounds = new PopulateSearchRtns
                {
                    UpperBounds = new Entry(),
                    dont_search_names = true,
                    dont_search_entry_nos = true
                };
                search_bounds = await searchEntry.PopulateSearch(search_bounds, the_text_window, mode);
                // -9 is returned without a message and before any file is read.
                if (search_bounds.rtn == -9)
                {
                    return -9;
                }
                // Gathered before anything is written, since deleting and storing append records.
                List<Entry> matching_entries = GatherEntries('a').Where(x => MeetsAdvancedSearch(x, searchEntry, search_bounds))
                    .OrderBy(x => x.EntryNumber).ToList();
                if (mode == 1)
                {
                    // append false, so an existing file at file_path_and_name is overwritten.
                    using (StreamWriter export_file = new StreamWriter(file_path_and_name, false))
                    {
                        // With priorEntry null, the first Entry always writes its header line.
                        Entry priorEntry = null;
                        foreach (Entry anEntry in matching_entries)
                        {
                            // The headers are written again only when they change from one Entry
                            // to the next.
                            if (priorEntry == null || !anEntry.SameSuccessiveDataHeaders(priorEntry, the_text_window))
                            {
                                export_file.WriteLine(anEntry.HeaderToCSV2(the_text_window, file_path_and_name));
                            }
                            export_file.WriteLine(anEntry.DataToCSV2(the_text_window, file_path_and_name));
                            priorEntry = anEntry;
                        }
                    }
                    // The count is written even when zero, in which case the export file is left
                    // empty.
                    the_text_window.AppendText($"\nNumber of Entries exported: {matching_entries.Count}\n");
                }
                else if (mode == 4)
                {
                    // Only the numbers are passed, since each Entry is looked up again before it
                    // is deleted.
                    await DeleteEntriesByNumber(matching_entries.Select(x => x.EntryNumber), the_text_window, () => false);
                }
                else
                {
                    // Mode 0, and any mode other than 1 and 4 that reaches this point, prints the
                    // matches.
                    await PrintEntries(matching_entries, the_text_window, () => false);
                }
                Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
            }
            catch (Exception mye)
            {
                the_text_window.AppendText("Operation Aborted. Error Information: " + mye.Message + "\n");
                Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
                return -1;
            }
            return 0;
        }

        public async Task<short> BasicSearch(TextBox the_text_window, List<SearchTerms> searchList)
        {
            // Cleared here, so a Cancel click from an earlier search does not stop this one.
            basic_search_cancelled = false;
            the_text_window.AppendText($"\nBasic Search of the {UniverseName} Universe:\n");
            // fast_find_only false: each term is tried against the name, the Fast-Find text, the
            // text values and the component names.
            return await SearchByTerms(the_text_window, searchList, false, () => basic_search_cancelled);
        }

        public void CancelBasicSearch()
        {
            basic_search_cancelled = true;
        }

        public async Task<short> FastFindSearch(TextBox the_text_window, List<SearchTerms> searchList)
        {
            fast_find_search_cancelled = false;
            the_text_window.AppendText($"\nFast-Find Search of the {UniverseName} Universe:\n");
            // fast_find_only true: each term is tried against the Fast-Find text alone.
            return await SearchByTerms(the_text_window, searchList, true, () => fast_find_search_cancelled);
        }

        /// <summary>
        /// Sets the Fast-Find flag, so this cancels FastFindSearch, not BasicSearch.
        /// </summary>
        public void CancelBasicSearch2()
        {
            fast_find_search_cancelled = true;
        }

        /// <summary>
        /// Asks for the Fast-Find words and searches the Fast-Find texts for all of them.
        /// </summary>
        public async Task<short> FFSearch(TextBox the_text_window)
        {
            // key_control stays true while AskForInput waits for the typed line, and is cleared
            // after it returns.
            Utilities.key_control = true;
            string search_text = await AskForInput("\nEnter the Fast-Find Search words", the_text_window);
            Utilities.key_control = false;
            // Each space-separated word becomes a text term, and an Entry must contain all of
            // them; "red bolt" needs both "red" and "bolt". Blank input gives an empty list, which
            // SearchByTerms answers with "No Search Terms".
            List<SearchTerms> searchList = search_text.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(x => (SearchTerms)new TextSearchTerm(x)).ToList();
            return await FastFindSearch(the_text_window, searchList);
        }

        /// <summary>
        /// Mode 1 prints every active Entry, mode 2 every deleted record still in the file, i.e.
        /// since the last Defrag.
        /// </summary>
        public async Task<short> PrintAllEntriesInUniverse(short mode, TextBox the_text_window)
        {
            try
            {
                // Deleted records print in file order, so one Entry number can appear several
                // times, once for each record it left behind.
                if (mode == 2)
                {
                    the_text_window.AppendText($"\nDeleted Entries in the {UniverseName} Universe since the last DeFrag:\n");
                    await PrintEntries(GatherEntries('d'), the_text_window, () => false);
                }
                else
                {
                    // Any mode other than 2 prints the active Entries, sorted by number.
                    the_text_window.AppendText($"\nAll Entries in the {UniverseName} Universe:\n");
                    await PrintEntries(GatherEntries('a').OrderBy(x => x.EntryNumber), the_text_window, () => false);
                }
            }
            catch (Exception mye)
            {
                the_text_window.AppendText("Operation Aborted. Error Information: " + mye.Message + "\n");
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Edits and connections append the new record at the end of the file, so the last active
        /// records are the Entries modified last.
        /// </summary>
        public async Task<short> GetLast10ModifiedEntries(TextBox the_text_window)
        {
            the_text_window.AppendText($"\nThe last 10 modified Entries in the {UniverseName} Universe, newest first:\n");
            // This ranks by file order, not by number. Fewer than 10 active records print them
            // all.
            await PrintEntries(GatherEntries('a').AsEnumerable().Reverse().Take(10), the_text_window, () => false);
            return 0;
        }

        public async Task<short> GetLastXEntries(TextBox the_text_window)
        {
            Utilities.key_control = true;
            string number_text = await AskForInput("\nEnter how many of the last Entries to print", the_text_window);
            Utilities.key_control = false;
            // Text that is not an integer, or a negative number, is rejected; 0 is accepted and
            // prints only the count, 0.
            if (!int.TryParse(number_text, out int number_of_entries) || number_of_entries < 0)
            {
                the_text_window.AppendText("Invalid numeric value.\n");
                return -1;
            }
            the_text_window.AppendText($"\nThe last {number_of_entries} Entries in the {UniverseName} Universe:\n");
            try
            {
                // Unlike GetLast10ModifiedEntries, this takes the highest Entry numbers, not the
                // latest records.
                await PrintEntries(GatherEntries('a').OrderByDescending(x => x.EntryNumber).Take(number_of_entries), the_text_window, () => false);
            }
            catch (Exception mye)
            {
                the_text_window.AppendText("Operation Aborted. Error Information: " + mye.Message + "\n");
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Every number in the text, in order; for example "3 bolts, 2.5 mm, -4" gives 3, 2.5 and
        /// -4.
        /// </summary>
        public List<decimal> ParseTextForNumbers(string text, TextBox the_text_window)
        {
            // The pattern is an optional minus, digits, then an optional fraction. "3-4" gives 3
            // and -4, "1,000" gives 1 and 0, and ".5" gives 5. A digit run too large for decimal
            // makes decimal.Parse throw.
            return Regex.Matches(text, @"-?\d+(\.\d+)?").Select(x => decimal.Parse(x.Value, CultureInfo.InvariantCulture)).ToList();
        }

        public async Task<short> DeleteUsingTextBoxInput(TextBox the_text_window, long entryNumber)
        {
            // A single number, with no confirmation and no way to cancel.
            return await DeleteEntriesByNumber([entryNumber], the_text_window, () => false);
        }

        public async Task<short> EntryRangeDelete(long entryFrom, long entryTo, TextBox the_text_window)
        {
            entry_range_delete_cancelled = false;
            try
            {
                // Unlike Search mode 3, the ends are not swapped, so entryFrom above entryTo
                // deletes nothing and reports 0. The list is complete before DeleteEntriesByNumber
                // opens the file.
                List<long> entry_numbers = GatherEntries('a').Select(x => x.EntryNumber)
                    .Where(x => x >= entryFrom && x <= entryTo).Order().ToList();
                // The flag is checked before each deletion, so Entries deleted before a Cancel
                // click stay deleted.
                return await DeleteEntriesByNumber(entry_numbers, the_text_window, () => entry_range_delete_cancelled);
            }
            catch (Exception mye)
            {
                the_text_window.AppendText("Operation Aborted. Error Information: " + mye.Message + "\n");
                return -1;
            }
        }

        /// <summary>
        /// Sets the flag that EntryRangeDelete reads between deletions.
        /// </summary>
        public void CancelEntryRangeSearch()
        {
            entry_range_delete_cancelled = true;
        }

        /// <summary>
        /// Asks for an Entry number and shows that Entry. Mode 'r' replaces it with a new Entry
        /// under the same number; mode 'd' deletes it after asking. Returns 0, or -3 when an
        /// exception is caught.
        /// </summary>
        public async Task<short> ReplaceOrDelete(char mode, TextBox the_text_window)
        {
            long entry_number = 0;
            // Cleared in the finally block, so every return from the dialogue, early or not,
            // releases it.
            Utilities.key_control = true;
            try
            {
                the_text_window.AppendText($"\n{(mode == 'r' ? "Replace" : "Delete")} an Entry in the {UniverseName} Universe.\n");
                // Loops until the input parses as a long; the only way out is a valid number or an
                // exception.
                while (!long.TryParse(await AskForInput("Enter the Entry Number", the_text_window), out entry_number))
                {
                    the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
                }
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                using (write_access_1 = new BinaryWriter(stream_1))
                using (read_access_1 = new BinaryReader(stream_1))
                {
                    (bool is_entry_number_found, Entry anEntry, long entryStatusPosition) = await RetrieveEntryNumber_2A(entry_number, the_text_window);
                    if (!is_entry_number_found)
                    {
                        the_text_window.AppendText($"Entry No. {entry_number} is not an Active Entry in the {UniverseName} Universe.\n");
                        // Returns 0 for a missing Entry too; the finally block still runs.
                        return 0;
                    }
                    the_text_window.AppendText($"\n{anEntry}\n");
                    if (mode == 'r')
                    {
                        Entry replacement = new Entry();
                        // The replacement keeps entry_number, so nothing takes a new number from
                        // the header.
                        await replacement.PopulateDataComponents(entry_number, the_text_window);
                        replacement = await PopulateConnectionComponents(replacement, the_text_window);
                        // The old record is deleted before the replacement is stored. No two
                        // active records then carry entry_number at once, and the connected
                        // Entries lose their old reciprocal components before StoreEntryPropagated
                        // writes new ones.
                        await DeleteEntryPropagated2(anEntry, entryStatusPosition, the_text_window);
                        (_, replacement) = await StoreEntryPropagated(replacement, the_text_window);
                        the_text_window.AppendText($"\nThe Replacement Entry:\n{replacement}\n");
                    }
                    else if (MessageBox.Show($"Delete Entry No. {entry_number}?", "Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        await DeleteEntryPropagated2(anEntry, entryStatusPosition, the_text_window);
                        the_text_window.AppendText($"Entry No. {entry_number} deleted.\n");
                    }
                }
            }
            catch (Exception ex)
            {
                // The whole exception text is shown, not only its message.
                MessageBox.Show($"Database Engine Abort during Replace or Delete Entry: {ex}", "Problem",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return -3;
            }
            finally
            {
                Utilities.key_control = false;
                Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
            }
            return 0;
        }

        /// <summary>
        /// Reads every record of the given status, in file order, and closes the file again.
        /// </summary>
        private List<Entry> GatherEntries(char status)
        {
            List<Entry> gathered_entries = [];
            Entry anEntry = new Entry();
            long entryStatusPosition = 0;
            // Every record, active or deleted, is read into memory before the file closes.
            using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            using (write_access_1 = new BinaryWriter(stream_1))
            using (read_access_1 = new BinaryReader(stream_1))
            {
                // Skips the DVIS string and the next-number field, so reading starts at the first
                // record.
                GoToStartOfEntries();
                // RetrieveAnEntry_2 creates a new Entry for each record, so the list never holds
                // one object twice.
                while (RetrieveAnEntry_2(ref anEntry, ref entryStatusPosition) != -1)
                {
                    // Only records whose Status equals the argument, 'a' or 'd' at the call sites,
                    // are kept.
                    if (anEntry.Status == status)
                    {
                        gathered_entries.Add(anEntry);
                    }
                }
            }
            return gathered_entries;
        }

        /// <summary>
        /// Prints each Entry and then their count, yielding now and then so that a Cancel click
        /// can be handled.
        /// </summary>
        private static async Task<long> PrintEntries(IEnumerable<Entry> entries, TextBox the_text_window, Func<bool> cancelled)
        {
            long number_printed = 0;
            foreach (Entry anEntry in entries)
            {
                // Yields before the 1st, 101st, 201st and later Entry. A lazy filter such as the
                // one in SearchByTerms can scan many records between two yields.
                if (number_printed % 100 == 0)
                {
                    await Task.Delay(1);
                }
                // Checked before printing, so the count covers only the Entries printed before the
                // Cancel.
                if (cancelled())
                {
                    the_text_window.AppendText("\nSearch cancelled.\n");
                    break;
                }
                the_text_window.AppendText($"\n{anEntry}\n");
                number_printed++;
            }
            // The count is printed after a cancel too.
            the_text_window.AppendText($"\nNumber of Entries found: {number_printed}\n");
            Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
            return number_printed;
        }

        /// <summary>
        /// Deletes each active Entry of the numbers with DeleteEntryPropagated2. Each one is looked
        /// up again first, since deleting an Entry stores its connected Entries anew.
        /// </summary>
        private async Task<short> DeleteEntriesByNumber(IEnumerable<long> entry_numbers, TextBox the_text_window, Func<bool> cancelled)
        {
            long number_deleted = 0;
            try
            {
                // One file handle serves every lookup and deletion in the loop.
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                using (write_access_1 = new BinaryWriter(stream_1))
                using (read_access_1 = new BinaryReader(stream_1))
                {
                    foreach (long entry_number in entry_numbers)
                    {
                        // Yields before every number, since each deletion can rewrite several
                        // connected Entries.
                        await Task.Delay(1);
                        if (cancelled())
                        {
                            the_text_window.AppendText("\nDelete cancelled.\n");
                            break;
                        }
                        (bool is_entry_number_found, Entry anEntry, long entryStatusPosition) = await RetrieveEntryNumber_2A(entry_number, the_text_window);
                        // A number that is not active, for example a duplicate deleted earlier in
                        // the same list, is reported and skipped.
                        if (!is_entry_number_found)
                        {
                            the_text_window.AppendText($"\nEntry No. {entry_number} is not an Active Entry in the {UniverseName} Universe.\n");
                            continue;
                        }
                        await DeleteEntryPropagated2(anEntry, entryStatusPosition, the_text_window);
                        the_text_window.AppendText($"Entry No. {entry_number} deleted.\n");
                        number_deleted++;
                    }
                }
            }
            catch (Exception mye)
            {
                // Deletions made before the exception stay in the file, and the deleted count is
                // not printed.
                the_text_window.AppendText("Operation Aborted. Error Information: " + mye.Message + "\n");
                return -1;
            }
            the_text_window.AppendText($"\nNumber of Entries deleted: {number_deleted}\n");
            Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
            return 0;
        }

        private async Task<short> SearchByTerms(TextBox the_text_window, List<SearchTerms> searchList, bool fast_find_only, Func<bool> cancelled)
        {
            // Returns 1, not 0, so callers can tell that nothing was searched.
            if (searchList.Count == 0)
            {
                the_text_window.AppendText("No Search Terms were entered.\n");
                return 1;
            }
            try
            {
                // The Where is lazy, so terms are tested while PrintEntries iterates. Its
                // exceptions, such as a failed number parse, are still caught below. Every term
                // must match.
                await PrintEntries(GatherEntries('a').OrderBy(x => x.EntryNumber)
                    .Where(x => searchList.All(term => MeetsSearchTerm(x, term, fast_find_only))), the_text_window, cancelled);
            }
            catch (Exception mye)
            {
                the_text_window.AppendText("Operation Aborted. Error Information: " + mye.Message + "\n");
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// With fast_find_only the term is matched against the Fast-Find text alone: its numbers,
        /// its M/d/yyyy dates and its words.
        /// </summary>
        private bool MeetsSearchTerm(Entry anEntry, SearchTerms term, bool fast_find_only)
        {
            switch (term)
            {
                case NumericSearchTerm numeric_term:
                    // Fast-Find numbers come from the text itself; otherwise only NumericData
                    // components count, and their units are not compared.
                    IEnumerable<decimal> numbers = fast_find_only ? ParseTextForNumbers(anEntry.FastFind, null)
                        : anEntry.theComponents.OfType<NumericData>().Select(x => x.NumericValue);
                    // The bounds are inclusive and may come in either order; 10 and 5 give the
                    // range 5..10.
                    return numbers.Any(x => x >= Math.Min(numeric_term.NumericLower, numeric_term.NumericUpper)
                        && x <= Math.Max(numeric_term.NumericLower, numeric_term.NumericUpper));
                case DateTimeSearchTerm date_term:
                    IEnumerable<DateTime> dates = fast_find_only
                        ? Regex.Matches(anEntry.FastFind, @"\d{1,2}/\d{1,2}/\d{4}")
                            .Select(x => DateTime.TryParseExact(x.Value, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day) ? day : DateTime.MinValue)
                        : anEntry.theComponents.OfType<TheDateTime>().Select(x => new DateTime(x.DateTimeTicks));
                    // Only the calendar day is compared, and the bounds are not swapped, so From
                    // later than To matches nothing.
                    return dates.Any(x => x.Date >= new DateTime(date_term.DateTimeTicksFrom).Date && x.Date <= new DateTime(date_term.DateTimeTicksTo).Date);
                case TextSearchTerm text_term:
                    IEnumerable<string> texts = fast_find_only ? [anEntry.FastFind]
                        : [anEntry.EntryName, anEntry.FastFind, .. anEntry.theComponents.OfType<TextData>().Select(x => x.TextValue),
                            .. anEntry.theComponents.Select(x => x.ComponentName)];
                    // A case-insensitive substring test against any one of the texts is enough.
                    return texts.Any(x => x.Contains(text_term.TextContent, StringComparison.OrdinalIgnoreCase));
                case EntryNumberSearchTerm entry_number_term:
                    // Inclusive bounds, not swapped.
                    return anEntry.EntryNumber >= entry_number_term.EntryNumberLower && anEntry.EntryNumber <= entry_number_term.EntryNumberHigher;
            }
            // A term of any other type fails, which fails the whole Entry under All.
            return false;
        }

        /// <summary>
        /// An Entry meets an Advanced Search when it meets every term that PopulateSearch gathered:
        /// for each component term i, searchEntry's component i is the lower bound and
        /// UpperBounds' component i the upper one. "~" stands for any name or units.
        /// </summary>
        private static bool MeetsAdvancedSearch(Entry anEntry, Entry searchEntry, PopulateSearchRtns search_bounds)
        {
            // When enabled, the number must lie in
            // searchEntry.EntryNumber..UpperBounds.EntryNumber, inclusive.
            if (!search_bounds.dont_search_entry_nos &&
                (anEntry.EntryNumber < searchEntry.EntryNumber || anEntry.EntryNumber > search_bounds.UpperBounds.EntryNumber))
            {
                return false;
            }
            if (!search_bounds.dont_search_names && !anEntry.EntryName.Contains(searchEntry.EntryName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            // UpperBounds must have a component at every index of searchEntry. Each term may be
            // met by a different component, and one component may meet several terms.
            for (int i = 0; i < searchEntry.theComponents.Count; i++)
            {
                Components lower = searchEntry.theComponents[i], upper = search_bounds.UpperBounds.theComponents[i];
                // Numbers need the inclusive range and matching units, text needs only the lower
                // bound as a substring, and dates compare full ticks. A type mismatch or a
                // ConnectionData fails. For example, term "length" 2..5 "mm" is met by "Length" 3
                // "mm", but not by "Length" 3 "cm".
                if (!anEntry.theComponents.Any(x => ContainsOrAny(x.ComponentName, lower.ComponentName) && (x, lower, upper) switch
                {
                    (NumericData value, NumericData low, NumericData high) => value.NumericValue >= low.NumericValue
                        && value.NumericValue <= high.NumericValue && ContainsOrAny(value.Units, low.Units),
                    (TextData value, TextData low, _) => value.TextValue.Contains(low.TextValue, StringComparison.OrdinalIgnoreCase),
                    (TheDateTime value, TheDateTime low, TheDateTime high) => value.DateTimeTicks >= low.DateTimeTicks
                        && value.DateTimeTicks <= high.DateTimeTicks,
                    _ => false
                }))
                {
                    return false;
                }
            }
            // With no component terms and both flags left true, every Entry matches.
            return true;
        }

        private static bool ContainsOrAny(string text, string searched)
        {
            // Only the exact string "~" acts as the wildcard. Anything else is a case-insensitive
            // substring test.
            return searched == "~" || text.Contains(searched, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Shows the prompt and waits for the line typed after it. The caller sets
        /// Utilities.key_control around the whole dialogue.
        /// </summary>
        private static async Task<string> AskForInput(string prompt, TextBox the_text_window)
        {
            the_text_window.AppendText(prompt + Command_Processor.the_cursor);
            // Records the line where the prompt ends so that the typed input can be found after
            // it.
            Utilities.last_line_number = the_text_window.LineCount - 1;
            Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
            await Command_Processor.command_receiver(the_text_window);
            // Returns whatever command_receiver left in the shared Command_Processor.the_input.
            return Command_Processor.the_input;
        }
    }
}
