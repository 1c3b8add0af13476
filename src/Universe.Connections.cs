/*
 * Builds, stores and displays the links between numbered Entries of a Universe kept in one binary
 * file. AddEntryToUniverse and the two connection getters open that file into the shared stream_1,
 * write_access_1 and read_access_1 fields. The other methods here read or write through those
 * fields, so they must run inside one of those open blocks. A new Entry gets its connection
 * components from PopulateConnectionComponents; StoreEntryPropagated then adds a mirrored
 * component to each connected Entry and appends the new Entry to the end of the file.
 * DisplayEntryConnectionsA turns one connection type of an Entry into text for the getters, and
 * every prompt waits on the shared Command_Processor input one answer at a time.
 */
using System.Text;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows;
using System;
using System.IO;
using System.Threading.Tasks;



namespace Garredex
{
    internal partial class Universe
    {

        /// <summary>
        /// Builds the text for one connection type of theEntry: a header naming the Entry, then for
        /// each matching connection a line describing it followed by the connected Entry's own
        /// text, fetched from the open file. The text window is passed through only so the
        /// retrieval call can use it. Output is returned rather than written, so callers decide
        /// where it goes.
        /// </summary>
        public async Task<(int, StringBuilder)> DisplayEntryConnectionsA (Entry theEntry, char theConnectionType, TextBox the_text_window)
        {
            // Set anew for each custom connection, it records whether the forward half was written
            // so the reciprocal half knows to start with " and ".
            bool forward_part_printed;
            Entry connectedEntry = new Entry();
            StringBuilder the_entry_string = new StringBuilder();
            bool is_connected_entry_retrieved = false;

            // Only 'x', 'i', 'f' and 'c' are accepted; any other character ends the whole process
            // with exit code -9 rather than returning an error to the caller.
            if (theConnectionType != 'x' && theConnectionType != 'i' && theConnectionType != 'f' && theConnectionType != 'c')
            {
                MessageBox.Show("Invalid Component type in Connections display.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                Environment.Exit(-9);
            }
            // Turns true at the first matching component; if it stays false the closing "does not
            // ..." sentence is written instead of a list.
            bool connection_type_found = false;
            // The header uses the Entry's name when it has one and falls back to its number, so an
            // unnamed Entry 12 reads ">>> This Entry, Entry No. 12, ".
            if (theEntry.EntryName != "")
            {
                the_entry_string.Append($">>> This Entry, {theEntry.EntryName}, ");
            }
            else
            {
                the_entry_string.Append($">>> This Entry, Entry No. {theEntry.EntryNumber}, ");
            }
            // Components are scanned in stored order, and only ConnectionData whose type equals
            // the requested character is listed; data components and other connection types are
            // skipped.
            foreach (Components eachComponent in theEntry.theComponents)
            {
                if (eachComponent is ConnectionData connComponent && eachComponent.ComponentType == theConnectionType)
                {
                    // The heading for 'i', 'x' and 'f' is written once, before the first match;
                    // custom connections carry their own wording on each line, so they get no
                    // heading.
                    if (!connection_type_found && theConnectionType != 'c')
                    {
                        switch (theConnectionType)
                        {
                            case 'i':
                                the_entry_string.Append("Implodes to:\n\n");
                                break;
                            case 'x':
                                the_entry_string.Append("Explodes to:\n\n");
                                break;
                            case 'f':
                                the_entry_string.Append("Flat-Tracks to:\n\n");
                                break;
                        }
                        connection_type_found = true;
                    }
                    if (theConnectionType != 'c')
                    {
                        // A non-custom line names the connected Entry by name and number, or by
                        // number alone when the stored name is empty, and ends with a colon so the
                        // connected Entry's text appears beneath it.
                        if (connComponent.ConnectionEntryName != "")
                        {
                            the_entry_string.Append($"{connComponent.ConnectionEntryName} (Entry No.  {connComponent.ConnectionEntryNumber})");
                            if (connComponent.ReferenceDesignator != "")
                            {
                                the_entry_string.Append($" with reference designator {connComponent.ReciprocalReferenceDesignator}:\n");
                            }
                            else
                            {
                                the_entry_string.AppendLine(":");
                            }
                        }
                        else
                        {
                            the_entry_string.Append($"Entry No.  {connComponent.ConnectionEntryNumber}");
                            if (connComponent.ReferenceDesignator != "")
                            {
                                the_entry_string.Append($" with reference designator {connComponent.ReciprocalReferenceDesignator}:\n");
                            }
                            else
                            {
                                the_entry_string.AppendLine(":");
                            }
                        }
                    }
                    else
                    {
                        // A custom line has a forward half and a reciprocal half, each written
                        // only when its name is non-empty. For example, ComponentName "feeds",
                        // ConnectionEntryName "Pump", number 7, ReciprocalComponentName "fed by"
                        // and empty designators give " feeds Pump  (Entry No. 7)  and Pump  (Entry
                        // No. 7) fed by this Entry:".
                        forward_part_printed = false;
                        if (connComponent.ComponentName != "")
                        {
                            forward_part_printed = true;

                            the_entry_string.Append($" {connComponent.ComponentName} ");
                            if (connComponent.ConnectionEntryName != "")
                            {
                                the_entry_string.Append($"{connComponent.ConnectionEntryName}  (Entry No. {connComponent.ConnectionEntryNumber}) ");
                                if (connComponent.ReferenceDesignator != "")
                                {
                                    the_entry_string.Append($"with Reference Designator {connComponent.ReferenceDesignator}");
                                }
                            }
                            else
                            {
                                the_entry_string.Append($"Entry No.  {connComponent.ConnectionEntryNumber} ");
                                if (connComponent.ReferenceDesignator != "")
                                {
                                    the_entry_string.Append($"with Reference Designator {connComponent.ReferenceDesignator}");
                                }
                            }
                        }

                        // The reciprocal half names the connected Entry first and this Entry last,
                        // so it reads from the other Entry's point of view.
                        if (connComponent.ReciprocalComponentName != "")
                        {
                            if (forward_part_printed)
                            {
                                the_entry_string.Append($" and ");
                            }
                            if (connComponent.ConnectionEntryName != "")
                            {
                                the_entry_string.Append($"{connComponent.ConnectionEntryName}  (Entry No. {connComponent.ConnectionEntryNumber}) ");
                            }
                            else
                            {
                                the_entry_string.Append($"Entry No.  {connComponent.ConnectionEntryNumber} ");
                            }
                            the_entry_string.Append($"{connComponent.ReciprocalComponentName} this Entry");
                            if (connComponent.ReciprocalReferenceDesignator != "")
                            {
                                the_entry_string.Append($" with Reciprocal Reference Designator {connComponent.ReciprocalReferenceDesignator}:\n");
                            }
                            else
                            {
                                the_entry_string.Append($":\n");
                            }
                        }
                        else
                        {
                            // With no reciprocal name the line is closed with a colon; if the
                            // forward name was also empty, only ":" is written for that
                            // connection.
                            the_entry_string.AppendLine(":");
                        }
                        // Custom matches are marked found here because the heading branch above is
                        // skipped for 'c'.
                        connection_type_found = true;
                    }
                    (is_connected_entry_retrieved, connectedEntry, _) = await RetrieveEntryNumber_2A(connComponent.ConnectionEntryNumber, the_text_window);

                    if (is_connected_entry_retrieved)
                    {
                        // The global verbose flag is cleared only while the connected Entry is
                        // turned into text, then restored, so later output keeps the caller's
                        // setting.
                        bool saved_verbose = Utilities.verbose;
                        Utilities.verbose = false;
                        the_entry_string.AppendLine($"{connectedEntry}");
                        Utilities.verbose = saved_verbose;
                    }
                    else
                    {
                        // A failed lookup shows a warning but does not stop the loop, so the
                        // listing continues and simply lacks that Entry's text.
                        MessageBox.Show("Problem retrieving Connected Entry 432.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            // The status word comes from Utilities for the same connection character, completing
            // the header sentence begun above.
            if (!connection_type_found)
            {
                the_entry_string.AppendLine($"does not {Utilities.GetStatusWord(theConnectionType)} to any other Entry.\n\n");
            }
            // The first item is always 0; both getters discard it and use only the text.
            return (0, the_entry_string);
        }
        /// <summary>
        /// Prompts repeatedly for connection components and adds each valid one to OriginEntry,
        /// returning the same Entry when the user finishes. Each component needs an existing target
        /// Entry number, checked against the open file before anything is added. Invalid types and
        /// unknown numbers are reported and the prompt starts over, so only complete components
        /// reach the list.
        /// </summary>
        public async Task<Entry> PopulateConnectionComponents(Entry OriginEntry, TextBox the_text_window)
        {
            string componentName = "";
            char componentType = 'z';
            long connectionEntryNumber = 0;
            string referenceDesignator = "",
                    reciprocalComponentName = "",
                    reciprocalReferenceDesignator = "", connected_entry_name;
            long connected_entry_status_position = 0;
            Entry connectedEntry = new Entry();
            // Decides which menu is shown: the first menu offers 's' to skip, later ones offer 'd'
            // to finish.
            bool first_time = true;

            while (true)
            {
                if (first_time)
                {
                    the_text_window.AppendText("Enter Connection Components (if any):\n's' to not enter any Connection Components and skip this step\n'x' for Explosion Connection Component\n'i' for Implosion Connection Component\n'f' for Flat-Track Connection Component\n'c' for Custom-Track Connection Component\nEnter" + Command_Processor.the_cursor);
                }
                else
                {
                    the_text_window.AppendText("Enter Connection Components:\n'x' for Explosion Connection Component\n'i' for Implosion Connection Component\n'f' for Flat-Track Connection Component\n'c' for Custom-Track Connection Component\n'd' when done entering Connection Components\nEnter" + Command_Processor.the_cursor);
                }
                // Every prompt follows the same steps: append the text, record the last line so
                // input is read from it, focus the box, move the caret to the end, then await one
                // answer and read Command_Processor.the_input.
                Utilities.last_line_number = the_text_window.LineCount - 1;
                the_text_window.Focus();
                the_text_window.Select(the_text_window.Text.Length, 0);
                await Command_Processor.command_receiver(the_text_window);
                if (Command_Processor.the_input != "")
                {
                    // Only the first character counts, lowercased, so "Explode" or "X" both select
                    // 'x'. Empty input skips this whole block and the menu is shown again.
                    componentType = Command_Processor.the_input[0];
                    componentType = char.ToLower(componentType);
                    // 'd' and 's' both end input in any round, whichever one the menu offered, and
                    // return the Entry with every component added so far.
                    if (componentType == 'd' || componentType == 's')
                    {
                        return OriginEntry;
                    }
                    if (componentType != 'x' && componentType != 'i' && componentType != 'f' && componentType != 'c')
                    {
                        MessageBox.Show("Invalid entry -- re-enter.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        continue;
                    }

                    // Cleared only after a valid type letter, so an invalid letter or an empty
                    // answer on the first round keeps the skip option on screen.
                    first_time = false;

                    string s;
                    bool valid_number = false;
                    // Repeats until the text parses as a long; Convert.ToInt64 throws on text like
                    // "12a" or on numbers past the long range, and the catch resets the flag and
                    // asks again.
                    while (!valid_number)
                    {
                        the_text_window.AppendText("Enter the Entry Number of the Connected Entry" + Command_Processor.the_cursor);
                        Utilities.last_line_number = the_text_window.LineCount - 1;
                        the_text_window.Focus();
                        the_text_window.Select(the_text_window.Text.Length, 0);
                        await Command_Processor.command_receiver(the_text_window);
                        s = Command_Processor.the_input;
                        try
                        {
                            // The flag is set before the conversion so a successful parse leaves
                            // it true and a throw resets it to false.
                            valid_number = true;
                            connectionEntryNumber = Convert.ToInt64(s);
                        }
                        catch (Exception)
                        {
                            valid_number = false;

                            the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                        }
                    }

                    //check to make sure connect number entry exists in the Universe

                    if (RetrieveEntryNumber_2(connectionEntryNumber, ref connectedEntry, ref connected_entry_status_position))
                    {
                        //found connection entry number in Universe

                        if (componentType != 'c')
                        {
                            // Reached only when the number names an existing Entry, whose record
                            // fills connectedEntry. Non-custom components get an empty name, and
                            // the one designator entered is passed for both the forward and
                            // reciprocal designator slots.
                            componentName = "";
                            the_text_window.AppendText("Enter the Reference Designator. (Just hit ENTER if none)" + Command_Processor.the_cursor);
                            Utilities.last_line_number = the_text_window.LineCount - 1;
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                            await Command_Processor.command_receiver(the_text_window);
                            referenceDesignator = Command_Processor.the_input;
                            connected_entry_name = connectedEntry.EntryName;

                            char reciprocal_type = Utilities.GetReciprocalType(componentType);

                            // Arguments run name, type, target number, target name, designator,
                            // reciprocal name, reciprocal designator and a final 0;
                            // StoreEntryPropagated passes 1 in that last place for the mirrored
                            // copies it creates.
                            OriginEntry.theComponents.Add(new ConnectionData(componentName, componentType, connectionEntryNumber, connected_entry_name, referenceDesignator, componentName, referenceDesignator, 0));
                            // The count is raised with every Add because StoreEntryPropagated
                            // stops the program when the count and the list length differ.
                            OriginEntry.NumberOfComponents++;
                            continue;
                        }
                        else
                        {
                            // Custom connections also ask for their own name and whether a
                            // mirrored component should be described for the connected Entry.
                            the_text_window.AppendText("Enter the Custom Track Connection Name" + Command_Processor.the_cursor);
                            Utilities.last_line_number = the_text_window.LineCount - 1;
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                            await Command_Processor.command_receiver(the_text_window);
                            componentName = Command_Processor.the_input;
                            the_text_window.AppendText("Enter the Reference Designator. (Just hit ENTER if none)" + Command_Processor.the_cursor);
                            Utilities.last_line_number = the_text_window.LineCount - 1;
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                            await Command_Processor.command_receiver(the_text_window);
                            referenceDesignator = Command_Processor.the_input;
                            connected_entry_name = connectedEntry.EntryName;
                            // Starts at 'x' only to enter the loop; any answer other than one
                            // beginning with y or n, including an empty one, repeats the question.
                            char do_reciprocal = 'x';
                            while (do_reciprocal != 'y' && do_reciprocal != 'n')
                            {
                                the_text_window.AppendText("Do you want Reciprocal Connection Component created\nin the connected Entry?\nEnter 'y' for yes or 'n' for no" + Command_Processor.the_cursor);
                                Utilities.last_line_number = the_text_window.LineCount - 1;
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                                await Command_Processor.command_receiver(the_text_window);
                                if (Command_Processor.the_input != "")
                                {
                                    do_reciprocal = Command_Processor.the_input[0];
                                    do_reciprocal = char.ToLower(do_reciprocal);
                                }
                            }

                            // A yes gathers the reciprocal name and designator; these become the
                            // mirrored component's own name and designator when the Entry is
                            // stored.
                            if (do_reciprocal == 'y')
                            {
                                the_text_window.AppendText("Enter the Reciprocal Connection Name" + Command_Processor.the_cursor);
                                Utilities.last_line_number = the_text_window.LineCount - 1;
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                                await Command_Processor.command_receiver(the_text_window);
                                reciprocalComponentName = Command_Processor.the_input;
                                the_text_window.AppendText("Enter the Reciprocal Reference Designator. (Just hit ENTER if none)" + Command_Processor.the_cursor);
                                Utilities.last_line_number = the_text_window.LineCount - 1;
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                                await Command_Processor.command_receiver(the_text_window);
                                reciprocalReferenceDesignator = Command_Processor.the_input;
                            }
                            else
                            {
                                // Cleared on 'n' because these variables live across rounds and
                                // would otherwise carry answers from an earlier custom connection.
                                reciprocalComponentName = "";
                                reciprocalReferenceDesignator = "";
                            }
                            // Same argument order as the non-custom case, with the answers for the
                            // reciprocal half in the reciprocal slots.
                            OriginEntry.theComponents.Add(new ConnectionData(componentName, componentType, connectionEntryNumber, connected_entry_name, referenceDesignator, reciprocalComponentName, reciprocalReferenceDesignator, 0));
                            OriginEntry.NumberOfComponents++;
                            continue;
                        }
                    }
                    else
                    {
                        // An unknown number adds nothing and returns to the type menu, so the user
                        // must choose the type again.
                        MessageBox.Show($"Cannot connect to Connection Entry Number {connectionEntryNumber} since it is not an Active Entry in this {UniverseName} Universe.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// Writes entryToStore to the open file, first updating each Entry it connects to. For
        /// every ConnectionData it reads the target, adds a mirror component pointing back, deletes
        /// the target's old record and stores it again. Then it appends the new Entry at the end of
        /// the file and patches its size afterwards. Several failures end the process with codes
        /// -23 to -25 instead of returning; otherwise the first item is always 0.
        /// </summary>
        public async Task<(short, Entry)> StoreEntryPropagated(Entry entryToStore, TextBox the_text_window)
        {
            // The mirrored components get 1 in their last field, where user-entered components
            // from PopulateConnectionComponents carry 0.
            short is_auto = 1;
            long start_physical_pos, end_physical_pos, size_to_update;
            bool connected_entry_retrieved;
            Entry connectedEntry = new Entry();
            long connection_entry_physical_position = 0, number_of_components = 0;
            // A mirror is added for every connection component, including custom ones whose
            // reciprocal name and designator are empty.
            foreach (Components each_component in entryToStore.theComponents)
            {
                if (each_component is ConnectionData connection_data)
                {
                    (connected_entry_retrieved, connectedEntry, connection_entry_physical_position) = await RetrieveEntryNumber_2A(connection_data.ConnectionEntryNumber, the_text_window);

                    // A connected Entry that cannot be read ends the process with code -23,
                    // leaving any mirrors already written in earlier iterations in the file.
                    if (!connected_entry_retrieved)
                    {
                        MessageBox.Show("Store Entry Propagated Connection Error.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                        Environment.Exit(-23);
                    }
                    // since the Entry to be stored is propagate back items and we need the process flipped then:
                    connectedEntry.theComponents.Add(new ConnectionData(connection_data.ReciprocalComponentName, Utilities.GetReciprocalType(connection_data.ComponentType), entryToStore.EntryNumber,
                        entryToStore.EntryName, connection_data.ReciprocalReferenceDesignator, connection_data.ComponentName, connection_data.ReferenceDesignator, is_auto));
                    // The mirror swaps halves: it points to this Entry's number and name, takes
                    // the reciprocal name and designator as its own and the forward ones as its
                    // reciprocal, and uses the reciprocal of the original type. A custom link
                    // named "feeds" with reciprocal "fed by" becomes, in the target, one named
                    // "fed by" with reciprocal "feeds".
                    connectedEntry.NumberOfComponents++;
                    // The target's old record is removed at the physical position returned by the
                    // lookup, and the changed Entry is then stored again with its extra component.
                    DeleteEntrySimple(connection_entry_physical_position);
                    StoreAnEntrySimple_1(connectedEntry);
                }
            }

            // The new Entry goes at the end of the file; its start offset is kept for the size
            // calculation.
            stream_1.Seek(0, SeekOrigin.End);
            start_physical_pos = stream_1.Position;
            write_access_1.Write(entryToStore.EntryName);
            write_access_1.Write(entryToStore.FastFind);
            // This offset marks where EntrySize is written. The value written now is only a
            // placeholder, because the true size is known only after every component has been
            // written.
            size_to_update = stream_1.Position;
            write_access_1.Write(entryToStore.EntrySize);
            write_access_1.Write(entryToStore.EntryNumber);
            write_access_1.Write(entryToStore.Status);
            write_access_1.Write(entryToStore.NumberOfComponents);
            // Each component type writes its own fixed field sequence after its name and type
            // character; code that reads the file back has to follow the same order per type.
            foreach (Components each_component in entryToStore.theComponents) //add the new Entry
            {
                if (each_component is NumericData numeric_data)
                {
                    write_access_1.Write(numeric_data.ComponentName);
                    write_access_1.Write(numeric_data.ComponentType);
                    write_access_1.Write(numeric_data.NumericValue);
                    write_access_1.Write(numeric_data.Units);
                }
                else if (each_component is TextData text_data)
                {
                    write_access_1.Write(text_data.ComponentName);
                    write_access_1.Write(text_data.ComponentType);
                    write_access_1.Write(text_data.TextValue);
                }
                else if (each_component is TheDateTime date_time_data)
                {
                    write_access_1.Write(date_time_data.ComponentName);
                    write_access_1.Write(date_time_data.ComponentType);
                    write_access_1.Write(date_time_data.DateTimeTicks);
                }
                else if (each_component is ConnectionData connection_data)
                {
                    write_access_1.Write(connection_data.ComponentName);
                    write_access_1.Write(connection_data.ComponentType);
                    write_access_1.Write(connection_data.ConnectionEntryNumber);
                    write_access_1.Write(connection_data.ConnectionEntryName);
                    write_access_1.Write(connection_data.ReferenceDesignator);
                    write_access_1.Write(connection_data.ReciprocalComponentName);
                    write_access_1.Write(connection_data.ReciprocalReferenceDesignator);
                    write_access_1.Write(connection_data.IsAuto);
                }
                else
                {
                    // A component of any other type ends the process with code -24 part way
                    // through the write.
                    MessageBox.Show("Component Type Error in Store Entry Propagated.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Environment.Exit(-24);
                }
                // Counts written components so the total can be checked against the stored count
                // written in the header above.
                number_of_components++;
            }
            // A mismatch means the header count already in the file disagrees with the components
            // that follow it, so the process ends with code -25.
            if (number_of_components != entryToStore.NumberOfComponents)
            {
                MessageBox.Show("Number of Components mismatch during Store Entry Propagated.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                Environment.Exit(-25);
            }
            end_physical_pos = stream_1.Position;
            // The size runs from the first byte to the end position plus one: a record starting at
            // offset 100 and ending at 160 is given size 61.
            entryToStore.EntrySize = (end_physical_pos - start_physical_pos + 1);
            // Jumps back to overwrite the placeholder with the real size, then returns to the end
            // so any later write appends instead of overwriting.
            stream_1.Seek(size_to_update, SeekOrigin.Begin);
            write_access_1.Write(entryToStore.EntrySize);
            stream_1.Seek(0, SeekOrigin.End);
            return (0, entryToStore);
        }
        /// <summary>
        /// Asks for an Entry number, opens the Universe file and shows that Entry followed by its
        /// connections of the given type. connection_type is the verb used in prompts and
        /// connection_type_char selects the components. It returns 0 after a display or a "does not
        /// exist" message, and -1 when an exception is caught.
        /// </summary>
        public async Task<short> ConnectionGetter(string connection_type, char connection_type_char, TextBox the_text_window)
        {
            long anEntryNumber = 0, entryStatusPosition = 0;
            Entry anEntry = new Entry();

            the_text_window.AppendText($"\n{connection_type} an Entry in the {UniverseName} Universe.\n");
            string s;
            bool validInput = false;
            // Repeats until the answer parses as a long, using the same parse-and-catch pattern as
            // the connection entry prompt.
            while (!validInput)
            {
                the_text_window.AppendText("Enter the Entry Number of the Entry to " + connection_type + Command_Processor.the_cursor);
                Utilities.last_line_number = the_text_window.LineCount - 1;
                the_text_window.Focus();
                the_text_window.Select(the_text_window.Text.Length, 0);
                await Command_Processor.command_receiver(the_text_window);
                s = Command_Processor.the_input;
                try
                {
                    validInput = true;
                    anEntryNumber = Convert.ToInt64(s);
                }
                catch (Exception)
                {
                    validInput = false;
                    the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
                }
            }

            try
            {
                // The using blocks assign the shared fields, so the lookup and
                // DisplayEntryConnectionsA read through this file; they are disposed when the
                // block ends, so nothing may use them after this method returns. OpenOrCreate
                // makes an empty file if none exists.
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    using (write_access_1 = new BinaryWriter(stream_1))
                    {
                        using (read_access_1 = new BinaryReader(stream_1))
                        {
                            // The lookup fills anEntry through its ref arguments; the status
                            // position it also returns is not used here.
                            if (RetrieveEntryNumber_2(anEntryNumber, ref anEntry, ref entryStatusPosition))
                            {
                                (_, StringBuilder the_entry_string) = await DisplayEntryConnectionsA(anEntry, connection_type_char, the_text_window);
                                // The connection text is built before the Entry is printed, but
                                // appears after it: first the Entry, then its connections.
                                the_text_window.AppendText($"\n{anEntry}\n");
                                the_text_window.AppendText($"{the_entry_string}");
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                            }
                            else
                            {
                                the_text_window.AppendText($"Entry Number {anEntryNumber} does not exist in Universe {UniverseName}.\n");
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception mye)
            {
                // Any failure while opening or reading is reported in the text window and
                // signalled with -1.
                the_text_window.AppendText("Operation Aborted. Error Information: " + mye.Message + "\n");
                the_text_window.Focus();
                the_text_window.Select(the_text_window.Text.Length, 0);
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Same display as ConnectionGetter, but the Entry number comes from the caller instead of
        /// a prompt, and messages appear in dialog boxes rather than the text window.
        /// </summary>
        public async Task<short> ConnectionGetterFromTextBoxInput(string connection_type, char connection_type_char, TextBox the_text_window, long anEntryNumber)
        {
            Entry anEntry = new Entry();
            StringBuilder the_entry_string = new StringBuilder();

            try
            {
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    using (write_access_1 = new BinaryWriter(stream_1))
                    {
                        using (read_access_1 = new BinaryReader(stream_1))
                        {
                            (bool is_entry_number_found, anEntry, _) = await RetrieveEntryNumber_2A(anEntryNumber, the_text_window);
                            if (is_entry_number_found)
                            {
                                // Here verbose is also off while DisplayEntryConnectionsA runs and
                                // while anEntry is turned into text, and it is restored before the
                                // already built connection text is appended.
                                bool saved_verbose = Utilities.verbose;
                                Utilities.verbose = false;
                                (_, the_entry_string) = await DisplayEntryConnectionsA(anEntry, connection_type_char, the_text_window);
                                the_text_window.AppendText($"\n{anEntry}\n");
                                Utilities.verbose = saved_verbose;
                                the_text_window.AppendText($"{the_entry_string}");
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                            }
                            else
                            {
                                // A missing Entry is reported in a dialog and still returns 0;
                                // only a caught exception returns -1.
                                MessageBox.Show($">>> Entry Number {anEntryNumber} does not exist in Universe {UniverseName}", "Entry Does Not Exist", MessageBoxButton.OK, MessageBoxImage.Warning);
                                the_text_window.Focus();
                                the_text_window.Select(the_text_window.Text.Length, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception mye)
            {
                // The exception message is shown in a dialog and -1 is returned; the streams are
                // already disposed by the using blocks.
                MessageBox.Show("Operation Aborted. Error Information: " + mye.Message, "Operation Aborted!", MessageBoxButton.OK, MessageBoxImage.Warning);

                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Creates one new Entry through a fixed sequence of prompts and saves it, with the file
        /// open for the whole sequence. Each step awaits the user before the next starts, so the
        /// file stays open while input is gathered.
        /// </summary>
        public async Task AddEntryToUniverse(TextBox the_text_window)
        {
            Entry anEntry = new Entry();
            try
            {

                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate,
                    FileAccess.ReadWrite))
                {
                    using (write_access_1 = new BinaryWriter(stream_1))
                    {
                        using (read_access_1 = new BinaryReader(stream_1))
                        {
                            // The number is taken before any prompt. Name, data components,
                            // fast-find text and connections follow in that order, and storing
                            // comes last so the mirrors refer to the final number and name.
                            anEntry.SetEntryNumber(GetNewEntryNumber());
                            await anEntry.EnterEntryName(the_text_window);
                            await anEntry.PopulateDataComponents_II(the_text_window);
                            await anEntry.EnterFastFind(the_text_window);
                            // The same Entry object comes back with its connection components
                            // added.
                            anEntry = await PopulateConnectionComponents(anEntry, the_text_window);
                            (_, anEntry) = await StoreEntryPropagated(anEntry, the_text_window); //Universe method
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // FileNotFoundException is a kind of IOException, so it must be caught before the
                // IOException handler; the general handler catches everything else. Each handler
                // returns before the summary is printed.
                MessageBox.Show($"Add Entry Operation Unauthorized Access Exception: {ex}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            catch (FileNotFoundException ex)
            {
                MessageBox.Show($"Add Entry Operation File-not-Found Issue: {ex}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            catch (IOException ex)
            {
                MessageBox.Show($"Add Entry Operation I/O Error: {ex}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Add Entry Operation General Exception: {ex}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Reached only when no exception occurred, so the summary always describes an Entry
            // that was stored.
            Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
            the_text_window.AppendText("\n\nYou have just completed entering this Entry:\n\n");
            the_text_window.AppendText($"{anEntry}\n\n");
            the_text_window.AppendText($"\nCan make corrections to this Entry by selecting Edit Entry, and can delete this Entry by selecting Delete Entry in the menu bar.\n\n");
            return;
        }
        /// <summary>
        /// Opens the Universe file only to call OnlyReadNextEntryNumber and return its result.
        /// </summary>
        public long GetEntryNumber()
        {
            Entry anEntry = new Entry();

            try
            {
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate,
                    FileAccess.ReadWrite))
                {
                    using (write_access_1 = new BinaryWriter(stream_1))
                    {
                        using (read_access_1 = new BinaryReader(stream_1))
                        {
                            // Returning inside the using blocks still disposes the writer, reader
                            // and stream before the value reaches the caller.
                            return OnlyReadNextEntryNumber(); //Universe method
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Each failure kind has its own return value, -1 for access denied, -2 for a
                // missing file, -3 for other I/O errors and -4 for anything else, each after
                // showing a dialog.
                MessageBox.Show("Access denied by Operating System because of I/O Error or Security Error.", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
                return -1;
            }
            catch (FileNotFoundException e2)
            {
                MessageBox.Show($"{e2} File not found exception!", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
                return -2;
            }
            catch (IOException e2)
            {
                MessageBox.Show($"{e2} I/O Error occurred!", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
                return -3;
            }
            catch (Exception mye)
            {
                MessageBox.Show(mye.Message);
                return -4;
            }
        }
    }
}
