/*
 * Builds and shows connection components between Entries stored in the Universe's binary file, and
 * adds new Entries with their connections. AddEntryToUniverse opens the file and binds the shared
 * stream_1, write_access_1 and read_access_1 fields, then prompts in order for the name, data
 * components, FastFind and connections before StoreEntryPropagated writes everything.
 * StoreEntryPropagated first rewrites each connected Entry with a reciprocal component, then
 * appends the new Entry at the end of the file. It relies on those shared stream fields already
 * being open. The display methods pull an Entry by number and turn its connection components of
 * one type into text.
 */
#pragma warning disable CS0162

namespace Garredex;

using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Threading.Tasks;

using System.Diagnostics.CodeAnalysis;

using System.Text;
using
#pragma warning disable CA1416
    System.Windows;
using System.Windows.Controls;
#pragma warning restore CA1416



partial class Universe
{
    /// <summary>
    /// Walks every component of theEntry and appends one description per ConnectionData whose
    /// ComponentType equals theConnectionType, followed by the connected Entry's own text. The
    /// first tuple item is always 0, so callers use only the StringBuilder.
    /// </summary>
    public async Task<(int, StringBuilder)> DisplayEntryConnectionsA(Entry theEntry, char theConnectionType, TextBox the_text_window)
    {
        bool any_components_found;
        Entry anEntry = new Entry();
        StringBuilder connection_string = new StringBuilder();
        bool connected_entry_found = false;

        // Valid component characters are: x, i, f, and c. Abort if illegal character in 'theConnectionType'...
        if(theConnectionType != 'x' && theConnectionType != 'i' && theConnectionType != 'f' && theConnectionType != 'c')
        {
            // Environment.Exit ends the whole process here, so an invalid type never reaches the
            // loop below.
            MessageBox.Show("Invalid Component type in Connections display.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
            Environment.Exit(-9);
        }
        bool connection_type_found = false;  // To prevent blank field in Data window display if no components found
        // An unnamed Entry is identified by its number instead, for example ">>> This Entry, Entry
        // No. 12, ".
        if(theEntry.EntryName != "")
            connection_string.Append($">>> This Entry, {theEntry.EntryName}, ");
        else
            connection_string.Append($">>> This Entry, Entry No. {theEntry.EntryNumber}, ");
        foreach(Components curr_component in theEntry.theComponents)
        { 
            // The pattern match requires both a ConnectionData instance and a matching type
            // character. Other component kinds, and connections of other types, are skipped
            // silently.
            if(curr_component is ConnectionData connection_comp && (curr_component.ComponentType == theConnectionType))  // Connection component found...
            {
                // The "Implodes to", "Explodes to" or "Flat-Tracks to" header is written once,
                // before the first matching component. Custom-track ('c') components get no header
                // because each one describes its own relation.
                if(!connection_type_found && theConnectionType != 'c')  // Do header processing for Connection/Flat separately from Custom...
                {
                    switch(theConnectionType)
                    {
                        case 'i':
                            connection_string.Append("Implodes to:\n\n");
                            break;

                        case 'x':
                            connection_string.Append("Explodes to:\n\n");
                            break;

                        case 'f':
                            connection_string.Append("Flat-Tracks to:\n\n");
                            break;
                    }
                    // Connection Type found for DisplayEntryConnections processing, so change flag...
                    connection_type_found = true;
                }
                if(theConnectionType != 'c')  // This is Connection/Flat-Type string processing...
                {
                    // A named connected Entry is shown as its name plus number, and an unnamed one
                    // by number only. Either form ends with ":" and a newline so the connected
                    // Entry's text starts on the next line.
                    if(connection_comp.ConnectionEntryName != "")
                    {
                        connection_string.Append($"{connection_comp.ConnectionEntryName} (Entry No.  {connection_comp.ConnectionEntryNumber})");
                        if(connection_comp.ReferenceDesignator != "")
                            connection_string.Append($" with reference designator {connection_comp.ReciprocalReferenceDesignator}:\n");
                            else
                                connection_string.AppendLine(":");
                    }
                    else
                    {
                        connection_string.Append($"Entry No.  {connection_comp.ConnectionEntryNumber}");
                        if(connection_comp.ReferenceDesignator != "")
                            connection_string.Append($" with reference designator {connection_comp.ReciprocalReferenceDesignator}:\n");
                            else
                                connection_string.AppendLine(":");
                    }
                }
                else  // This is Custom-Track component processing...
                {
                    // The flag is reset for each custom component, so " and " is inserted only
                    // between the forward and reciprocal parts of the same component.
                    any_components_found = false;
                    if(connection_comp.ComponentName != "")  // Start with this Entry to its reciprocal...
                    {
                        any_components_found = true;
                        connection_string.Append($" {connection_comp.ComponentName} ");
                        if(connection_comp.ConnectionEntryName != "")
                        {
                            connection_string.Append($"{connection_comp.ConnectionEntryName}  (Entry No. {connection_comp.ConnectionEntryNumber}) ");
                            if(connection_comp.ReferenceDesignator != "")
                                connection_string.Append($"with Reference Designator {connection_comp.ReferenceDesignator}");
                        }
                        else
                        {
                            connection_string.Append($"Entry No.  {connection_comp.ConnectionEntryNumber} ");
                            if(connection_comp.ReferenceDesignator != "")
                                connection_string.Append($"with Reference Designator {connection_comp.ReferenceDesignator}");
                        }
                    }
                    // Worked example with ComponentName "feeds", ConnectionEntryName "Pump",
                    // number 7, ReciprocalComponentName "fed by" and no designators. The result is
                    // " feeds Pump  (Entry No. 7)  and Pump  (Entry No. 7) fed by this Entry:"
                    // followed by a newline.
                    if(connection_comp.ReciprocalComponentName != "")  // Now do reciprocal...
                    {
                        if(any_components_found)
                            connection_string.Append(" and ");
                        if(connection_comp.ConnectionEntryName != "")
                            connection_string.Append($"{connection_comp.ConnectionEntryName}  (Entry No. {connection_comp.ConnectionEntryNumber}) ");
                        else
                            connection_string.Append($"Entry No.  {connection_comp.ConnectionEntryNumber} ");
                        connection_string.Append($"{connection_comp.ReciprocalComponentName} this Entry");
                        if(connection_comp.ReciprocalReferenceDesignator != "")
                            connection_string.Append($" with Reciprocal Reference Designator {connection_comp.ReciprocalReferenceDesignator}:\n");
                            else
                                connection_string.Append(":\n");
                    }
                    else
                        connection_string.AppendLine(":");
                    // Set for custom components too, so the "does not ... to any other Entry" line
                    // below is not added once any custom component matched.
                    connection_type_found = true;
                }
                // Now display the Connected Entry...
                (bool has_entry, anEntry, _) = await RetrieveEntryNumber_2A(connection_comp.ConnectionEntryNumber, the_text_window);
                connected_entry_found = has_entry;
                if(connected_entry_found)
                {
                    // Turn verbose off while the connected Entry is formatted...
                    bool verbo = Utilities.verbose;
                    // Entry's string form depends on Utilities.verbose, so it is forced off for
                    // this append. The saved value is put back straight afterwards, which keeps a
                    // caller that had already turned verbose off (as
                    // ConnectionGetterFromTextBoxInput does) at off.
                    Utilities.verbose = false;
                    connection_string.AppendLine($"{anEntry}");
                    Utilities.verbose = verbo;
                }
                else
                    MessageBox.Show("Problem retrieving Connected Entry 432.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        // Only when no matching component was seen. Utilities.GetStatusWord supplies the verb for
        // the type character.
        if(!connection_type_found)
        {
            // No components of this type found...
            connection_string.AppendLine($"does not {Utilities.GetStatusWord(theConnectionType)} to any other Entry.\n\n");
        }
        return (0, connection_string);
    }

    /// <summary>
    /// Interactively appends ConnectionData components to OriginEntry until the user enters 'd' or
    /// 's', then returns that same Entry. Each added component also increments NumberOfComponents,
    /// which StoreEntryPropagated later checks against the actual component count.
    /// </summary>
    public async Task<Entry> PopulateConnectionComponents(Entry OriginEntry, TextBox the_text_window)
    {
        string componentName = "";
        char componentType = 'z';
        long connectionEntryNumber = 0;
        string referenceDesignator = "";
        string reciprocalComponentName = "";
        string reciprocalReferenceDesignator = "";
        long connected_entry_status_position = 0;
        Entry connectedEntry = new Entry();

        // Only the first prompt offers 's' (skip) and later prompts offer 'd' (done). Both letters
        // are accepted on any pass by the check below.
        bool first_time = true;

        while (true)
        {
            if(first_time == true)
            {
                the_text_window.AppendText("Enter Connection Components (if any):\n" +
                "'s' to not enter any Connection Components and skip this step\n" +
                "'x' for Explosion Connection Component\n'i' for Implosion Connection Component\n" +
                  "'f' for Flat-Track Connection Component\n'c' for Custom-Track Connection Component\n" +
                  $"Enter{Command_Processor.the_cursor}");
            }
            else
            {
                the_text_window.AppendText("Enter Connection Components:\n" +
                "'x' for Explosion Connection Component\n'i' for Implosion Connection Component\n" +
                  "'f' for Flat-Track Connection Component\n'c' for Custom-Track Connection Component\n" +
                  $"'d' when done entering Connection Components\nEnter{Command_Processor.the_cursor}"); 
            }

             // Each prompt follows the same steps: record the prompt's line index in
             // Utilities.last_line_number, focus the box, put the caret at the end, then await the input.
             Utilities.last_line_number = the_text_window.LineCount - 1;
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            await Command_Processor.command_receiver(the_text_window);
            
            // Empty input adds nothing and leaves first_time unchanged, so the loop simply shows
            // the same prompt again.
            if(Command_Processor.the_input != "")
            {
                // Only the first character counts, so "Xylophone" is read as 'x' after
                // lower-casing.
                componentType = Command_Processor.the_input[0];
                // Allow for capitalized input...
                componentType = char.ToLower(componentType);
                if(componentType == 'd' || componentType == 's')
                    return OriginEntry;  // You are done entering components
                if(componentType == 'x' || componentType == 'i' || componentType == 'f' || componentType == 'c')
                    first_time = false;
                else
                {
                    // An invalid letter shows a message box and restarts the outer loop, so no
                    // Entry number is asked for.
                    MessageBox.Show("Invalid entry -- re-enter.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    continue;
                }
                // Got a valid, legal Component type -- now get the Connection Entry number...
                string tempString3;
                bool valid_input = false;
                // Loops until Convert.ToInt64 succeeds. Non-numeric or out-of-range text throws,
                // which resets valid_input and shows the re-enter message.
                while(!valid_input)
                {
                    the_text_window.AppendText("Enter the Entry Number of the Connected Entry" + Command_Processor.the_cursor);
                    Utilities.last_line_number = the_text_window.LineCount - 1;
                    the_text_window.Focus();
                    the_text_window.Select(the_text_window.Text.Length, 0);
                    await Command_Processor.command_receiver(the_text_window);
                    tempString3 = Command_Processor.the_input;
                    try
                    {
                        valid_input = true;
                        connectionEntryNumber = Convert.ToInt64(tempString3);
                    }
                    catch(Exception)
                    {
                        valid_input = false;
                        the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
                        the_text_window.Focus();
                        the_text_window.Select(the_text_window.Text.Length, 0);
                    }
                }
                // verify the Connection Entry Number is valid...
                if(RetrieveEntryNumber_2(connectionEntryNumber, ref connectedEntry, ref connected_entry_status_position))
                {
                    // Explode, implode and flat-track components store an empty component name.
                    // The same empty name and the same designator are also passed as the
                    // reciprocal name and reciprocal designator.
                    if(componentType != 'c')  // validate the Entry Number, save, and get/save its connected name...
                    {
                        componentName = "";
                        the_text_window.AppendText("Enter the Reference Designator. (Just hit ENTER if none)" + Command_Processor.the_cursor);
                        Utilities.last_line_number = the_text_window.LineCount - 1;
                        the_text_window.Focus();
                        the_text_window.Select(the_text_window.Text.Length, 0);
                        await Command_Processor.command_receiver(the_text_window);
                        referenceDesignator = Command_Processor.the_input;
                        string connectionEntryname = connectedEntry.EntryName;
                        char reciprocalComponentType = Utilities.GetReciprocalType(componentType);

                        // The last argument is 0 here, in the position where StoreEntryPropagated
                        // passes is_auto set to 1 for the components it creates.
                        OriginEntry.theComponents.Add(new ConnectionData(componentName, componentType, connectionEntryNumber, connectionEntryname,
                                        referenceDesignator, componentName, referenceDesignator, 0));
                        OriginEntry.NumberOfComponents++;
                    }
                    else  // custom track connection componet -- validate the Entry Number, save/get the Entry Name...
                    {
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
                        string connectionEntryname = connectedEntry.EntryName;
                        char do_reciprocal = 'x';
                        // Starting at 'x' forces at least one prompt. Any answer other than y or
                        // n, including empty input, asks again.
                        while(do_reciprocal != 'y' && do_reciprocal != 'n')
                        {
                            the_text_window.AppendText("Do you want Reciprocal Connection Component created\nin the connected Entry?\nEnter 'y' for yes or 'n' for no" + Command_Processor.the_cursor);
                            Utilities.last_line_number = the_text_window.LineCount - 1;
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                            await Command_Processor.command_receiver(the_text_window);
                            if(Command_Processor.the_input != "")
                            {
                                do_reciprocal = Command_Processor.the_input[0];
                                do_reciprocal = char.ToLower(do_reciprocal);
                            }
                        }
                        if(do_reciprocal == 'y')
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
                            // These variables live outside the loop, so they are cleared here to
                            // keep values from an earlier component from carrying over.
                            reciprocalComponentName = "";
                            reciprocalReferenceDesignator = "";
                        }
                        OriginEntry.theComponents.Add(new ConnectionData(componentName, componentType, connectionEntryNumber, connectionEntryname,
                                           referenceDesignator, reciprocalComponentName, reciprocalReferenceDesignator, 0));
                        OriginEntry.NumberOfComponents++;
                    }
                }
                else
                    MessageBox.Show($"Cannot connect to Connection Entry Number {connectionEntryNumber} since it is not an Active Entry in this {UniverseName} Universe.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    /// <summary>
    /// Writes entryToStore at the end of the file and, before that, gives each Entry it connects to
    /// a reciprocal component pointing back at it. It uses stream_1 and write_access_1 directly, so
    /// they must already be open, as AddEntryToUniverse arranges. The first tuple item is always 0.
    /// </summary>
    public async Task<(short, Entry)> StoreEntryPropagated(Entry entryToStore, TextBox the_text_window)
    {
        Entry connectedEntry = new Entry();
        long connected_entry_status_position = 0;
        // Marks the reciprocal components created here as automatic, as opposed to the 0 given to
        // components the user typed in.
        short is_auto = 1;

        // First loop through the Entry's components being stored to find all the connection components, because those are the ones
        // that need to be fixed up in their associated connected Entry components with propagation...
        foreach(Components curr_component in entryToStore.theComponents)
        {
            // Each connection is mirrored: the reciprocal name and designator become the connected
            // Entry's component name and designator, the types are swapped through
            // GetReciprocalType, and the numbers point at entryToStore. A connected Entry that
            // cannot be found ends the process with code -23.
            if(curr_component is ConnectionData curr_connection_comp)
            {
                 // create the connected Entry as it is in the Universe to be updated...
                (bool wasfound, connectedEntry, connected_entry_status_position) = await RetrieveEntryNumber_2A(curr_connection_comp.ConnectionEntryNumber , the_text_window);
                if(!wasfound)
                {
                    MessageBox.Show("Store Entry Propagated Connection Error.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Environment.Exit(-23);
                }
                // Fill in reciprocal component to the one just found...
                connectedEntry.theComponents.Add(new ConnectionData(curr_connection_comp.ReciprocalComponentName, 
                    Utilities.GetReciprocalType(curr_connection_comp.ComponentType), entryToStore.EntryNumber, entryToStore.EntryName, 
                    curr_connection_comp.ReciprocalReferenceDesignator, curr_connection_comp.ComponentName, 
                    curr_connection_comp.ReferenceDesignator, is_auto));
                connectedEntry.NumberOfComponents++;
                // The connected Entry is updated by deleting its old record at the retrieved
                // status position and storing the changed copy, rather than editing it in place.
                DeleteEntrySimple(connected_entry_status_position);
                StoreAnEntrySimple_1(connectedEntry);
            }
        }
        // Store the Entry itself (the one passed in as the parameter) and all of its components as passed in...
        // Get the Entry position and the Entry Status position in the file...
        stream_1.Seek(0, SeekOrigin.End);
        // The new record starts at the current end of the file. The header order is name,
        // FastFind, size, number, status and component count.
        long entryStatusPosition = stream_1.Position; long entrySizePosition;
        write_access_1.Write(entryToStore.EntryName);
        write_access_1.Write(entryToStore.FastFind);
        // The position of the size field is remembered because the real size is known only after
        // all components are written.
        entrySizePosition = stream_1.Position;
        write_access_1.Write(entryToStore.EntrySize);
        write_access_1.Write(entryToStore.EntryNumber);
        write_access_1.Write(entryToStore.Status);
        write_access_1.Write(entryToStore.NumberOfComponents);  // end of entry heading...
        long number_of_components = 0;
        // Write (store) all the individual components in this Entry passed in...
        foreach(Components curr_comp in entryToStore.theComponents)
        {
            // Each component type writes its own fixed field sequence after name and type; any
            // reader must use the same order. An unknown component subclass ends the process with
            // code -24.
            if(curr_comp is NumericData curr_numeric_comp)
            {
                write_access_1.Write(curr_numeric_comp.ComponentName);
                write_access_1.Write(curr_numeric_comp.ComponentType);
                write_access_1.Write(curr_numeric_comp.NumericValue);
                write_access_1.Write(curr_numeric_comp.Units);
            }
            else if(curr_comp is TextData curr_text_comp)
            {
                write_access_1.Write(curr_text_comp.ComponentName);
                write_access_1.Write(curr_text_comp.ComponentType);
                write_access_1.Write(curr_text_comp.TextValue);
            }
            else if(curr_comp is TheDateTime curr_datetime_comp)
            {
                write_access_1.Write(curr_datetime_comp.ComponentName);
                write_access_1.Write(curr_datetime_comp.ComponentType);
                write_access_1.Write(curr_datetime_comp.DateTimeTicks);
            }
            else if(curr_comp is ConnectionData curr_conn_comp)
            {
                write_access_1.Write(curr_conn_comp.ComponentName);
                write_access_1.Write(curr_conn_comp.ComponentType);
                write_access_1.Write(curr_conn_comp.ConnectionEntryNumber);
                write_access_1.Write(curr_conn_comp.ConnectionEntryName);
                write_access_1.Write(curr_conn_comp.ReferenceDesignator);
                write_access_1.Write(curr_conn_comp.ReciprocalComponentName);
                write_access_1.Write(curr_conn_comp.ReciprocalReferenceDesignator);
                write_access_1.Write(curr_conn_comp.IsAuto);
            }
            else
            {
                MessageBox.Show("Component Type Error in Store Entry Propagated.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                Environment.Exit(-24);
            }
            number_of_components += 1;
        }
        // The written count must equal the NumberOfComponents already stored in the header; a
        // mismatch ends the process with code -25.
        if(number_of_components != entryToStore.NumberOfComponents)
        {
            MessageBox.Show("Number of Components mismatch during Store Entry Propagated.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
            Environment.Exit(-25);
        }

        // Fill in Entry Size in the begining heading of this Entry in the file...
        long entryEndPosition = stream_1.Position;
        // Size counts from the record start to the end position, plus one. For a record starting
        // at byte 1000 and ending at 1100, this gives 101.
        entryToStore.EntrySize = (entryEndPosition - entryStatusPosition) + 1;
        stream_1.Seek(entrySizePosition, SeekOrigin.Begin);
        write_access_1.Write(entryToStore.EntrySize);
        // The stream is put back at the end so that any later write appends instead of overwriting
        // the record.
        stream_1.Seek(0, SeekOrigin.End);

        return (0, entryToStore);
    }


    /// <summary>
    /// Asks for an Entry number until it parses, then opens the file and shows that Entry's
    /// connections of connection_type_char. It returns -1 if any exception occurs while the file is
    /// open and 0 otherwise, including when the Entry does not exist.
    /// </summary>
    public async Task<short> ConnectionGetter(string connection_type, char connection_type_char, TextBox the_text_window)
    {
        long anEntryNumber = 0, entryStatusPosition = 0;
        Entry anEntry = new Entry();

        the_text_window.AppendText($"\n{connection_type} an Entry in the {UniverseName} Universe.\n");
        bool valid_input = false;
        while(!valid_input)
        {
            the_text_window.AppendText("Enter the Entry Number of the Entry to " + connection_type + Command_Processor.the_cursor);
            Utilities.last_line_number = the_text_window.LineCount - 1;
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            await Command_Processor.command_receiver(the_text_window);
            string temp_string = Command_Processor.the_input;
            try
            {
                valid_input = true;
                anEntryNumber = Convert.ToInt64(temp_string);
            }
            catch(Exception)
            {
                valid_input = false;
                the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
            }
        }
        try
        {
            // These using statements assign the class fields stream_1, write_access_1 and
            // read_access_1, so other methods called inside the block work on this open file.
            // After the block ends, the fields still refer to disposed objects.
            using(stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                using(write_access_1 = new BinaryWriter(stream_1))
                {
                    using(read_access_1 = new BinaryReader(stream_1))
                    {
                        // The ref arguments receive the found Entry and its status position; only
                        // the Entry is used here.
                        if(RetrieveEntryNumber_2(anEntryNumber, ref anEntry, ref entryStatusPosition))
                        {
                            DisplayEntryConnections(anEntry, connection_type_char, the_text_window);
                        }
                        else
                        {
                            the_text_window.AppendText($"Entry Number {anEntryNumber} does not exist in Universe {UniverseName}.\n");
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                        }
                    }  // reader
                }  // writer
            }  // file
        }
        catch(Exception e)
        {
            the_text_window.AppendText("Operation Aborted. Error Information: " + e.Message + "\n");
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            return -1;
        }
        return 0;
    }

    // NOTE, normally, connected entries only get information from the perspective of the connection's source or origin, not on the
    // destination or reciprocal side.  This current method shows the reciprocal or destination connection info as well.  This is because
    // the computer needs to know the connection status of an Entry while connections are being created during an Add Entry operation...
    public async Task<short> ConnectionGetterFromTextBoxInput(string connection_type, char connection_type_char, TextBox the_text_window, long anEntryNumber)
    {
        // Unlike ConnectionGetter, the Entry number comes from the caller and nothing is prompted
        // for. Failures are reported in message boxes rather than in the text box.
        Entry anEntry = new Entry();
        StringBuilder ConnectionDataString = new StringBuilder();


        try
        {
            using(stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                using(write_access_1 = new BinaryWriter(stream_1))
                {
                    using(read_access_1 = new BinaryReader(stream_1))
                    {
                        (bool entry_found, anEntry, var status_position) = await RetrieveEntryNumber_2A(anEntryNumber , the_text_window);
                        if(entry_found)
                        {
                            // Verbose is held off across both the connection text and the Entry's
                            // own text, and restored once both have been produced.
                            var verbo = Utilities.verbose;
                            Utilities.verbose = false;
                            ConnectionDataString = (await DisplayEntryConnectionsA(anEntry, connection_type_char, the_text_window)).Item2;
                            // The Entry itself is printed first and the connection text after it,
                            // although the connection text was built first.
                            the_text_window.AppendText($"\n{anEntry}\n");
                            Utilities.verbose = verbo;
                            the_text_window.AppendText($"{ConnectionDataString}");
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                        }
                        else
                        {
                            MessageBox.Show($">>> Entry Number {anEntryNumber} does not exist in Universe {UniverseName}", "Entry Does Not Exist", MessageBoxButton.OK, MessageBoxImage.Warning);
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                        }
                    }  // reader
                }  // writer
            }  // file
        }
        catch(Exception e)
        {
            MessageBox.Show("Operation Aborted. Error Information: " + e.Message, "Operation Aborted!", MessageBoxButton.OK, MessageBoxImage.Warning);
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Adds one new Entry: the file stays open through every prompt because all steps run inside
    /// the using blocks that bind the shared stream fields. The steps run in a fixed order, ending
    /// with StoreEntryPropagated, which writes through those open fields.
    /// </summary>
    public async Task AddEntryToUniverse(TextBox the_text_window)
    {
        long firstFreeAddress = 0;
        Entry anEntry = new Entry();

        try
        {
            using(stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                using(write_access_1 = new BinaryWriter(stream_1))
                {
                    using(read_access_1 = new BinaryReader(stream_1))
                    {
                        // Get the entries Number...
                        firstFreeAddress = GetNewEntryNumber();
                        anEntry.SetEntryNumber(firstFreeAddress);
                        // Get the Entry's name (if any)...
                        await anEntry.EnterEntryName(the_text_window);
                        await anEntry.PopulateDataComponents_II(the_text_window);
                        // Returns after each component data type has been entered...User may also "delete" the components...
                        await anEntry.EnterFastFind(the_text_window);
                        // Get connection components if any...(That means to 'explode', 'implode', or 'flat-track' or any other type of curve...)
                        anEntry = await PopulateConnectionComponents(anEntry, the_text_window);
                        (_, anEntry) = await StoreEntryPropagated(anEntry, the_text_window);
                    }
                }
            }
        }
        catch(UnauthorizedAccessException e)
        {
            MessageBox.Show($"Add Entry Operation Unauthorized Access Exception: {e}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        catch(FileNotFoundException e)
        {
            MessageBox.Show($"Add Entry Operation File-not-Found Issue: {e}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        catch(IOException e)
        {
            MessageBox.Show($"Add Entry Operation I/O Error: {e}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        catch(Exception e)
        {
            MessageBox.Show($"Add Entry Operation General Exception: {e}", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        // Ok, we're done storing this Entry...  So now show the user what has been accomplished...
        Utilities.put_cursor_in_textbox_and_move_to_end_of_text(the_text_window);
        the_text_window.AppendText($"\n\nYou have just completed entering this Entry:\n\n");
        // The stored Entry, including its final EntrySize set by StoreEntryPropagated, is echoed
        // back to the user.
        the_text_window.AppendText($"{anEntry}\n\n");
        the_text_window.AppendText($"\nCan make corrections to this Entry by selecting Edit Entry, and can delete this Entry by selecting Delete Entry in the menu bar.\n\n");
    }

    /// <summary>
    /// Opens the file and returns the result of OnlyReadNextEntryNumber. Failures return -1 for
    /// access denied, -2 for file not found, -3 for other I/O errors and -4 for anything else, so
    /// any negative result means the number was not read.
    /// </summary>
    public long GetEntryNumber()
    {
        var anEntry = new Entry();

        try
        {
            using(stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                using(write_access_1 = new BinaryWriter(stream_1))
                {
                    using(read_access_1 = new BinaryReader(stream_1))
                    {
                        // Returning from inside the nested using blocks still disposes the reader,
                        // writer and stream before the value reaches the caller.
                        return OnlyReadNextEntryNumber();
                    }
                }
            }
        }
        catch(UnauthorizedAccessException)
        {
            MessageBox.Show("Access denied by Operating System because of I/O Error or Security Error.", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            return -1;
        }
        catch(FileNotFoundException e)
        {
            MessageBox.Show($"{e} File not found exception!", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            return -2;
        }
        catch(IOException e)
        {
            MessageBox.Show($"{e} I/O Error occurred!", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            return -3;
        }
        catch(Exception e)
        {
            MessageBox.Show(e.Message);
            return -4;
        }
    }
}
