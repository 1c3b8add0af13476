/*
 * Turns the contents of a data-entry form into a stored entry, either a brand-new entry or a
 * replacement for an existing one. CreateEntry walks the form's panels in order, reads each
 * panel's combo boxes, feeds each accepted value back into the form's suggestion lists, and builds
 * one component per recognized panel. Invalid input shows a message and returns before anything is
 * deleted or stored. In edit mode it copies the IsAuto flag from matching old connections, deletes
 * the old entry, then stores the new one and writes the result to the output text box. All of this
 * happens while the class's file stream, writer and reader stay open.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    partial class Universe
    {
        // The public CreateEntry Method is the main points of contact for both EntryNew and EntryEdit Actions...
        // It performs the following actions: it probes the DataInputWindow 
        // besides filling in options boxes into the DataInputWindow, provides
        // whole sets of new options for Component Name and Units...
        // So it has a whole set of UI-to-DBM interactions during Entry Processing...
        public async Task CreateEntry(DataInputWindow DataInputWindow1, TextBox the_text_window, short entryMode, Entry EntryToEdit, 
            long entryStatusAttributePosition)
        {
            // inputEntry collects the entry number, name, fast-find text and one component per
            // recognized panel. It goes to StoreEntryPropagated only after every panel has been
            // read without error. After that call it is replaced by the entry the call returns, so
            // later code reports the stored result rather than this form copy.
            Entry inputEntry = new Entry();
            Label theLabel = new Label();
            Grid theGrid;
            ComboBox theCombobox;
            TextBox theTextBox;

            // These holders are declared once for the whole panel loop, not once per panel. A
            // panel overwrites only the holders its own combo boxes set. So if two panels of the
            // same kind appear and the second lacks one of the boxes, the value read from the
            // first panel goes into the second component as well.
            string numericName = "", numericUnits = "", textName = "", textContent = "";
            string dateTimeName = "", dateTimeValue = "";
            string entryName = "", fastFind = "";
            string entryNumAsStr = "", conRefDes = "";
            string cTrackEntryNumAsStr = "", cTrackNameConnection = "", cTrackRefDes = "", cTrackRelConnection = "", cTrackRelRefDes = "";
            // Keeps the raw text of the numeric box so that exactly what was typed goes into the
            // suggestion list. The parsed decimal goes into the component.
            string numericValue = "";
            // Starts at zero. A Numeric panel with no box named numericValue therefore stores 0,
            // or the value parsed for an earlier Numeric panel, since the holder is not reset
            // between panels.
            decimal nonStringNumericValue = 0.0M;
            // Used only as the out target of DateTime.TryParse; its Ticks are what get stored.
            DateTime DateTimeVariable;
            // Holds the date as DateTime ticks, which are 100-nanosecond units. It stays 0 unless
            // a DateTimeValue box parses; two values one second apart differ by 10,000,000 ticks.
            Int64 dateTimeLongForm = 0;
            // Shared by all six connection panel kinds. Convert.ToInt64 sets it from the typed
            // entry number, and then RetrieveEntryNumber must accept that number before the panel
            // can produce a component.
            Int64 connectionEntryNumber = 0;
            // Passed by ref to RetrieveEntryNumber, and its EntryName becomes the connection's
            // target name. Because one instance is reused for every panel, a connection panel
            // without an entry-number box takes the name left by the last lookup. If no lookup has
            // run yet, it takes the name of this fresh Entry.
            Entry candidateConnectionEntry = new Entry();
            // Only needed to fill the second ref argument of RetrieveEntryNumber; its value is
            // never read in this method.
            Int64 candidateNumberOfAttributesThenRecordSize = 0;

            // One try covers opening the file, reading the whole form, and the awaited delete and
            // store calls. Any exception from those is turned into a message box by the catch
            // clauses at the bottom instead of reaching the caller.
            try
            {
                // The stream, writer and reader are assigned to members of the class rather than
                // to locals. The using blocks dispose them however the method leaves, including
                // every early validation return. The awaited delete and store calls further down
                // run while the file is still open. OpenOrCreate creates a missing file as an
                // empty one instead of raising FileNotFoundException.
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    // Writer and reader both wrap the same stream, so any read or write through
                    // either moves the one shared file position.
                    using (write_access_1 = new BinaryWriter(stream_1))
                    {
                        // Everything from here to the final report runs inside these three using
                        // scopes.
                        using (read_access_1 = new BinaryReader(stream_1))
                        {
                            #region EntryNumberEntryUtilities

                            // Mode 1 is a new entry and draws a fresh number from
                            // GetNewEntryNumber. Mode 2 is an edit and takes the number typed in
                            // the form's entryNumber box. Text there that is not a whole number
                            // makes Convert.ToInt64 throw FormatException, which only the last
                            // catch clause handles, by showing its message.
                            if (entryMode == 1)
                                inputEntry.EntryNumber = GetNewEntryNumber(); // overwrite it

                            else if (entryMode == 2)
                                inputEntry.EntryNumber = Convert.ToInt64((DataInputWindow1.entryNumber.Text)); // Must Include

                            else
                            {
                                // Any mode other than 1 or 2 is reported as an internal engine
                                // error, and the whole WPF application is asked to shut down.
                                MessageBox.Show($"Invalid Entry Mode = {entryMode} . Database Engine error. Report.", "Abort", MessageBoxButton.OK,
                                    MessageBoxImage.Warning);
                                Application.Current.Shutdown();
                            }

                            #endregion

                            // Panels are read in the order they appear in InnerStackPanel, and
                            // components are appended in that same order. The stored component
                            // order therefore follows the form's layout from top to bottom. Each
                            // child is expected to be a StackPanel whose Name selects the
                            // component kind.
                            for (int j = 0; j < DataInputWindow1.InnerStackPanel.Children.Count; j++)
                            {
                                if (DataInputWindow1.InnerStackPanel.Children[j] is StackPanel theStackPanel)
                                {
                                    // The switch has no default. A StackPanel whose Name matches
                                    // none of the cases is skipped silently and adds no component.
                                    switch (theStackPanel.Name)
                                    {
                                        case "Entry_Name":
                                            // Every child of the Entry_Name panel is scanned. If
                                            // more than one ComboBox is present, the text of the
                                            // last one becomes the entry name.
                                            for (int child = 0; child < theStackPanel.Children.Count; child++)
                                            {
                                                if (theStackPanel.Children[child] is ComboBox)
                                                {
                                                    theCombobox = (ComboBox)theStackPanel.Children[child];
                                                    entryName = theCombobox.Text;
                                                    inputEntry.EntryName = theCombobox.Text;
                                                    // The same refresh pattern is used for every box in
                                                    // this method. Add appends the typed text;
                                                    // Distinct().ToList() builds a new list without
                                                    // repeats, keeping first-occurrence order. Example:
                                                    // ["Pump","Valve"] plus "Pump" gives
                                                    // ["Pump","Valve","Pump"], which becomes
                                                    // ["Pump","Valve"]. The list object is replaced, so
                                                    // ItemsSource must be set again for the box to show
                                                    // it.
                                                    DataInputWindow1.entryNameList.Add(entryName);
                                                    DataInputWindow1.entryNameList = DataInputWindow1.entryNameList.Distinct().ToList();
                                                    theCombobox.ItemsSource = DataInputWindow1.entryNameList;
                                                    // Leaves no item selected in the refreshed list, so
                                                    // the box does not point at an entry of the old
                                                    // list.
                                                    theCombobox.SelectedIndex = -1;
                                                }

                                                if (theStackPanel.Children[child] is Label)
                                                    theLabel = (Label)theStackPanel.Children[child];
                                            }

                                            break;

                                        case "Fast_Find":
                                            // Same scan as the Entry_Name panel. The last ComboBox
                                            // found supplies the fast-find text, and its
                                            // suggestions are refreshed the same way.
                                            for (int child3 = 0; child3 < theStackPanel.Children.Count; child3++)
                                            {
                                                if (theStackPanel.Children[child3] is ComboBox)
                                                {
                                                    theCombobox = (ComboBox)theStackPanel.Children[child3];
                                                    fastFind = theCombobox.Text;
                                                    inputEntry.FastFind = theCombobox.Text;
                                                    DataInputWindow1.FastFindList.Add(fastFind);
                                                    DataInputWindow1.FastFindList = DataInputWindow1.FastFindList.Distinct().ToList();
                                                    theCombobox.ItemsSource = DataInputWindow1.FastFindList;
                                                    theCombobox.SelectedIndex = -1;
                                                }

                                                if (theStackPanel.Children[child3] is Label)
                                                    theLabel = (Label)theStackPanel.Children[child3];
                                            }

                                            break;

                                        case "Numeric":
                                            // Numeric, Text, Date_Time and all connection panels
                                            // expect a Grid as their first child. A panel with no
                                            // children at all makes Children[0] throw
                                            // ArgumentOutOfRangeException, which only the final
                                            // catch clause reports.
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // Numeric boxes are matched by Name. A ComboBox with
                                                        // any other name is ignored here, whereas in the
                                                        // Text and connection panels an unknown box aborts
                                                        // the entry.
                                                        switch (theCombobox.Name)
                                                        {
                                                            case "numericName":
                                                                numericName = theCombobox.Text;
                                                                DataInputWindow1.numericNameList.Add(numericName);
                                                                DataInputWindow1.numericNameList = DataInputWindow1.numericNameList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.numericNameList;
                                                                theCombobox.SelectedIndex = -1;
                                                                break;

                                                            case "numericValue":
                                                                numericValue = theCombobox.Text;
                                                                try
                                                                {
                                                                    // Convert.ToDecimal parses with the current culture,
                                                                    // so "12.5" gives 12.5M where a dot is the decimal
                                                                    // separator. Empty text or text like "12x" throws
                                                                    // FormatException. Text beyond decimal range throws
                                                                    // OverflowException. Either one lands in this catch.
                                                                    nonStringNumericValue = Convert.ToDecimal(theCombobox.Text);
                                                                }
                                                                catch (Exception)
                                                                {
                                                                    MessageBox.Show("Invalid Numeric Value. Re-enter.", "Alert", MessageBoxButton.OK,
                                                                        MessageBoxImage.Information);
                                                                    // This return leaves through the using blocks, so
                                                                    // the file is closed and nothing is deleted or
                                                                    // stored. Suggestion lists already refreshed for
                                                                    // earlier boxes keep those additions.
                                                                    return;
                                                                }

                                                                // Unlike the name and units boxes, the value text
                                                                // joins its suggestion list only after it has
                                                                // parsed, so rejected numbers never appear as
                                                                // suggestions.
                                                                DataInputWindow1.numericValueList.Add(numericValue);
                                                                DataInputWindow1.numericValueList = DataInputWindow1.numericValueList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.numericValueList;
                                                                theCombobox.SelectedIndex = -1;
                                                                break;

                                                            case "numericUnits":
                                                                numericUnits = theCombobox.Text;
                                                                DataInputWindow1.numericUnitsList.Add(numericUnits);
                                                                DataInputWindow1.numericUnitsList = DataInputWindow1.numericUnitsList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.numericUnitsList;
                                                                theCombobox.SelectedIndex = -1;
                                                                break;
                                                        }
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                // The message is shown and the method returns; no
                                                // component is built for this panel, and the entry
                                                // as a whole is not stored.
                                                MessageBox.Show("Numeric Data Input Form error. Close out form and retry.");
                                                return;
                                            }

                                            // The component is built only after every grid child
                                            // has been read. NumberOfComponents goes up by one
                                            // after each Add here and in every other case, keeping
                                            // it equal to the number of components added by this
                                            // method.
                                            inputEntry.theComponents.Add(new NumericData(numericName, nonStringNumericValue, numericUnits));
                                            inputEntry.NumberOfComponents++;
                                            break;

                                        case "Text":
                                            // Reads the Text panel's grid. The two named combo
                                            // boxes and an optional text box all feed the same
                                            // name and content holders.
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // Only comboBoxTextContent and comboBoxTextName are
                                                        // accepted. Any other named ComboBox in this grid
                                                        // aborts the whole entry.
                                                        if (theCombobox.Name == "comboBoxTextContent")
                                                        {
                                                            textContent = theCombobox.Text;
                                                            DataInputWindow1.textContentList.Add(textContent);
                                                            DataInputWindow1.textContentList = DataInputWindow1.textContentList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.textContentList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else if (theCombobox.Name == "comboBoxTextName")
                                                        {
                                                            textName = theCombobox.Text;
                                                            DataInputWindow1.textNameList.Add(textName);
                                                            DataInputWindow1.textNameList = DataInputWindow1.textNameList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.textNameList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else
                                                        {
                                                            MessageBox.Show("Text Data Input Form error. Close out form and retry.");
                                                            return;
                                                        }
                                                    }

                                                    // A TextBox named textBoxTextContent also supplies
                                                    // content. Both it and comboBoxTextContent write
                                                    // textContent, so whichever comes later in the
                                                    // grid's child order decides the stored text.
                                                    // TextBoxes with other names are ignored.
                                                    if (theGrid.Children[child] is TextBox)
                                                    {
                                                        theTextBox = (TextBox)theGrid.Children[child];

                                                        if (theTextBox.Name ==
                                                            "textBoxTextContent")
                                                            textContent = theTextBox.Text;
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                MessageBox.Show("Text Data Input Form Architectural error. No grid. Close out form and retry.");
                                                return;
                                            }


                                            // One TextData per Text panel, holding the last name
                                            // and content read from that panel's grid.
                                            inputEntry.theComponents.Add(new TextData(textName, textContent));
                                            inputEntry.NumberOfComponents++;
                                            break;


                                        case "Date_Time":
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // Date_Time boxes are matched by Name. A box with
                                                        // any other name is ignored, as in the Numeric
                                                        // panel.
                                                        switch (theCombobox.Name)
                                                        {
                                                            case "DateTimeName":
                                                                dateTimeName = theCombobox.Text;
                                                                DataInputWindow1.dateTimeNameList.Add(dateTimeName);
                                                                DataInputWindow1.dateTimeNameList = DataInputWindow1.dateTimeNameList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.dateTimeNameList;
                                                                theCombobox.SelectedIndex = -1;
                                                                break;

                                                            case "DateTimeValue":
                                                                // The raw text is added to the suggestion list
                                                                // before it is parsed, so text that TryParse rejects
                                                                // still remains among the suggestions after the
                                                                // entry is refused.
                                                                dateTimeValue = theCombobox.Text;
                                                                DataInputWindow1.dateTimeValueList.Add(dateTimeValue);
                                                                DataInputWindow1.dateTimeValueList = DataInputWindow1.dateTimeValueList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.dateTimeValueList;
                                                                theCombobox.SelectedIndex = -1;

                                                                // TryParse uses the current culture, so the same
                                                                // text can parse differently on machines with
                                                                // different settings. On success only Ticks is kept;
                                                                // the text itself is not stored in the component.
                                                                if (DateTime.TryParse(dateTimeValue, out DateTimeVariable))
                                                                    dateTimeLongForm = DateTimeVariable.Ticks;

                                                                else
                                                                {
                                                                    // Parsing failure refuses the whole entry. The user
                                                                    // gets a chance to correct the date, and nothing has
                                                                    // been written for this attempt.
                                                                    MessageBox.Show("Entered an invalid date. Re-enter.", "Invalid", MessageBoxButton.OK,
                                                                        MessageBoxImage.Warning);
                                                                    return;
                                                                }

                                                                break;
                                                        }
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                MessageBox.Show("Date-Time Data Input Form error. Close out form and retry.");
                                                return;
                                            }

                                            // TheDateTime receives the name and the tick count. A
                                            // panel without a DateTimeValue box stores 0 ticks, or
                                            // the ticks from an earlier Date_Time panel.
                                            inputEntry.theComponents.Add(new TheDateTime(dateTimeName, dateTimeLongForm));
                                            inputEntry.NumberOfComponents++;
                                            break;


                                        case "Explode":
                                            // Reads an Explode panel. The entry-number box must
                                            // name an existing active entry, and the reference
                                            // designator box is optional text.
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // The two accepted names are ExplodeToThisEntryNum
                                                        // and ExplosionRefDes. Any other named ComboBox
                                                        // aborts the entry.
                                                        if (theCombobox.Name == "ExplodeToThisEntryNum")
                                                        {
                                                            entryNumAsStr = theCombobox.Text;

                                                            try
                                                            {
                                                                // Convert.ToInt64 accepts whole numbers only: "42"
                                                                // gives 42. "4.2" and empty text throw
                                                                // FormatException, and digits beyond Int64 range
                                                                // throw OverflowException. All of these end here.
                                                                connectionEntryNumber = Convert.ToInt64(entryNumAsStr);
                                                            }
                                                            catch (Exception)
                                                            {
                                                                MessageBox.Show("Invalid Entry Number Value -- re-enter...", "Invalid",
                                                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                                                                return;
                                                            }

                                                            // RetrieveEntryNumber fills candidateConnectionEntry
                                                            // for the typed number. A false result is reported
                                                            // as the number not being an active entry in this
                                                            // universe, and the entry is refused.
                                                            if (!(RetrieveEntryNumber(connectionEntryNumber, ref candidateConnectionEntry,
                                                                    ref candidateNumberOfAttributesThenRecordSize)))
                                                            {
                                                                MessageBox.Show(
                                                                    $"Cannot connect to Connection Entry Number {connectionEntryNumber} since it is not an Active Entry in this {UniverseName} Universe.",
                                                                    "Error",
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                                                return;
                                                            }


                                                            else
                                                            {
                                                                // The number text joins the suggestion list only
                                                                // after the lookup succeeded, so refused numbers are
                                                                // not offered again.
                                                                DataInputWindow1.ExplodeNumList.Add(entryNumAsStr);
                                                                DataInputWindow1.ExplodeNumList = DataInputWindow1.ExplodeNumList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.ExplodeNumList;
                                                                theCombobox.SelectedIndex = -1;
                                                            }
                                                        }

                                                        else if (theCombobox.Name == "ExplosionRefDes")
                                                        {
                                                            // Reference designator text is taken as typed, with
                                                            // no check.
                                                            conRefDes = theCombobox.Text;
                                                            DataInputWindow1.ExplodeRefDesList.Add(conRefDes);
                                                            DataInputWindow1.ExplodeRefDesList = DataInputWindow1.ExplodeRefDesList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.ExplodeRefDesList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else
                                                        {
                                                            MessageBox.Show("Explosion Data Input Form error. Close out form and retry.");
                                                            return;
                                                        }
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                MessageBox.Show("Explosion Data Input Form Architectural error. No grid. Close out form and retry.");
                                                return;
                                            }

                                            // Explode connections get type 'x' and an empty
                                            // component name. The same conRefDes is passed in two
                                            // argument positions, with an empty string between
                                            // them. The target entry name comes from the lookup
                                            // rather than from the form.
                                            inputEntry.theComponents.Add(new ConnectionData("", 'x', connectionEntryNumber,
                                                candidateConnectionEntry.EntryName,
                                                conRefDes, "", conRefDes, 0));

                                            inputEntry.NumberOfComponents++;
                                            break;

                                        case "Implode":
                                            // Same steps as Explode with the Implode box names and
                                            // lists. The resulting connection gets type 'i'.
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // The accepted names here are ImplodeToThisEntryNum
                                                        // and ImplosionRefDes; anything else aborts.
                                                        if (theCombobox.Name == "ImplodeToThisEntryNum")
                                                        {
                                                            entryNumAsStr = theCombobox.Text;

                                                            try
                                                            {
                                                                // Same whole-number rule as Explode: "42" becomes
                                                                // 42, while fractional, empty or out-of-range text
                                                                // is refused.
                                                                connectionEntryNumber = Convert.ToInt64(entryNumAsStr);
                                                            }

                                                            catch (Exception)
                                                            {
                                                                MessageBox.Show("Invalid Entry Number Value -- re-enter...", "Invalid",
                                                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                                                                return;
                                                            }

                                                            // The target must be found by RetrieveEntryNumber,
                                                            // exactly as for Explode.
                                                            if (!RetrieveEntryNumber(connectionEntryNumber, ref candidateConnectionEntry,
                                                                    ref candidateNumberOfAttributesThenRecordSize))

                                                            {
                                                                MessageBox.Show(
                                                                    $"Cannot connect to Connection Entry Number {connectionEntryNumber} since it is not an Active Entry in this {UniverseName} Universe.",
                                                                    "Error",
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                                                return;
                                                            }

                                                            else
                                                            {
                                                                // Added only after the lookup succeeds, matching the
                                                                // Explode panel's rule.
                                                                DataInputWindow1.ImplodeNumList.Add(entryNumAsStr);
                                                                DataInputWindow1.ImplodeNumList = DataInputWindow1.ImplodeNumList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.ImplodeNumList;
                                                                theCombobox.SelectedIndex = -1;
                                                            }
                                                        }

                                                        else if (theCombobox.Name == "ImplosionRefDes")
                                                        {
                                                            // Reference designator text is taken as typed, with
                                                            // no check.
                                                            conRefDes = theCombobox.Text;
                                                            DataInputWindow1.ImplodeRefDesList.Add(conRefDes);
                                                            DataInputWindow1.ImplodeRefDesList = DataInputWindow1.ImplodeRefDesList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.ImplodeRefDesList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else
                                                        {
                                                            MessageBox.Show("Implosion Data Input Form error. Close out form and retry.");
                                                            return;
                                                        }
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                MessageBox.Show("Implosion Data Input Form Architectural error. No grid. Close out form and retry.");
                                                return;
                                            }

                                            // Built like the Explode connection with type 'i':
                                            // empty name, the looked-up entry name, and conRefDes
                                            // in two positions.
                                            inputEntry.theComponents.Add(new ConnectionData("", 'i', connectionEntryNumber,
                                                candidateConnectionEntry.EntryName,
                                                conRefDes, "", conRefDes, 0));

                                            inputEntry.NumberOfComponents++;
                                            break;

                                        case "FlatTrack":

                                            // FlatTrack repeats the Explode steps with its own box
                                            // names and suggestion lists, and the resulting
                                            // connection gets type 'f'.
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // The accepted box names are FlatTrackToThisEntryNum
                                                        // and FlatTractionRefDes; anything else aborts.
                                                        if (theCombobox.Name == "FlatTrackToThisEntryNum")
                                                        {
                                                            entryNumAsStr = theCombobox.Text;

                                                            try
                                                            {
                                                                // Same whole-number conversion rule as the other
                                                                // connection panels.
                                                                connectionEntryNumber = Convert.ToInt64(entryNumAsStr);
                                                            }

                                                            catch (Exception)
                                                            {
                                                                MessageBox.Show("Invalid Entry Number Value -- re-enter...", "Invalid",
                                                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                                                                return;
                                                            }

                                                            // The number must resolve through
                                                            // RetrieveEntryNumber, or the entry is refused.
                                                            if (!RetrieveEntryNumber(connectionEntryNumber, ref candidateConnectionEntry,
                                                                    ref candidateNumberOfAttributesThenRecordSize))
                                                            {
                                                                MessageBox.Show(
                                                                    $"Cannot connect to Connection Entry Number {connectionEntryNumber} since it is not an Active Entry in this {UniverseName} Universe.",
                                                                    "Error",
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                                                return;
                                                            }

                                                            else
                                                            {
                                                                // Added only after the lookup succeeds, so refused
                                                                // numbers are not offered again.
                                                                DataInputWindow1.FlatTrackNumList.Add(entryNumAsStr);
                                                                DataInputWindow1.FlatTrackNumList = DataInputWindow1.FlatTrackNumList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.FlatTrackNumList;
                                                                theCombobox.SelectedIndex = -1;
                                                            }
                                                        }

                                                        else if (theCombobox.Name == "FlatTractionRefDes")
                                                        {
                                                            // Taken as typed, with no check, and fed back as a
                                                            // suggestion.
                                                            conRefDes = theCombobox.Text;
                                                            DataInputWindow1.FlatTrackRefDesList.Add(conRefDes);
                                                            DataInputWindow1.FlatTrackRefDesList = DataInputWindow1.FlatTrackRefDesList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.FlatTrackRefDesList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else
                                                        {
                                                            MessageBox.Show("Flat-Track Data Input Form error. Close out form and retry.");
                                                            return;
                                                        }
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                MessageBox.Show("Flat-Track Data Input Form Architectural error. No grid. Close out form and retry.");
                                                return;
                                            }

                                            // Type 'f', with the same argument layout as the
                                            // Explode and Implode connections.
                                            inputEntry.theComponents.Add(new ConnectionData("", 'f', connectionEntryNumber,
                                                candidateConnectionEntry.EntryName,
                                                conRefDes, "", conRefDes, 0));

                                            inputEntry.NumberOfComponents++;
                                            break;

                                        case "CustomTrack":

                                            // CustomTrack has three boxes, entry number,
                                            // connection name and reference designator. It shares
                                            // their names and suggestion lists with
                                            // CustomTrackAdvanced.
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // The entry number goes through the same conversion
                                                        // and lookup as in the other connection panels.
                                                        if (theCombobox.Name == "CustomTrackEntryNumber")
                                                        {
                                                            cTrackEntryNumAsStr = theCombobox.Text;

                                                            try
                                                            {
                                                                // "42" gives 42; fractional, empty or out-of-range
                                                                // text is refused with a message.
                                                                connectionEntryNumber = Convert.ToInt64(cTrackEntryNumAsStr);
                                                            }

                                                            catch (Exception)
                                                            {
                                                                MessageBox.Show("Invalid Entry Number Value -- re-enter...", "Invalid",
                                                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                                                                return;
                                                            }

                                                            // The target must be an entry RetrieveEntryNumber
                                                            // can return.
                                                            if (!RetrieveEntryNumber(connectionEntryNumber, ref candidateConnectionEntry,
                                                                    ref candidateNumberOfAttributesThenRecordSize))
                                                            {
                                                                MessageBox.Show(
                                                                    $"Cannot connect to Connection Entry Number {connectionEntryNumber} since it is not an Active Entry in this {UniverseName} Universe.",
                                                                    "Error",
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                                                return;
                                                            }

                                                            else
                                                            {
                                                                // This list is shared with CustomTrackAdvanced
                                                                // panels, so numbers typed in either kind of panel
                                                                // are suggested in both.
                                                                DataInputWindow1.CustomTrackEntryNumberList.Add(cTrackEntryNumAsStr);
                                                                DataInputWindow1.CustomTrackEntryNumberList = DataInputWindow1.CustomTrackEntryNumberList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.CustomTrackEntryNumberList;
                                                                theCombobox.SelectedIndex = -1;
                                                            }
                                                        }

                                                        else if (theCombobox.Name == "CustomTrackName")
                                                        {
                                                            // Unlike the fixed connection kinds, the component
                                                            // name here comes from the user.
                                                            cTrackNameConnection = theCombobox.Text;
                                                            DataInputWindow1.CustomTrackNameList.Add(cTrackNameConnection);
                                                            DataInputWindow1.CustomTrackNameList = DataInputWindow1.CustomTrackNameList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.CustomTrackNameList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else if (theCombobox.Name == "CustomTrackReferenceDes")
                                                        {
                                                            // Taken as typed and fed back into the shared
                                                            // suggestion list.
                                                            cTrackRefDes = theCombobox.Text;
                                                            DataInputWindow1.CustomTrackReferenceDesList.Add(cTrackRefDes);
                                                            DataInputWindow1.CustomTrackReferenceDesList = DataInputWindow1.CustomTrackReferenceDesList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.CustomTrackReferenceDesList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else
                                                        {
                                                            MessageBox.Show("Custom Track Data Input Form error. Close out form and retry.");
                                                            return;
                                                        }
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                MessageBox.Show("Custom Track Data Input Form Architectural error. No grid. Close out form and retry.");
                                                return;
                                            }

                                            // Type 'c', with the user's connection name and
                                            // reference designator. Both reciprocal fields are
                                            // left empty, which is what sets this panel apart from
                                            // CustomTrackAdvanced.
                                            inputEntry.theComponents.Add(new ConnectionData(cTrackNameConnection, 'c',
                                                connectionEntryNumber, candidateConnectionEntry.EntryName,
                                                cTrackRefDes, "", "", 0));

                                            inputEntry.NumberOfComponents++;
                                            break;

                                        case "CustomTrackAdvanced":

                                            // CustomTrackAdvanced reads the same three boxes as
                                            // CustomTrack, plus a reciprocal connection name and a
                                            // reciprocal reference designator.
                                            if (theStackPanel.Children[0] is Grid)
                                            {
                                                theGrid = (Grid)theStackPanel.Children[0];
                                                for (int child = 0; child < theGrid.Children.Count; child++)
                                                {
                                                    if (theGrid.Children[child] is ComboBox)
                                                    {
                                                        theCombobox = (ComboBox)theGrid.Children[child];

                                                        // The same entry-number handling as CustomTrack,
                                                        // sharing its list and box name.
                                                        if (theCombobox.Name == "CustomTrackEntryNumber")
                                                        {
                                                            cTrackEntryNumAsStr = theCombobox.Text;

                                                            try
                                                            {
                                                                // Same whole-number rule: "42" gives 42; other text
                                                                // is refused.
                                                                connectionEntryNumber = Convert.ToInt64(cTrackEntryNumAsStr);
                                                            }

                                                            catch (Exception)
                                                            {
                                                                MessageBox.Show("Invalid Entry Number Value -- re-enter...", "Invalid",
                                                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                                                                return;
                                                            }

                                                            // The target must resolve through
                                                            // RetrieveEntryNumber, or the entry is refused.
                                                            if (!RetrieveEntryNumber(connectionEntryNumber, ref candidateConnectionEntry,
                                                                    ref candidateNumberOfAttributesThenRecordSize))
                                                            {
                                                                MessageBox.Show(
                                                                    $"Cannot connect to Connection Entry Number {connectionEntryNumber} since it is not an Active Entry in this {UniverseName} Universe.",
                                                                    "Error",
                                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                                                return;
                                                            }
                                                            else
                                                            {
                                                                // Shared with CustomTrack, so numbers accepted here
                                                                // also appear as suggestions there.
                                                                DataInputWindow1.CustomTrackEntryNumberList.Add(cTrackEntryNumAsStr);
                                                                DataInputWindow1.CustomTrackEntryNumberList = DataInputWindow1.CustomTrackEntryNumberList.Distinct().ToList();
                                                                theCombobox.ItemsSource = DataInputWindow1.CustomTrackEntryNumberList;
                                                                theCombobox.SelectedIndex = -1;
                                                            }
                                                        }

                                                        else if (theCombobox.Name == "CustomTrackName")
                                                        {
                                                            // The connection name, free text as in CustomTrack.
                                                            cTrackNameConnection = theCombobox.Text;
                                                            DataInputWindow1.CustomTrackNameList.Add(cTrackNameConnection);
                                                            DataInputWindow1.CustomTrackNameList = DataInputWindow1.CustomTrackNameList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.CustomTrackNameList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else if (theCombobox.Name == "CustomTrackReferenceDes")
                                                        {
                                                            // The reference designator, free text as in
                                                            // CustomTrack.
                                                            cTrackRefDes = theCombobox.Text;
                                                            DataInputWindow1.CustomTrackReferenceDesList.Add(cTrackRefDes);
                                                            DataInputWindow1.CustomTrackReferenceDesList = DataInputWindow1.CustomTrackReferenceDesList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.CustomTrackReferenceDesList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }
                                                        
                                                        else if (theCombobox.Name == "CustomTrackReciprocalConnectionName")
                                                        {
                                                            // The reciprocal connection name, free text with its
                                                            // own suggestion list.
                                                            cTrackRelConnection = theCombobox.Text;
                                                            DataInputWindow1.CustomTrackReciprocalConnectionNameList.Add(cTrackRelConnection);
                                                            DataInputWindow1.CustomTrackReciprocalConnectionNameList = DataInputWindow1.CustomTrackReciprocalConnectionNameList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.CustomTrackReciprocalConnectionNameList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else if (theCombobox.Name == "CustomTrackReciprocalRefDes")
                                                        {
                                                            // The reciprocal reference designator, free text
                                                            // with its own suggestion list.
                                                            cTrackRelRefDes = theCombobox.Text;
                                                            DataInputWindow1.CustomTrackReciprocalRefDesList.Add(cTrackRelRefDes);
                                                            DataInputWindow1.CustomTrackReciprocalRefDesList = DataInputWindow1.CustomTrackReciprocalRefDesList.Distinct().ToList();
                                                            theCombobox.ItemsSource = DataInputWindow1.CustomTrackReciprocalRefDesList;
                                                            theCombobox.SelectedIndex = -1;
                                                        }

                                                        else
                                                        {
                                                            MessageBox.Show("Custom Track Advanced Data Input Form error. Close out form and retry.");
                                                            return;
                                                        }
                                                    }
                                                }
                                            }

                                            else
                                            {
                                                MessageBox.Show("Custom Track Advanced Data Input Form Architectural error. No grid. Close out form and retry.");
                                                return;
                                            }

                                            // Still type 'c', so the stored component does not say
                                            // which panel kind produced it. Only the filled
                                            // reciprocal fields tell it apart from a plain
                                            // CustomTrack connection.
                                            inputEntry.theComponents.Add(new ConnectionData(cTrackNameConnection, 'c',
                                                connectionEntryNumber, candidateConnectionEntry.EntryName,
                                                cTrackRefDes, cTrackRelConnection, cTrackRelRefDes, 0));
                                            
                                            inputEntry.NumberOfComponents++;
                                            break;
                                    }
                                }//end if thestackpanel
                                else
                                {
                                    // A non-StackPanel child is only reported. The loop goes on,
                                    // and the entry is still stored without anything from that
                                    // child.
                                    MessageBox.Show("Fault Situation: Inner Stack Panel contains item that is NOT a Stack Panel!",
                                            "Development Work", MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }// End FOR loop  (outer for loop)

                            // In edit mode, connections that were not changed keep their IsAuto
                            // flag. Every old connection is compared with every new one, so the
                            // work grows with old count times new count: 3 old and 4 new
                            // connections make 12 comparisons.
                            if (entryMode == 2)
                            {
                                foreach (Components component1 in EntryToEdit.theComponents)
                                {
                                    if (component1 is ConnectionData connection1)
                                    {
                                        foreach (Components component2 in inputEntry.theComponents)
                                        {
                                            if (component2 is ConnectionData connection2)
                                            {
                                                // Seven fields must all match; the stored status
                                                // attributes are not compared. If the new entry
                                                // holds two identical connections, both receive the
                                                // flag. If two matching old connections differ in
                                                // IsAuto, the one later in the old entry's order
                                                // wins, because it is applied last.
                                                if ((connection1.ComponentName == connection2.ComponentName)
                                                    && (connection1.ComponentType == connection2.ComponentType)
                                                    && (connection1.ConnectionEntryNumber == connection2.ConnectionEntryNumber)
                                                    && (connection1.ConnectionEntryName == connection2.ConnectionEntryName)
                                                    && (connection1.ReferenceDesignator == connection2.ReferenceDesignator)
                                                    && (connection1.ReciprocalComponentName == connection2.ReciprocalComponentName)
                                                    && (connection1.ReciprocalReferenceDesignator == connection2.ReciprocalReferenceDesignator)
                                                    // && not checking status attributes
                                                   )
                                                {
                                                    // New connections with no match keep whatever IsAuto
                                                    // value the ConnectionData constructor gave them.
                                                    connection2.IsAuto = connection1.IsAuto;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            #region MainEntryMgrHandoff

                            // Delete what's there first, then create it and then propagate...
                            if (entryMode == 2)
                                await DeleteEntryPropagated2(EntryToEdit, entryStatusAttributePosition, the_text_window);

                            // In edit mode this runs only after the old entry has been deleted.
                            // Both calls are awaited while the file opened above is still open. If
                            // either throws, the catch clauses below report it and the output text
                            // is skipped. Item1 of the returned tuple is not used here.
                            Tuple<long, Entry> newEntryTuple = await StoreEntryPropagated(inputEntry, the_text_window);

                            // From here on, inputEntry is the entry the store call returned. The
                            // printed number and contents therefore reflect what was stored, not
                            // only what the form held.
                            inputEntry = newEntryTuple.Item2;

                            #region AlertMessagesForUsers

                            // The current verbose setting is saved so that it can be restored once
                            // the report has been written.
                            bool hold = Utilities.verbose;
                            Utilities.verbose = true;


                            if (entryMode == 1)
                            {
                                // The entry's own string form supplies the body of the report.
                                the_text_window.AppendText($"\n>>>>  New Entry No. {inputEntry.EntryNumber} created:\n\n");
                                the_text_window.AppendText($"{inputEntry}\n");
                            }

                            else if (entryMode == 2)
                            {
                                // An edit reports under its own heading; the number printed comes
                                // from the stored entry.
                                the_text_window.AppendText($"\n####  Edited Entry No. {inputEntry.EntryNumber} is:\n\n");
                                the_text_window.AppendText($"{inputEntry}\n");
                            }


                            // Focusing the box and selecting a zero-length range at Text.Length
                            // puts the caret after the report just appended.
                            the_text_window.Focus();
                            the_text_window.Select(the_text_window.Text.Length, 0);
                            // Restores the verbose setting saved before the report.
                            Utilities.verbose = hold;

                            #endregion

                            // A normal exit; the using blocks still dispose the reader, writer and
                            // stream on the way out.
                            return;

                            #endregion
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessException does not derive from IOException, so it needs its
                // own clause. It can come from opening the file or from any of the awaited calls.
                MessageBox.Show("Access denied by Operating System because of I/O Error or Security Error.",
                    "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (FileNotFoundException e)
            {
                // FileNotFoundException derives from IOException, so it must come before the
                // IOException clause to be reached. Interpolating e shows its full ToString,
                // including the stack trace.
                MessageBox.Show($"{e} File not found exception!", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (IOException e)
            {
                // Catches the remaining I/O failures from opening the file or from the awaited
                // delete and store calls, again showing the full exception text.
                MessageBox.Show($"{e} I/O Error occurred!", "Problem", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception e)
            {
                // Everything else ends here with only its Message. That includes FormatException
                // from the edit-mode entry number and ArgumentOutOfRangeException from a panel
                // with no children.
                MessageBox.Show(e.Message);
            }

            // Every catch path falls through to a normal return. The awaiting caller gets a
            // completed Task with no exception, whether the entry was stored, refused by
            // validation, or failed with an error.
            return;
        }

        // End CreateEntry Method
    }
}
