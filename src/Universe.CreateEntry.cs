/*
 * Turns the contents of a data-input window into one Entry and writes it through the storage
 * helpers of this class, either as a new entry or as a replacement for an entry being edited.
 * CreateEntry opens the universe file and walks the window's named stack panels in order. Each
 * panel's combo boxes become a numeric, text or date-time component, or a connection component of
 * one of four type letters; every connection must point at an entry that RetrieveEntryNumber_2
 * finds. Each value read is also appended to a history list on the window, deduplicated and
 * rebound to its combo box. In edit mode the old entry's IsAuto flags are copied onto matching
 * connections, the old entry is deleted and the new one is stored, and the stored result is
 * printed to the text window.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Garredex;
internal partial class Universe
{

    /// <summary>
    /// Builds, validates and stores one entry. entryMode 1 asks GetNewEntryNumber for a fresh
    /// number. entryMode 2 takes the number typed in the window's entryNumber box, and only in that
    /// mode are EntryToEdit and entryStatusAttributePosition used, to copy IsAuto flags and to
    /// remove the old copy. Every validation failure shows a message and returns from inside the
    /// panel loop, before anything is deleted or stored. The window's history lists change as
    /// fields are read, so they keep values from a form that a later field then causes to be
    /// rejected.
    /// </summary>
    public async Task CreateEntry(DataInputWindow DataInputWindow1, System.Windows.Controls.TextBox the_text_window,
        short entryMode, Entry EntryToEdit, long entryStatusAttributePosition)
    {

        // The new entry starts empty even when editing. Components are not copied from
        // EntryToEdit, so the stored entry holds only the components built from the panels on the
        // form, in panel order, plus the IsAuto values copied further down.
        Entry inputEntry = new();

        // aLabel receives any Label found in the name and fast-find panels. The other three are
        // reused scratch references for the grid and controls of whichever panel is being read.
        System.Windows.Controls.Label aLabel = new();
        System.Windows.Controls.Grid aGrid;
        System.Windows.Controls.ComboBox aComboBox;
        System.Windows.Controls.TextBox aTextBox;

        // These locals are declared once for the whole panel loop and never reset between panels.
        // If a panel lacks one of its boxes, the component built for it takes the value left by an
        // earlier panel, or the empty string if no panel set it. For example, nameOfText is
        // written both by the Entry_Name panel and by the Text panel's name box.
        string numericName = "";
        string numericUnits = "";
        string nameOfText = "";
        string textContent = "";
        string nameOfDateTime = "";
        string valueOfDateTime = "";
        string componentName = "";
        string FastFind = "";
        string numericValue = "";
        string ExplodeNum = "";
        string ImplodeNum = "";
        string FlatTrackNum = "";
        string CustomTrackNum = "";
        string CustomTrackName = "";
        string ExplodeReferenceDesignator = "";
        string FlatTrackReferenceDesignator = "";
        string OriginReferenceDesignator = "";
        string CustomTrackReferenceDesignator = "";
        string CustomTrackReciprocalConnectionName = "";
        string CustomTrackReciprocalRefDes = "";

        // Stays 0 unless a numericValue box parses. A Numeric panel without that box therefore
        // stores 0, or the value of an earlier Numeric panel.
        decimal theNumericValue = 0.0m;

        DateTime parsedDateTime;
        // ticksValue holds the DateTime.Ticks count, in 100-nanosecond intervals, of the last date
        // that parsed. targetEntryNum is the entry number of the most recent connection panel and
        // is shared by all four connection kinds.
        long ticksValue = 0;
        long targetEntryNum = 0L;

        // RetrieveEntryNumber_2 fills these two through ref when a connection target is found, and
        // the found entry's EntryName is then written into the connection component. Like the
        // locals above, they carry over from one connection panel to the next.
        Entry ConnectionEntry = new Entry();
        long connectionEntryStatusPosition = 0;

        // The catch blocks at the end turn I/O failures, and any other exception from the steps
        // inside, into a message box. This includes failures from the awaited delete and store, so
        // they do not fault the returned Task.
        try
        {
            // stream_1, write_access_1 and read_access_1 are members of the class rather than
            // locals, so they refer to this open file for as long as these using blocks run,
            // including during the awaited delete and store below. OpenOrCreate creates an empty
            // file at FilePathAndName when none exists instead of failing.
            using (stream_1 = new FileStream(FilePathAndName, System.IO.FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                // The writer and the reader wrap the same FileStream, so they share one file
                // position. When the blocks end, the reader, the writer and then the stream are
                // disposed, which closes the file on every return path below.
                using (write_access_1 = new BinaryWriter(stream_1))
                {
                    using (read_access_1 = new BinaryReader(stream_1))
                    {
                        if (entryMode == 1)
                        {
                            // The number is fetched before any panel is read, so a form that is
                            // later rejected has still made this call.
                            inputEntry.EntryNumber = GetNewEntryNumber();
                        }
                        else if (entryMode == 2)
                        {
                            // In edit mode the number comes from the window's text, not from
                            // EntryToEdit, so the stored entry takes whatever number is in that
                            // box. Text that is not a whole number in Int64 range throws here and
                            // reaches the final catch, which shows only the exception message;
                            // nothing is read or stored.
                            inputEntry.EntryNumber = Convert.ToInt64(DataInputWindow1.entryNumber.Text);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show($"Invalid Entry Mode = {entryMode} . Database Engine error. Report.",
                                "Abort", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            System.Windows.Application.Current.Shutdown();
                        }

                        // Panels are visited in the order they appear in InnerStackPanel. Each
                        // component panel appends exactly one component, so the order of
                        // components in the entry follows the order of panels on the form. A
                        // StackPanel whose name matches none of the branches below is passed over
                        // without a message.
                        for (int i = 0; i < DataInputWindow1.InnerStackPanel.Children.Count; i++)
                        {
                            // Each direct child is expected to be a StackPanel whose Name selects
                            // how it is read. Any other child only triggers a notice, and the loop
                            // moves on.
                            if (DataInputWindow1.InnerStackPanel.Children[i] is System.Windows.Controls.StackPanel)
                            {
                                System.Windows.Controls.StackPanel aSP = (System.Windows.Controls.StackPanel)DataInputWindow1.InnerStackPanel.Children[i];

                                // The name and fast-find panels set fields of the entry itself
                                // instead of adding a component. Their controls sit directly in
                                // the StackPanel, not inside a Grid as in the component panels
                                // below.
                                if (aSP.Name == "Entry_Name" || aSP.Name == "Fast_Find")
                                {
                                    switch (aSP.Name)
                                    {
                                        case "Entry_Name":
                                            // Every child is examined, so if the panel held two
                                            // combo boxes, the later one would overwrite the name
                                            // set by the earlier one.
                                            for (int j = 0; j < aSP.Children.Count; j++)
                                            {
                                                if (aSP.Children[j] is System.Windows.Controls.ComboBox)
                                                {
                                                    aComboBox = (System.Windows.Controls.ComboBox)aSP.Children[j];
                                                    // nameOfText is also set here, so a later Text panel
                                                    // without a comboBoxTextName box reuses this entry
                                                    // name as its text name.
                                                    nameOfText = aComboBox.Text;
                                                    inputEntry.EntryName = aComboBox.Text;
                                                    // History update used for every field in this
                                                    // method. The typed text is appended, duplicates are
                                                    // removed by building a new collection from
                                                    // Distinct, and that collection becomes the
                                                    // ItemsSource, so the drop-down offers it next time.
                                                    // Example: a history holding A and B plus a new A
                                                    // ends up with A and B once each. An empty box adds
                                                    // the empty string once. SelectedIndex -1 leaves no
                                                    // item selected.
                                                    DataInputWindow1.entryNameList.Add(nameOfText);
                                                    DataInputWindow1.entryNameList =
                                                        [.. DataInputWindow1.entryNameList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.entryNameList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                if (aSP.Children[j] is System.Windows.Controls.Label)
                                                {
                                                    aLabel =
                                                        (System.Windows.Controls.Label)aSP.Children[j];
                                                }
                                            }
                                            break;
                                        // Same steps as the name panel, writing
                                        // inputEntry.FastFind and the FastFindList history
                                        // instead.
                                        case "Fast_Find":
                                            for (int k = 0; k < aSP.Children.Count; k++)
                                            {
                                                if (aSP.Children[k] is System.Windows.Controls.ComboBox)
                                                {
                                                    aComboBox = (System.Windows.Controls.ComboBox)aSP.Children[k];
                                                    FastFind = aComboBox.Text;
                                                    inputEntry.FastFind = aComboBox.Text;
                                                    DataInputWindow1.FastFindList.Add(FastFind);
                                                    DataInputWindow1.FastFindList =
                                                        [.. DataInputWindow1.FastFindList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.FastFindList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                if (aSP.Children[k] is System.Windows.Controls.Label)
                                                {
                                                    aLabel =
                                                        (System.Windows.Controls.Label)aSP.Children[k];
                                                }
                                            }
                                            break;
                                    }
                                }
                                else if (aSP.Name == "Numeric")
                                {
                                    // Component panels keep their boxes in a Grid that must be the
                                    // panel's first child. If that child is not a Grid, the form
                                    // is treated as malformed and the method returns with nothing
                                    // stored.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        
                                        // Only ComboBox children are read, and labels and other
                                        // grid children are skipped. As in the Date_Time panel, a
                                        // box whose Name is none of the three cases is ignored
                                        // without a message. The Text panel and the connection
                                        // panels instead reject an unknown box.
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];
                                                switch (aComboBox.Name)
                                                {
                                                    case "numericName":
                                                        numericName = aComboBox.Text;
                                                        DataInputWindow1.numericNameList.Add(numericName);
                                                        DataInputWindow1.numericNameList =
                                                            [.. DataInputWindow1.numericNameList.Distinct()];
                                                        aComboBox.ItemsSource = DataInputWindow1.numericNameList;
                                                        aComboBox.SelectedIndex = -1;
                                                        break;
                                                    // The raw text is kept for the history list, while
                                                    // the parsed decimal goes into the component.
                                                    case "numericValue":
                                                        numericValue = aComboBox.Text;
                                                        try
                                                        {
                                                            // Convert.ToDecimal parses with the current culture,
                                                            // so under a culture that uses a point as decimal
                                                            // separator "12.5" becomes 12.5m. Empty text,
                                                            // non-numeric text or a value outside decimal range
                                                            // throws, and the catch turns that into a message.
                                                            theNumericValue = Convert.ToDecimal(aComboBox.Text);
                                                        }
                                                        catch (Exception)
                                                        {
                                                            System.Windows.MessageBox.Show("Invalid Numeric Value. Re-enter.", "Alert",
                                                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);

                                                            // Returning here abandons the whole entry: nothing
                                                            // has been deleted or stored yet, and the using
                                                            // blocks close the file. The rejected text does not
                                                            // enter numericValueList, because the history update
                                                            // comes after the parse.
                                                            return;

                                                        }
                                                        DataInputWindow1.numericValueList.Add(numericValue);
                                                        DataInputWindow1.numericValueList =
                                                            [.. DataInputWindow1.numericValueList.Distinct()];
                                                        aComboBox.ItemsSource = DataInputWindow1.numericValueList;
                                                        aComboBox.SelectedIndex = -1;
                                                        break;
                                                    case "numericUnits":
                                                        numericUnits = aComboBox.Text;
                                                        DataInputWindow1.numericUnitsList.Add(numericUnits);
                                                        DataInputWindow1.numericUnitsList =
                                                            [.. DataInputWindow1.numericUnitsList.Distinct()];
                                                        aComboBox.ItemsSource = DataInputWindow1.numericUnitsList;
                                                        aComboBox.SelectedIndex = -1;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Numeric Data Input Form error. Close out form and retry.");
                                        return;
                                    }
                                    // The component is built after all grid children are read, so
                                    // the order of the three boxes within the grid does not
                                    // matter. NumberOfComponents is kept in step with
                                    // theComponents by hand, and each branch that adds a component
                                    // also increments it.
                                    inputEntry.theComponents.Add(new NumericData(numericName, theNumericValue, numericUnits));
                                    inputEntry.NumberOfComponents++;
                                }
                                else if (aSP.Name == "Text")
                                {
                                    // Text panels use the same Grid layout. Here an unrecognised
                                    // ComboBox aborts the entry, while TextBox children other than
                                    // textBoxTextContent are ignored.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];

                                                if (aComboBox.Name == "comboBoxTextContent")
                                                {
                                                    // Text content can come from this ComboBox or from
                                                    // the TextBox below. Both write textContent in grid
                                                    // order, so whichever of them comes later in the
                                                    // grid supplies the stored content, and only the
                                                    // ComboBox text enters the history list.
                                                    textContent = aComboBox.Text;
                                                    DataInputWindow1.textContentList.Add(textContent);
                                                    DataInputWindow1.textContentList =
                                                        [.. DataInputWindow1.textContentList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.textContentList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "comboBoxTextName")
                                                {
                                                    nameOfText = aComboBox.Text;
                                                    DataInputWindow1.textNameList.Add(nameOfText);
                                                    DataInputWindow1.textNameList =
                                                        [.. DataInputWindow1.textNameList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.textNameList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else
                                                {
                                                    System.Windows.MessageBox.Show("Text Data Input Form error. Close out form and retry.");
                                                    return;
                                                }
                                            }
                                            else if (aGrid.Children[j] is System.Windows.Controls.TextBox)
                                            {
                                                aTextBox = (System.Windows.Controls.TextBox)aGrid.Children[j];
                                                if (aTextBox.Name == "textBoxTextContent")
                                                {
                                                    // Content typed into a TextBox is taken without any
                                                    // history update.
                                                    textContent = aTextBox.Text;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Text Data Input Form Architectural error. No grid. Close out form and retry.");
                                        return;
                                    }
                                    // If the panel had no name box, nameOfText still holds the
                                    // value from the Entry_Name panel or from an earlier Text
                                    // panel.
                                    inputEntry.theComponents.Add(new TextData(nameOfText, textContent));
                                    inputEntry.NumberOfComponents++;
                                }
                                else if (aSP.Name == "Date_Time")
                                {
                                    // Date-time panels read a name and a value. ComboBoxes with
                                    // other names are ignored, as in the Numeric panel.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];
                                                switch (aComboBox.Name)
                                                {
                                                    case "DateTimeName":
                                                        // The name is taken as typed with no check; only the
                                                        // value box is validated.
                                                        nameOfDateTime = aComboBox.Text;
                                                        DataInputWindow1.dateTimeNameList.Add(nameOfDateTime);
                                                        DataInputWindow1.dateTimeNameList =
                                                            [.. DataInputWindow1.dateTimeNameList.Distinct()];
                                                        aComboBox.ItemsSource = DataInputWindow1.dateTimeNameList;
                                                        aComboBox.SelectedIndex = -1;
                                                        break;
                                                    case "DateTimeValue":
                                                        // Unlike the numeric value, the history update here
                                                        // comes before the parse, so text that fails to
                                                        // parse below is still kept in dateTimeValueList
                                                        // when the method returns.
                                                        valueOfDateTime = aComboBox.Text;
                                                        DataInputWindow1.dateTimeValueList.Add(valueOfDateTime);
                                                        DataInputWindow1.dateTimeValueList =
                                                            [.. DataInputWindow1.dateTimeValueList.Distinct()];
                                                        aComboBox.ItemsSource = DataInputWindow1.dateTimeValueList;
                                                        aComboBox.SelectedIndex = -1;
                                                        // DateTime.TryParse uses the current culture and
                                                        // does not throw. On failure the entry is abandoned
                                                        // with nothing stored.
                                                        if (DateTime.TryParse(valueOfDateTime, out parsedDateTime))
                                                        {
                                                            // Only the tick count is kept, so the component
                                                            // stores a single long and the parsed value's Kind
                                                            // is not recorded.
                                                            ticksValue = parsedDateTime.Ticks;
                                                        }
                                                        else
                                                        {
                                                            System.Windows.MessageBox.Show("Entered an invalid date. Re-enter.", "Invalid",
                                                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                                            return;
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Date-Time Data Input Form error. Close out form and retry.");
                                        return;
                                    }
                                    // Without a DateTimeValue box, ticksValue is 0 for the first
                                    // date panel, or the ticks of an earlier one.
                                    inputEntry.theComponents.Add(new TheDateTime(nameOfDateTime, ticksValue));
                                    inputEntry.NumberOfComponents++;
                                }
                                else if (aSP.Name == "Explode")
                                {
                                    // Explode panel. It reads a target entry number and a
                                    // reference designator, checks the target with
                                    // RetrieveEntryNumber_2, and adds a connection component with
                                    // type letter 'x'.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];
                                                // The number box is recognised by name first; the
                                                // designator box and any other box fall through to
                                                // the branches below.
                                                if (aComboBox.Name == "ExplodeToThisEntryNum")
                                                {

                                                   ExplodeNum = aComboBox.Text;
                                                    try
                                                    {
                                                        // Convert.ToInt64 accepts only whole numbers in
                                                        // Int64 range: "42" becomes 42, while "4.2" or empty
                                                        // text throws and produces the message below.
                                                        targetEntryNum = Convert.ToInt64(ExplodeNum);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        System.Windows.MessageBox.Show("Invalid Entry Number Value -- re-enter...",
                                                            "Invalid",
                                                            System.Windows.MessageBoxButton.OK,
                                                            System.Windows.MessageBoxImage.Warning);
                                                        return;
                                                    }

                                                    // RetrieveEntryNumber_2 fills ConnectionEntry and
                                                    // its status position through ref. A false result
                                                    // stops the entry before the number reaches the
                                                    // history list, so only numbers that passed this
                                                    // check are remembered there.
                                                    if (RetrieveEntryNumber_2(targetEntryNum,
                                                        ref ConnectionEntry, ref connectionEntryStatusPosition) == false)
                                                    {
                                                        System.Windows.MessageBox.Show($"Cannot connect to Connection Entry Number " +
                                                            $"{targetEntryNum} since it is not an Active Entry in this " +
                                                            $"{UniverseName} Universe.",
                                                            "Error",
                                                            System.Windows.MessageBoxButton.OK,
                                                            System.Windows.MessageBoxImage.Hand);
                                                        return;
                                                    }

                                                    DataInputWindow1.ExplodeNumList.Add(ExplodeNum);
                                                    DataInputWindow1.ExplodeNumList =
                                                        [.. DataInputWindow1.ExplodeNumList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.ExplodeNumList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "ExplosionRefDes")
                                                {
                                                    // The designator is read independently of the
                                                    // number, so its position in the grid relative to
                                                    // the number box does not affect the component built
                                                    // after the loop.
                                                    ExplodeReferenceDesignator = aComboBox.Text;
                                                    DataInputWindow1.ExplodeRefDesList.Add(ExplodeReferenceDesignator);
                                                    DataInputWindow1.ExplodeRefDesList =
                                                        [.. DataInputWindow1.ExplodeRefDesList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.ExplodeRefDesList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else
                                                {
                                                    // Any other ComboBox in the grid abandons the entry.
                                                    System.Windows.MessageBox.Show("Explosion Data Input Form error. Close out form and retry.");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Explosion Data Input Form Architectural error. No grid. Close out form and retry.");
                                        return;
                                    }
                                    // The explode component has an empty name, type letter 'x',
                                    // the target number and the target's EntryName. It passes the
                                    // same designator in two positions, with an empty string
                                    // between them and 0 last. If the grid had no number box,
                                    // targetEntryNum and ConnectionEntry still hold an earlier
                                    // panel's target or their initial values.
                                    inputEntry.theComponents.Add(new ConnectionData("",
                                        'x', targetEntryNum, ConnectionEntry.EntryName,
                                        ExplodeReferenceDesignator, "", ExplodeReferenceDesignator, 0));
                                    inputEntry.NumberOfComponents++;

                                }
                                else if (aSP.Name == "Implode")
                                {
                                    // Implode panel. It takes the same steps as the Explode panel,
                                    // with its own box names and history lists, and type letter
                                    // 'i'.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];
                                                if (aComboBox.Name == "ImplodeToThisEntryNum")
                                                {

                                                    // The number is parsed and checked exactly as for
                                                    // the explode target.
                                                    ImplodeNum = aComboBox.Text;

                                                    try
                                                    {
                                                        targetEntryNum = Convert.ToInt64(ImplodeNum);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        System.Windows.MessageBox.Show("Invalid Entry Number Value -- re-enter...",
                                                            "Invalid",
                                                            System.Windows.MessageBoxButton.OK,
                                                            System.Windows.MessageBoxImage.Warning);
                                                        return;
                                                    }

                                                    if (RetrieveEntryNumber_2(targetEntryNum,
                                                        ref ConnectionEntry, ref connectionEntryStatusPosition) == false)
                                                    {
                                                        System.Windows.MessageBox.Show($"Cannot connect to Connection Entry Number " +
                                                            $"{targetEntryNum} since it is not an Active Entry in this " +
                                                            $"{UniverseName} Universe.", "Error",
                                                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                                        return;
                                                    }

                                                    // Reached only after the target passed the check, so
                                                    // ImplodeNumList holds only numbers that were found.
                                                    DataInputWindow1.ImplodeNumList.Add(ImplodeNum);
                                                    DataInputWindow1.ImplodeNumList =
                                                        [.. DataInputWindow1.ImplodeNumList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.ImplodeNumList;
                                                    aComboBox.SelectedIndex = -1;

                                                }
                                                else if (aComboBox.Name == "ImplosionRefDes")
                                                {
                                                    // The implode designator is kept in
                                                    // OriginReferenceDesignator, a separate local from
                                                    // the explode one, so it never carries over from an
                                                    // Explode panel, only from an earlier Implode panel.
                                                    OriginReferenceDesignator = aComboBox.Text;
                                                    DataInputWindow1.ImplodeRefDesList.Add(OriginReferenceDesignator);
                                                    DataInputWindow1.ImplodeRefDesList =
                                                        [.. DataInputWindow1.ImplodeRefDesList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.ImplodeRefDesList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else
                                                {
                                                    System.Windows.MessageBox.Show("Implosion Data Input Form error. Close out form and retry.");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Implosion Data Input Form Architectural error. No grid. Close out form and retry.");
                                        return;
                                    }
                                    // Built like the explode component, with type letter 'i' and
                                    // the implode designator in both designator positions.
                                    inputEntry.theComponents.Add(new ConnectionData("",
                                       'i', targetEntryNum, ConnectionEntry.EntryName,
                                       OriginReferenceDesignator, "", OriginReferenceDesignator, 0));
                                    inputEntry.NumberOfComponents++;

                                }
                                else if (aSP.Name == "FlatTrack")
                                {
                                    // Flat-track panel. It takes the same steps again, with type
                                    // letter 'f'.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];
                                                if (aComboBox.Name == "FlatTrackToThisEntryNum")
                                                {
                                                    // Parsed and checked against existing entries as in
                                                    // the panels above.
                                                    FlatTrackNum = aComboBox.Text;

                                                    try
                                                    {
                                                        targetEntryNum = Convert.ToInt64(FlatTrackNum);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        System.Windows.MessageBox.Show("Invalid Entry Number Value -- re-enter...",
                                                            "Invalid",
                                                            System.Windows.MessageBoxButton.OK,
                                                            System.Windows.MessageBoxImage.Warning);
                                                        return;
                                                    }

                                                    if (RetrieveEntryNumber_2(targetEntryNum,
                                                        ref ConnectionEntry, ref connectionEntryStatusPosition) == false)
                                                    {
                                                        System.Windows.MessageBox.Show($"Cannot connect to Connection Entry Number " +
                                                            $"{targetEntryNum} since it is not an Active Entry in this " +
                                                            $"{UniverseName} Universe.", "Error",
                                                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                                        return;
                                                    }

                                                    DataInputWindow1.FlatTrackNumList.Add(FlatTrackNum);
                                                    DataInputWindow1.FlatTrackNumList =
                                                        [.. DataInputWindow1.FlatTrackNumList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.FlatTrackNumList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "FlatTractionRefDes")
                                                {
                                                    // The form must create this box under exactly the
                                                    // name FlatTractionRefDes, or the branch below
                                                    // rejects the entry.
                                                    FlatTrackReferenceDesignator = aComboBox.Text;
                                                    DataInputWindow1.FlatTrackRefDesList.Add(FlatTrackReferenceDesignator);
                                                    DataInputWindow1.FlatTrackRefDesList =
                                                        [.. DataInputWindow1.FlatTrackRefDesList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.FlatTrackRefDesList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else
                                                {
                                                    System.Windows.MessageBox.Show("Flat-Track Data Input Form error. Close out form and retry.");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Flat-Track Data Input Form Architectural error. No grid. Close out form and retry.");
                                        return;
                                    }
                                    // Built like the explode and implode components, with type
                                    // letter 'f' and the flat-track designator in both designator
                                    // positions.
                                    inputEntry.theComponents.Add(new ConnectionData("",
                                        'f', targetEntryNum, ConnectionEntry.EntryName,
                                       FlatTrackReferenceDesignator, "", FlatTrackReferenceDesignator, 0));
                                    inputEntry.NumberOfComponents++;

                                }
                                else if (aSP.Name == "CustomTrack")
                                {
                                    // Custom-track panel. It validates a target number like the
                                    // others, and also reads a connection name.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];
                                                if (aComboBox.Name == "CustomTrackEntryNumber")
                                                {
                                                    // Parsed and checked as for the other connection
                                                    // kinds.
                                                    CustomTrackNum = aComboBox.Text;
                                                    try
                                                    {
                                                        targetEntryNum = Convert.ToInt64(CustomTrackNum);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        System.Windows.MessageBox.Show("Invalid Entry Number Value -- re-enter...",
                                                            "Invalid",
                                                            System.Windows.MessageBoxButton.OK,
                                                            System.Windows.MessageBoxImage.Warning);
                                                        return;
                                                    }

                                                    if (RetrieveEntryNumber_2(targetEntryNum,
                                                        ref ConnectionEntry, ref connectionEntryStatusPosition) == false)
                                                    {
                                                        System.Windows.MessageBox.Show($"Cannot connect to Connection Entry Number " +
                                                            $"{targetEntryNum} since it is not an Active Entry in this " +
                                                            $"{UniverseName} Universe.", "Error",
                                                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                                        return;
                                                    }

                                                    // The CustomTrack and CustomTrackAdvanced panels
                                                    // share these history lists on the window, so
                                                    // numbers, names and designators from either panel
                                                    // go into the same lists.
                                                    DataInputWindow1.CustomTrackEntryNumberList.Add(CustomTrackNum);
                                                    DataInputWindow1.CustomTrackEntryNumberList =
                                                        [.. DataInputWindow1.CustomTrackEntryNumberList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackEntryNumberList;
                                                    aComboBox.SelectedIndex = -1;

                                                }
                                                else if (aComboBox.Name == "CustomTrackName")
                                                {
                                                    // The connection name is passed as the component's
                                                    // first argument, where the explode, implode and
                                                    // flat-track components pass an empty string.
                                                    CustomTrackName = aComboBox.Text;
                                                    DataInputWindow1.CustomTrackNameList.Add(CustomTrackName);
                                                    DataInputWindow1.CustomTrackNameList =
                                                        [.. DataInputWindow1.CustomTrackNameList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackNameList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "CustomTrackReferenceDes")
                                                {
                                                    CustomTrackReferenceDesignator = aComboBox.Text;
                                                    DataInputWindow1.CustomTrackReferenceDesList.Add(CustomTrackReferenceDesignator);
                                                    DataInputWindow1.CustomTrackReferenceDesList =
                                                        [.. DataInputWindow1.CustomTrackReferenceDesList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackReferenceDesList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else
                                                {
                                                    System.Windows.MessageBox.Show("Custom Track Data Input Form error. Close out form and retry.");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Custom Track Data Input Form Architectural error. No grid. Close out form and retry.");
                                        return;
                                    }
                                    // The simple custom connection passes empty strings in the
                                    // sixth and seventh positions, where the advanced panel below
                                    // passes its reciprocal values. Both panels use type letter
                                    // 'c'.
                                    inputEntry.theComponents.Add(new ConnectionData(CustomTrackName, 'c', targetEntryNum, 
                                        ConnectionEntry.EntryName, CustomTrackReferenceDesignator, "", "", 0));
                                    inputEntry.NumberOfComponents++;

                                }
                                else if (aSP.Name == "CustomTrackAdvanced")
                                {
                                    // Advanced custom-track panel. It reads the same three boxes
                                    // as the simple one, plus a reciprocal connection name and a
                                    // reciprocal designator, and rejects any other box.
                                    if (aSP.Children[0] is System.Windows.Controls.Grid)
                                    {
                                        aGrid = (System.Windows.Controls.Grid)aSP.Children[0];
                                        for (int j = 0; j < aGrid.Children.Count; j++)
                                        {
                                            if (aGrid.Children[j] is System.Windows.Controls.ComboBox)
                                            {
                                                aComboBox = (System.Windows.Controls.ComboBox)aGrid.Children[j];
                                                if (aComboBox.Name == "CustomTrackEntryNumber")
                                                {
                                                    // Same parse and existence check as in the simple
                                                    // custom panel.
                                                    CustomTrackNum = aComboBox.Text;
                                                    try
                                                    {
                                                        targetEntryNum = Convert.ToInt64(CustomTrackNum);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        System.Windows.MessageBox.Show("Invalid Entry Number Value -- re-enter...",
                                                            "Invalid",
                                                            System.Windows.MessageBoxButton.OK,
                                                            System.Windows.MessageBoxImage.Warning);
                                                        return;
                                                    }

                                                    if (RetrieveEntryNumber_2(targetEntryNum,
                                                        ref ConnectionEntry, ref connectionEntryStatusPosition) == false)
                                                    {
                                                        System.Windows.MessageBox.Show($"Cannot connect to Connection Entry Number " +
                                                            $"{targetEntryNum} since it is not an Active Entry in this " +
                                                            $"{UniverseName} Universe.", "Error",
                                                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                                        return;
                                                    }

                                                    DataInputWindow1.CustomTrackEntryNumberList.Add(CustomTrackNum);
                                                    DataInputWindow1.CustomTrackEntryNumberList = 
                                                        [.. DataInputWindow1.CustomTrackEntryNumberList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackEntryNumberList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "CustomTrackName")
                                                {
                                                    CustomTrackName = aComboBox.Text;
                                                    DataInputWindow1.CustomTrackNameList.Add(CustomTrackName);
                                                    DataInputWindow1.CustomTrackNameList =
                                                        [.. DataInputWindow1.CustomTrackNameList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackNameList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "CustomTrackReferenceDes")
                                                {
                                                    CustomTrackReferenceDesignator = aComboBox.Text;
                                                    DataInputWindow1.CustomTrackReferenceDesList.Add(CustomTrackReferenceDesignator);
                                                    DataInputWindow1.CustomTrackReferenceDesList =
                                                        [.. DataInputWindow1.CustomTrackReferenceDesList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackReferenceDesList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "CustomTrackReciprocalConnectionName")
                                                {
                                                    // Reciprocal values are read without any check
                                                    // against the target entry; they are stored as
                                                    // typed.
                                                    CustomTrackReciprocalConnectionName = aComboBox.Text;
                                                    DataInputWindow1.CustomTrackReciprocalConnectionNameList.Add(CustomTrackReciprocalConnectionName);
                                                    DataInputWindow1.CustomTrackReciprocalConnectionNameList =
                                                        [.. DataInputWindow1.CustomTrackReciprocalConnectionNameList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackReciprocalConnectionNameList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else if (aComboBox.Name == "CustomTrackReciprocalRefDes")
                                                {
                                                    CustomTrackReciprocalRefDes = aComboBox.Text;
                                                    DataInputWindow1.CustomTrackReciprocalRefDesList.Add(CustomTrackReciprocalRefDes);
                                                    DataInputWindow1.CustomTrackReciprocalRefDesList =
                                                        [.. DataInputWindow1.CustomTrackReciprocalRefDesList.Distinct()];
                                                    aComboBox.ItemsSource = DataInputWindow1.CustomTrackReciprocalRefDesList;
                                                    aComboBox.SelectedIndex = -1;
                                                }
                                                else
                                                {
                                                    System.Windows.MessageBox.Show("Custom Track Advanced Data Input Form error. Close out form and retry.");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("Custom Track Advanced Data Input Form Architectural error. No grid. Close out form and retry.");
                                        return;
                                    }
                                    // Only this panel fills the sixth and seventh arguments from
                                    // its own boxes. The other connection kinds put an empty
                                    // string in the sixth position and either the designator or an
                                    // empty string in the seventh.
                                    inputEntry.theComponents.Add(new ConnectionData(CustomTrackName, 
                                        'c',  targetEntryNum,  ConnectionEntry.EntryName,
                                        CustomTrackReferenceDesignator, 
                                        CustomTrackReciprocalConnectionName, 
                                        CustomTrackReciprocalRefDes, 0));
                                    inputEntry.NumberOfComponents++;

                                }
                            }
                            else
                            {
                                // The loop continues after this notice, so the entry is still
                                // stored with the components from the other panels.
                                System.Windows.MessageBox.Show("Fault Situation: Inner Stack Panel contains item that is NOT a Stack Panel!",
                                "Development Work", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            }
                        }

                        //  Propagate IsAuto attribute in edit mode

                        if (entryMode == 2)
                        {

                            // Edit mode only. IsAuto is not read from the form, so it is carried
                            // over from EntryToEdit. For each old connection component, every new
                            // connection equal on all seven compared properties takes the old
                            // IsAuto value. New connections with no match keep whatever value
                            // their constructor set, and non-connection components are skipped on
                            // both sides.
                            foreach (var component in EntryToEdit.theComponents)
                            {
                                // The as cast yields null for components that are not
                                // ConnectionData, so numeric, text and date-time components fall
                                // through.
                                var connData = component as ConnectionData;
                                if (connData is not null)
                                {
                                    // Check if the current component exists in inputEntry.theComponents with matching properties
                                    foreach (var inputComponent in inputEntry.theComponents)
                                    {
                                        var inputConnData = inputComponent as ConnectionData;
                                        // Strings are compared exactly and case-sensitively, so
                                        // changing any of these fields on the form, even the case
                                        // of a designator, prevents the match. When several old
                                        // components match one new one, the last of them in
                                        // EntryToEdit's order decides the value.
                                        if (inputConnData is not null && connData.ComponentName == inputConnData.ComponentName &&
                                            connData.ComponentType == inputConnData.ComponentType &&
                                            connData.ConnectionEntryNumber == inputConnData.ConnectionEntryNumber &&
                                            connData.ConnectionEntryName == inputConnData.ConnectionEntryName &&
                                            connData.ReferenceDesignator == inputConnData.ReferenceDesignator &&
                                            connData.ReciprocalComponentName == inputConnData.ReciprocalComponentName &&
                                            connData.ReciprocalReferenceDesignator == inputConnData.ReciprocalReferenceDesignator)
                                        {
                                            // Propagate the isAuto attribute
                                            inputConnData.IsAuto = connData.IsAuto;
                                        }
                                    }
                                }
                            }
                        }



                        // The old entry is deleted only after every panel has passed validation,
                        // so a rejected form never removes the original. The delete runs before
                        // the store; if it throws, the store is skipped and the catch below
                        // reports the error.
                        if (entryMode == 2)
                        {
                            // Awaited while the file is still held open by the using blocks above.
                            await DeleteEntryPropagated2(EntryToEdit, entryStatusAttributePosition, the_text_window);
                        }
                        // The Entry that StoreEntryPropagated returns replaces inputEntry. The
                        // text printed below is therefore the entry as the store produced it, not
                        // the one built from the form.
                        (_, inputEntry) = await StoreEntryPropagated(inputEntry, the_text_window);

                        bool saveVerbose = Utilities.verbose;

                        Utilities.verbose = true; // Turn 'verbose' on (for the sole purpose of visualizing the new entry)
                        
                        // The mode decides only the heading. Both modes print the entry through
                        // its string conversion, which runs while verbose is set to true.
                        if (entryMode == 1)
                        {
                            the_text_window.AppendText($"\n>>>>  New Entry No. {inputEntry.EntryNumber} created:\n\n");
                            the_text_window.AppendText($"{ inputEntry}\n");
                        }
                        else if (entryMode == 2)
                        {
                            the_text_window.AppendText($"\n####  Edited Entry No. {inputEntry.EntryNumber} is:\n\n");
                            the_text_window.AppendText($"{inputEntry}\n");
                        }

                        // Focusing the box and making a zero-length selection at the end of its
                        // text places the caret after the newly appended output.
                        the_text_window.Focus();
                        the_text_window.Select(the_text_window.Text.Length, 0);

                        // Runs only when everything above succeeds; an exception between the two
                        // assignments leaves verbose set to true.
                        Utilities.verbose = saveVerbose; // Turn 'verbose' back off
                    }
                }
            }
        }
        catch (UnauthorizedAccessException)
        {
            // UnauthorizedAccessException does not derive from IOException, so it needs its own
            // clause. This one sits ahead of the I/O clauses, and the FileNotFoundException clause
            // must stay ahead of the IOException clause.
            System.Windows.MessageBox.Show("Access denied by Operating System because of I/O Error or Security Error.", "Problem",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
        catch (FileNotFoundException ex)
        {
            // FileNotFoundException derives from IOException, so this clause must stay before the
            // IOException clause, or the compiler rejects it as unreachable. The message includes
            // the full exception text, stack trace included, because interpolating ex calls
            // ToString.
            System.Windows.MessageBox.Show($"{ex} File not found exception!", "Problem",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
        catch (IOException ex)
        {
            // Catches the remaining I/O failures from opening or using the file and, like the
            // clause above, shows the full exception text.
            System.Windows.MessageBox.Show($"{ex} I/O Error occurred!", "Problem",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
        catch (Exception ex)
        {
            // Anything not handled above shows only its message text. This includes a
            // FormatException from the edit-mode entry number and exceptions from the awaited
            // delete or store.
            System.Windows.MessageBox.Show(ex.Message);
        }
    }
}
