using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Garredex
{
    /// <summary>
    /// This is the xaml.cs file for the DataInputWindow.
    /// This is a window created from the main window that allows the
    /// user to enter the components of an Entry.
    /// The user can add an entry name, a fast-find, numeric, text and date-time components,
    /// and connections to other entries (explode, implode, flat track and custom track).
    /// This can be done by them clicking a delineated button.
    /// By clicking these buttons, a StackPanel with its controls is dynamically added to the bottom
    /// of the InnerStackPanel, so they will have to scroll down to see the new input.
    /// 
    /// Every added StackPanel is kept in a List, and the unique name of its X button is kept at the
    /// same index in a second List.  When the user clicks an X button, the index of its name
    /// identifies the StackPanel, which is deleted along with all of the controls on it.
    /// </summary>
    public partial class DataInputWindow : Window
    {
        // These lists are for autofilling.
        public List<string> textContentList = new List<string>();
        public List<string> textNameList = new List<string>();
        public List<string> numericNameList = new List<string>();
        public List<string> numericValueList = new List<string>();
        public List<string> numericUnitsList = new List<string>();
        public List<string> dateTimeNameList = new List<string>();
        public List<string> dateTimeValueList = new List<string>();

        public List<string> entryNameList = new List<string>();

        public List<string> FastFindList = new List<string>();

        public List<string> ExplodeNumList = new List<string>();
        public List<string> ExplodeRefDesList = new List<string>();

        public List<string> ImplodeNumList = new List<string>();
        public List<string> ImplodeRefDesList = new List<string>();

        public List<string> FlatTrackNumList = new List<string>();
        public List<string> FlatTrackRefDesList = new List<string>();


        public List<string> CustomTrackEntryNumberList = new List<string>();
        public List<string> CustomTrackNameList = new List<string>();
        public List<string> CustomTrackReferenceDesList = new List<string>();

        public List<string> CustomTrackReciprocalConnectionNameList = new List<string>();
        public List<string> CustomTrackReciprocalRefDesList = new List<string>();

        /// <summary>
        /// Need these to find the X buttons for deleting stackpanels
        /// </summary>
        private List<StackPanel> ComponentTracker = new List<StackPanel>();
        private List<string>deleteButtonTracker = new List<string>();
                

        
        /// <summary>
        /// Keeps track of how many total stackpanels have been created
        /// </summary>
        private uint InstanceCounter = 0;

        /// <summary>
        /// Used to identify location of deleting
        /// </summary>
        private uint deleteButtonLocation;

        /// <summary>
        /// String value of the button's name
        /// </summary>
        private string buttonName;

        /// <summary>
        /// Used to access specific Components in their List.
        /// </summary>
        private ComboBox textContent;
        private ComboBox textNameText;

        private ComboBox numericName;
        private ComboBox numericValue;
        private ComboBox numericUnits;

        private ComboBox dateTimeName;
        private ComboBox dateTimeValue;

        private ComboBox entryName;

        private ComboBox FastFind;

        private ComboBox ExplodeTo;
        private ComboBox ExplodeRefDes;

        private ComboBox ImplodeTo;
        private ComboBox ImplodeRefDes;

        private ComboBox FlatTrackTo;
        private ComboBox FlatTrackRefDes;

        private ComboBox CustomTrackEntryNumber;
        private ComboBox CustomTrackName;
        private ComboBox CustomTrackReferenceDes;

        private ComboBox CustomTrackReciprocalConnectionName;
        private ComboBox CustomTrackReciprocalRefDes;


        private TextBox dateTimeValueText;

        private DatePicker theDatePicker;

        /// <summary>
        /// Initializes the xaml.cs
        /// </summary>
        public DataInputWindow()
        {


            InitializeComponent();
            
        }



        //****  ENTRY NAME  ****



        private void EntryNameInputButton(object sender, RoutedEventArgs e)
        {
            // Creating the standard user input panel for Name entries
            TheEntryNameInput("");

        }

        public void TheEntryNameInput(string theEntryName)
        {
            // Creating the standard user input panel for Name entries
            StackPanel newStackPanel = new StackPanel();

            // Adding to the tracker list
            ComponentTracker.Add(newStackPanel);

            // Setting StackPanel properties
            newStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            newStackPanel.Margin = new Thickness(0, 0, 0, 20);
            newStackPanel.Name = "Entry_Name";

            // Add it to the main stackpanel
            InnerStackPanel.Children.Add(newStackPanel);

            // Create Label
            Label newLabel = new Label();
            newLabel.Margin = new Thickness(0,0,0,10);
            newLabel.Content = "Entry Name";
            newLabel.FontSize = 20;
            newLabel.FontWeight = FontWeights.Bold;
            newLabel.Width = Double.NaN;
            newLabel.Foreground = new SolidColorBrush(Colors.Black);
            newLabel.Name = "entryNameLabel";

            // Add it to the stackpanel
            newStackPanel.Children.Add(newLabel);

            // The field is overwritten on every call, so it refers only to the most recently added
            // Entry Name row. Earlier rows are reachable only through ComponentTracker.
            entryName = new ComboBox();
            entryName.Margin = new Thickness(15, 0, 0, 10);
            entryName.Width = 500;

            entryName.FontSize = 20;
            entryName.Foreground = new SolidColorBrush(Colors.Black);
            entryName.Name = "theEntryName";
            entryName.IsEditable = true;
            // A plain List raises no change notifications. Items added to entryNameList after this
            // point appear in the dropdown only when the ComboBox's items are refreshed.
            entryName.ItemsSource = entryNameList;
            entryName.SelectedIndex = -1;
            // The text is set after SelectedIndex, so the caller's value stays in the editable box
            // even when it matches no list item. An empty string leaves the box blank.
            entryName.Text = theEntryName;



            newStackPanel.Children.Add(entryName);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 5, 10);
            // The name is "A" plus the running counter, for example "A0", "A1", "A2". The counter
            // only ever increases, so a name is never reused after a row is deleted.
            newButton.Name = "A" + InstanceCounter.ToString();
            newStackPanel.Children.Add(newButton); 
            
            // This must match the ComponentTracker.Add above, and the two must happen in the same
            // call. Otherwise deleteButton_Click would remove the wrong panel.
            deleteButtonTracker.Add(newButton.Name);
            // The counter is incremented only after the name is stored, so the next row gets the
            // next number. For example, after A0, A1 and A2, deleting A1 leaves A0 and A2, and the
            // next row is named A3.
            InstanceCounter++;

        }


        //****  FAST FIND  ****
        private void FastFindDataInputButton(object sender, RoutedEventArgs e)
        {
            // Creating the standard user input panel for Fast-Find entries
            TheFastFindData("");

        }

        /// <summary>
        /// This builds the same layout as TheEntryNameInput but binds to FastFindList. It follows
        /// the same tracker pairing and button naming rules.
        /// </summary>
        public void TheFastFindData(string fastFindData)
        {
            // Creating the standard user input panel for Fast-Find entries
            StackPanel newStackPanel = new StackPanel();

            // Adding to the tracker list
            ComponentTracker.Add(newStackPanel);

            // Setting StackPanel properties
            newStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            newStackPanel.Margin = new Thickness(0, 0, 0, 20);
            newStackPanel.Name = "Fast_Find";

            // Add it to the main stackpanel
            InnerStackPanel.Children.Add(newStackPanel);

            // Create Label
            Label newLabel = new Label();
            newLabel.Margin = new Thickness(0, 0, 0, 10);
            newLabel.Content = "Fast-Find";
            newLabel.FontSize = 20;
            newLabel.FontWeight = FontWeights.Bold;
            newLabel.Width = Double.NaN;
            newLabel.Foreground = new SolidColorBrush(Colors.Black);
            newLabel.Name = "fastFindLabel";

            // Add it to the stackpanel
            newStackPanel.Children.Add(newLabel);

            // Only the latest Fast-Find row is held in this field.
            FastFind = new ComboBox();
            FastFind.Margin = new Thickness(15, 0, 0, 10);
            FastFind.Width = 500;

            FastFind.FontSize = 20;
            FastFind.Foreground = new SolidColorBrush(Colors.Black);
            FastFind.Name = "theFastFind";
            FastFind.IsEditable = true;
            FastFind.ItemsSource = FastFindList;
            FastFind.SelectedIndex = -1;
            FastFind.Text = fastFindData;



            newStackPanel.Children.Add(FastFind);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 5, 10);
            // This uses the same shared counter as every other row kind, so names are unique
            // across all kinds, not per kind.
            newButton.Name = "A" + InstanceCounter.ToString();
            newStackPanel.Children.Add(newButton);

            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;

        }


        /// <summary>
        /// Deletes the entire combobox and the X button for each line that is no longer needed.
        /// </summary>
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Get access to a button
            Button EntryButton = (Button) sender;
            // Get the Name of the button
            buttonName =  EntryButton.Name;

            // This is the X button, so backtrack to the entire comboboxes section by getting to its StackPanel
            // The index that the button is located identifies the proper stackpanel that needs to be removed.
            deleteButtonLocation = (uint)deleteButtonTracker.IndexOf(buttonName);

            // Removes the StackPanel that has the Combobox and the Button on it
            InnerStackPanel.Children.Remove(ComponentTracker[(int)deleteButtonLocation]);

            // Removing the stackpanel from the list
            ComponentTracker.RemoveAt((int)deleteButtonLocation);

            // Removing the button name from the list
            deleteButtonTracker.RemoveAt((int)deleteButtonLocation);

        }  // End deleteButton_Click()


        //****  Numeric  ****

        private void NumericDataInputButton(object sender, RoutedEventArgs e)
        {

            // Creating the standard user input panel for Numeric entries
            TheNumericData(false,"",0.0M,"");
        }


        /// <summary>
        /// When isEditing is false, the other arguments are ignored and the boxes start empty. For
        /// example, the button passes 0.0M, which is never shown.
        /// </summary>
        public void TheNumericData(bool isEditing, string theNumericName, decimal theNumericValue, string theNumericUnits)
        {
            // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();


            // The panel is placed in the window before its grid is filled. Children added
            // afterwards still appear, because WPF lays out the live tree.
            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);

            // Setting StackPanel properties
            newMainStackPanel.Name = "Numeric";
                        
            // This is paired with the deleteButtonTracker.Add near the end of the method.
            ComponentTracker.Add(newMainStackPanel);

            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();
            ColumnDefinition newColumn4 = new ColumnDefinition();

            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);
            newGrid.ColumnDefinitions.Add(newColumn4);

            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);


            #region creating the generic components:labels, comboboxes
            // Create Label withing the Grid
            Label NumericNameGridLabel = new Label();
            NumericNameGridLabel.Margin = new Thickness(0, 0, 0, 10);
            NumericNameGridLabel.Content = "Numeric Component Name";
            NumericNameGridLabel.FontSize = 20;
            NumericNameGridLabel.FontWeight = FontWeights.Bold;
            NumericNameGridLabel.Width = Double.NaN;
            NumericNameGridLabel.Foreground = new SolidColorBrush(Colors.Black);
            NumericNameGridLabel.Name = "theNumericNameLabel";
            NumericNameGridLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label numericValueGridLabel = new Label();
            numericValueGridLabel.Margin = new Thickness(0, 0, 0, 10);
            numericValueGridLabel.Content = "Numeric Component Value";
            numericValueGridLabel.FontSize = 20;
            numericValueGridLabel.FontWeight = FontWeights.Bold;
            numericValueGridLabel.Width = Double.NaN;
            numericValueGridLabel.Foreground = new SolidColorBrush(Colors.Black);
            numericValueGridLabel.Name = "thenumericValueLabel";
            numericValueGridLabel.HorizontalAlignment = HorizontalAlignment.Center;



            // Create the new text label for inputted data.
            Label numericUnitsGridLabel = new Label();
            numericUnitsGridLabel.Margin = new Thickness(0, 0, 0, 10);
            numericUnitsGridLabel.Content = "Units (feet, pounds, etc.)";
            numericUnitsGridLabel.FontSize = 20;
            numericUnitsGridLabel.FontWeight = FontWeights.Bold;
            numericUnitsGridLabel.Width = Double.NaN;
            numericUnitsGridLabel.Foreground = new SolidColorBrush(Colors.Black);
            numericUnitsGridLabel.Name = "thenumericUnitsLabel";
            numericUnitsGridLabel.HorizontalAlignment = HorizontalAlignment.Center;






            // Create an input box
            // Create the new maintask textbox
            numericName = new ComboBox();
            numericName.Margin = new Thickness(5, 0, 10, 0);
            numericName.FontSize = 20;
            numericName.Foreground = new SolidColorBrush(Colors.Black);
            numericName.HorizontalAlignment = HorizontalAlignment.Stretch;
            numericName.Name = "numericName";
            numericName.IsEditable = true;
            numericName.ItemsSource = numericNameList;

            numericName.SelectedIndex = -1;
            if (isEditing == true)
            {
                numericName.Text = theNumericName;
            }




            // Create an input box
            // Create the new maintask textbox
            numericValue = new ComboBox();
            numericValue.Margin = new Thickness(10, 0, 10, 0);
            numericValue.FontSize = 20;
            numericValue.Foreground = new SolidColorBrush(Colors.Black);
            numericValue.HorizontalAlignment = HorizontalAlignment.Stretch;
            numericValue.Name = "numericValue";
            numericValue.IsEditable = true;
            numericValue.ItemsSource = numericValueList;
            numericValue.SelectedIndex = -1;
            if (isEditing == true)
            {
                // decimal.ToString uses the current culture, so the decimal separator shown
                // depends on the user's settings. For example, 2.5 may appear as "2,5".
                numericValue.Text = theNumericValue.ToString();
            }


            // Create an input box
            // Create the new maintask textbox
            numericUnits = new ComboBox();
            numericUnits.Margin = new Thickness(10, 0, 10, 0);
            numericUnits.FontSize = 20;
            numericUnits.Foreground = new SolidColorBrush(Colors.Black);
            numericUnits.HorizontalAlignment = HorizontalAlignment.Stretch;
            numericUnits.Name = "numericUnits";
            numericUnits.IsEditable = true;
            numericUnits.ItemsSource = numericUnitsList;
            numericUnits.SelectedIndex = -1;
            if (isEditing == true)
            {
                numericUnits.Text = theNumericUnits;
            }

            #endregion

            // Add these ui elements to the Grid.
            newGrid.Children.Add(NumericNameGridLabel);
            newGrid.Children.Add(numericValueGridLabel);
            newGrid.Children.Add(numericUnitsGridLabel);

            newGrid.Children.Add(numericName);
            newGrid.Children.Add(numericValue);
            newGrid.Children.Add(numericUnits);


            // Setting the grid's parent location
            Grid.SetColumn(NumericNameGridLabel, 0);
            // The labels go in row 1, below their input boxes in row 0.
            Grid.SetRow(NumericNameGridLabel, 1);

            Grid.SetColumn(numericValueGridLabel, 1);
            Grid.SetRow(numericValueGridLabel, 1);

            Grid.SetColumn(numericUnitsGridLabel, 2);
            Grid.SetRow(numericUnitsGridLabel, 1);


            Grid.SetColumn(numericName, 0);
            Grid.SetRow(numericName, 0);

            Grid.SetColumn(numericValue, 1);
            Grid.SetRow(numericValue, 0);

            Grid.SetColumn(numericUnits, 2);
            Grid.SetRow(numericUnits, 0);





            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn2.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(300, GridUnitType.Pixel);
            newColumn4.Width = new GridLength(100, GridUnitType.Pixel);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();

            // Add the button to the grid
            newGrid.Children.Add(newButton);
            // Setting where in the grid th button's location is
            Grid.SetColumn(newButton, 3);
            // The X button sits in the last column, so the row's width is fixed by the four column
            // widths.
            Grid.SetRow(newButton, 0);

            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;




        }



        //****  TEXT  ****


        private void TextDataInputButton(object sender, RoutedEventArgs e)
        {
            // This is called from user input.
            TheTextData(false,"","");

        }


        /// <summary>
        /// This adds a row with a component name box and a multiline text box. The value is held in
        /// a TextBox, not a ComboBox, so it has no autocomplete list.
        /// </summary>
        public void TheTextData(bool isEditing, string theComponentName, string theTextValue)
        {


            // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();


                        
            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);

            // Setting StackPanel properties
            newMainStackPanel.Name = "Text";
            
            ComponentTracker.Add(newMainStackPanel);


            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();

            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);

            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);


            #region creating the generic components:labels, comboboxes
            // Create Label withing the Grid
            Label textNameGridLabel = new Label();
            textNameGridLabel.Margin = new Thickness(0, 0, 0, 10);
            textNameGridLabel.Content = "Text Component Name";
            textNameGridLabel.FontSize = 20;
            textNameGridLabel.FontWeight = FontWeights.Bold;
            textNameGridLabel.Width = Double.NaN;
            textNameGridLabel.Foreground = new SolidColorBrush(Colors.Black);
            textNameGridLabel.Name = "thetextNameLabel";
            textNameGridLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label textGridLabel = new Label();
            textGridLabel.Margin = new Thickness(0, 0, 0, 10);
            textGridLabel.Content = "Text Content";
            textGridLabel.FontSize = 20;
            textGridLabel.FontWeight = FontWeights.Bold;
            textGridLabel.Width = Double.NaN;
            textGridLabel.Foreground = new SolidColorBrush(Colors.Black);
            textGridLabel.Name = "thetextValueLabel";
            textGridLabel.HorizontalAlignment = HorizontalAlignment.Center;






            // Create an input box
            // Create the new maintask textbox
            textNameText = new ComboBox();
            textNameText.Margin = new Thickness(5, 0, 10, 0);
            // Allowing for auto-complete of entries
            textNameText.IsEditable = true;
            // Get the list ready for autofill.
            textNameText.ItemsSource = textNameList;
            textNameText.HorizontalAlignment = HorizontalAlignment.Stretch;
            textNameText.FontSize = 20;
            textNameText.Foreground = new SolidColorBrush(Colors.Black);
            textNameText.Name = "comboBoxTextName";
            textNameText.SelectedIndex = -1;
            if (isEditing == true)
            {
                textNameText.Text = theComponentName;
            }





            // Create an input box
            // Create the new maintask textbox
            TextBox textBoxText = new TextBox();
            textBoxText.Margin = new Thickness(10, 0, 10, 0);
            textBoxText.FontSize = 20;
            textBoxText.Foreground = new SolidColorBrush(Colors.Black);
            textBoxText.Name = "textBoxTextContent";
            textBoxText.HorizontalAlignment = HorizontalAlignment.Stretch;

            // Allowing for multiline user comments
            textBoxText.AcceptsReturn = true;

            // User can enter multiple lines of text
            textBoxText.TextWrapping = TextWrapping.Wrap;

            if (isEditing == true)
            {
                textBoxText.Text = theTextValue;
            }


            // The text box goes in column 1, row 0, next to the name box.
            Grid.SetColumn(textBoxText, 1);
            Grid.SetRow(textBoxText, 0);



            #endregion





            // Add these ui elements to the Grid.
            newGrid.Children.Add(textNameGridLabel);
            newGrid.Children.Add(textGridLabel);


            newGrid.Children.Add(textNameText);
            newGrid.Children.Add(textBoxText);
                        
            // Tracking the current entry/textbox in the generic list
            // Setting the grid's parent location
            Grid.SetColumn(textNameGridLabel, 0);
            Grid.SetRow(textNameGridLabel, 1);

            Grid.SetColumn(textGridLabel, 1);
            Grid.SetRow(textGridLabel, 1);




            Grid.SetColumn(textNameText, 0);
            Grid.SetRow(textNameText, 0);





            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            // The 1000-pixel middle column gives the multiline text room. In total the row is 400
            // + 1000 + 100 = 1500 pixels.
            newColumn2.Width = new GridLength(1000, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(100, GridUnitType.Pixel);

            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();

            // Add the button to the grid
            newGrid.Children.Add(newButton);
            // Setting where in the grid th button's location is
            Grid.SetColumn(newButton, 2);
            Grid.SetRow(newButton, 0);

            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;


        }




        //****  DateTime  ****

        private void DateTimeDataInputButton(object sender, RoutedEventArgs e)
        {
            // This is called from the user
            TheDateData(false, "", default(DateTime));

        }


        /// <summary>
        /// This handles SelectedDateChanged for every date picker. It finds the value box by name
        /// within the picker's own grid, so each picker writes only to its own row.
        /// </summary>
        private void DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Write the picked date into the value box of the same row as the picker
            DatePicker changedPicker = (DatePicker)sender;
            // This relies on TheDateData adding the picker directly to the row's Grid. Wrapping
            // the picker in another panel would break the cast.
            Grid rowGrid = (Grid)changedPicker.Parent;
            // The match is by the Name "DateTimeValue" set in TheDateData. Renaming that box would
            // stop the picker from updating it.
            foreach (ComboBox valueBox in rowGrid.Children.OfType<ComboBox>().Where(box => box.Name == "DateTimeValue"))
            {
                // When the date is cleared, SelectedDate is null and ToString of an empty nullable
                // gives "", which empties the box. A picked date gives the date with midnight as
                // its time, in the current culture's format.
                valueBox.Text = changedPicker.SelectedDate.ToString();
            }
        }



        /// <summary>
        /// This date row has three grid rows. Row 0 holds the name box and the picker, row 1 holds
        /// the name label and the value box, and row 2 holds the value label.
        /// </summary>
        public void TheDateData(bool isEditing, string DateTimeName, DateTime dt)
        {

            // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();


            

            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);

            // Setting StackPanel properties
            newMainStackPanel.Name = "Date_Time";

            ComponentTracker.Add(newMainStackPanel);

            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();


            // Three row definitions are needed because the value label sits two rows below the
            // picker.
            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();
            RowDefinition newRow3 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);

            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);
            newGrid.RowDefinitions.Add(newRow3);

            #region components Labels, date, timezone



            // Create Label withing the Grid
            Label DateTimeNameGridLabel = new Label();
            DateTimeNameGridLabel.Margin = new Thickness(0, 0, 0, 10);
            DateTimeNameGridLabel.Content = "Date-Time Component Name";
            DateTimeNameGridLabel.FontSize = 20;
            DateTimeNameGridLabel.FontWeight = FontWeights.Bold;
            DateTimeNameGridLabel.Width = Double.NaN;
            DateTimeNameGridLabel.Foreground = new SolidColorBrush(Colors.Black);
            DateTimeNameGridLabel.Name = "DateTimeNameLabel";
            DateTimeNameGridLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label dateTimeValueGridLabel = new Label();
            dateTimeValueGridLabel.Margin = new Thickness(0, 0, 0, 10);
            dateTimeValueGridLabel.Content = "The Date and Time";
            dateTimeValueGridLabel.FontSize = 20;
            dateTimeValueGridLabel.FontWeight = FontWeights.Bold;
            dateTimeValueGridLabel.Width = Double.NaN;
            dateTimeValueGridLabel.Foreground = new SolidColorBrush(Colors.Black);
            dateTimeValueGridLabel.Name = "DateTimeValueLabel";
            dateTimeValueGridLabel.HorizontalAlignment = HorizontalAlignment.Center;




            dateTimeName = new ComboBox();
            dateTimeName.Margin = new Thickness(5, 0, 10, 0);
            dateTimeName.HorizontalAlignment = HorizontalAlignment.Stretch;
            dateTimeName.FontSize = 20;
            dateTimeName.Foreground = new SolidColorBrush(Colors.Black);
            dateTimeName.Name = "DateTimeName";
            dateTimeName.IsEditable = true;
            dateTimeName.ItemsSource = dateTimeNameList;
            dateTimeName.SelectedIndex = -1;
            if (isEditing == true)
            {
                dateTimeName.Text = DateTimeName;
            }



            dateTimeValue = new ComboBox();
            dateTimeValue.Margin = new Thickness(10, 0, 10, 0);
            dateTimeValue.FontSize = 20;
            dateTimeValue.Foreground = new SolidColorBrush(Colors.Black);
            dateTimeValue.Name = "DateTimeValue";
            dateTimeValue.HorizontalAlignment = HorizontalAlignment.Stretch;
            dateTimeValue.IsEditable = true;
            dateTimeValue.ItemsSource = dateTimeValueList;
            dateTimeValue.SelectedIndex = -1;
            if (isEditing == true)
            {
                // When not editing, dt is default(DateTime) and is never shown. When editing, it
                // is written with the current culture's format.
                dateTimeValue.Text = dt.ToString();
            }




            // Only the latest picker is held in this field. Earlier pickers keep working because
            // DatePicker_SelectedDateChanged uses the sender, not the field.
            theDatePicker = new DatePicker();
            theDatePicker.Name = "datePicker1";
            theDatePicker.Margin = new Thickness(10, 0, 10, 0);
            theDatePicker.HorizontalAlignment = HorizontalAlignment.Stretch;
            // The handler is attached before any date is selected, so the first pick already fills
            // the value box.
            theDatePicker.SelectedDateChanged += DatePicker_SelectedDateChanged;



            #endregion

            // Add these ui elements to the Grid.
            newGrid.Children.Add(DateTimeNameGridLabel);
            newGrid.Children.Add(dateTimeValueGridLabel);

            newGrid.Children.Add(dateTimeName);
            newGrid.Children.Add(dateTimeValue);
            newGrid.Children.Add(theDatePicker);

            

            Grid.SetColumn(DateTimeNameGridLabel, 0);
            // The name label sits in row 1, under the name box in row 0.
            Grid.SetRow(DateTimeNameGridLabel, 1);

            Grid.SetColumn(dateTimeValueGridLabel, 1);
            // The value label goes to row 2 because row 1 of column 1 is taken by the value box.
            Grid.SetRow(dateTimeValueGridLabel, 2);

            Grid.SetColumn(dateTimeName, 0);
            Grid.SetRow(dateTimeName, 0);

            Grid.SetColumn(dateTimeValue, 1);
            Grid.SetRow(dateTimeValue, 1);

            Grid.SetColumn(theDatePicker, 1);
            // The picker occupies row 0 of the value column, above the text box it fills.
            Grid.SetRow(theDatePicker, 0);








            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            // The columns total 400 + 300 + 100 = 800 pixels.
            newColumn2.Width = new GridLength(300, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(100, GridUnitType.Pixel);

            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();

            // Add the button to the grid
            newGrid.Children.Add(newButton);
            // Setting where in the grid th button's location is
            Grid.SetColumn(newButton, 2);
            Grid.SetRow(newButton, 0);

            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;


        }


        //****  ExplodeInput


        private void ExplosionInputButton(object sender, RoutedEventArgs e)
        {
            // This is called from the user
            ExplosionData(false,0, "");

        }




        /// <summary>
        /// Adds a panel for the entry number this entry explodes to and its reference designator.
        /// </summary>
        /// <param name="isEditing">When true, the given values are filled in.</param>
        /// <param name="connectedEntryNumber">The entry number this entry explodes to.</param>
        /// <param name="theReferenceDesignator">The reference designator of the connection.</param>
        public void ExplosionData(bool isEditing, long connectedEntryNumber, string theReferenceDesignator)
        {

            // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();


                        
            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);

            // Setting StackPanel properties
            newMainStackPanel.Name = "Explode";
            
            ComponentTracker.Add(newMainStackPanel);

            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();


            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);


            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);


            #region creating the generic components:labels, comboboxes
            // Create Label withing the Grid
            Label EntryNumberLabel = new Label();
            EntryNumberLabel.Margin = new Thickness(0, 0, 0, 10);
            EntryNumberLabel.Content = "This Entry Explodes To Entry Number";
            EntryNumberLabel.FontSize = 20;
            EntryNumberLabel.FontWeight = FontWeights.Bold;
            EntryNumberLabel.Width = Double.NaN;
            EntryNumberLabel.Foreground = new SolidColorBrush(Colors.Black);
            EntryNumberLabel.Name = "explodeToEntryNum";
            EntryNumberLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label RefDesLabel = new Label();
            RefDesLabel.Margin = new Thickness(0, 0, 0, 10);
            RefDesLabel.Content = "with Reference Designator";
            RefDesLabel.FontSize = 20;
            RefDesLabel.FontWeight = FontWeights.Bold;
            RefDesLabel.Width = Double.NaN;
            RefDesLabel.Foreground = new SolidColorBrush(Colors.Black);
            RefDesLabel.Name = "explosionRefDes";
            RefDesLabel.HorizontalAlignment = HorizontalAlignment.Center;





            // Create an input box
            // Create the new maintask textbox
            ExplodeTo = new ComboBox();
            ExplodeTo.Margin = new Thickness(5, 0, 10, 0);
            // Allowing for auto-complete of entries
            ExplodeTo.IsEditable = true;
            // Get the list ready for autofill.
            ExplodeTo.ItemsSource = ExplodeNumList;
            ExplodeTo.HorizontalAlignment = HorizontalAlignment.Stretch;
            ExplodeTo.FontSize = 20;
            ExplodeTo.Foreground = new SolidColorBrush(Colors.Black);
            ExplodeTo.Name = "ExplodeToThisEntryNum";
            ExplodeTo.SelectedIndex = -1;
            if (isEditing == true)
            {
                // A long is written in invariant digits with no grouping, for example 12345.
                ExplodeTo.Text = connectedEntryNumber.ToString();
            }





            // Create an input box
            // Create the new maintask textbox
            ExplodeRefDes = new ComboBox();
            ExplodeRefDes.Margin = new Thickness(10, 0, 10, 0);
            ExplodeRefDes.FontSize = 20;
            ExplodeRefDes.Foreground = new SolidColorBrush(Colors.Black);
            ExplodeRefDes.Name = "ExplosionRefDes";
            ExplodeRefDes.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Allowing for auto-complete of entries
            ExplodeRefDes.IsEditable = true;
            // Get the list ready for autofill.
            ExplodeRefDes.ItemsSource = ExplodeRefDesList;
            ExplodeRefDes.SelectedIndex = -1;
            if (isEditing == true)
            {
                ExplodeRefDes.Text = theReferenceDesignator;
            }




            

            #endregion

            // Add these ui elements to the Grid.
            newGrid.Children.Add(ExplodeRefDes);

            // Setting the grid's parent location

            Grid.SetColumn(ExplodeRefDes, 1);
            Grid.SetRow(ExplodeRefDes, 0);



            #region placing generic node components into grid


            // Add these ui elements to the Grid.
            newGrid.Children.Add(EntryNumberLabel);
            newGrid.Children.Add(RefDesLabel);

            newGrid.Children.Add(ExplodeTo);

            // Setting the grid's parent location
            Grid.SetColumn(EntryNumberLabel, 0);
            Grid.SetRow(EntryNumberLabel, 1);

            Grid.SetColumn(RefDesLabel, 1);
            Grid.SetRow(RefDesLabel, 1);

            Grid.SetColumn(ExplodeTo, 0);
            Grid.SetRow(ExplodeTo, 0);

            #endregion


            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn2.Width = new GridLength(1000, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(100, GridUnitType.Pixel);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();


            // TabIndex 0, 1 and 2 order the Tab key within the row as number, then designator,
            // then delete. Every row reuses the same numbers.
            ExplodeTo.TabIndex = 0;
            ExplodeRefDes.TabIndex = 1;
            newButton.TabIndex = 2;

            // Add the button to the grid
            newGrid.Children.Add(newButton);
            // Setting where in the grid th button's location is
            Grid.SetColumn(newButton, 2);
            Grid.SetRow(newButton, 0);


            // This is paired with the ComponentTracker.Add above, as in every row builder.
            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;


        }




        //****  ImplodeInput  ****


        private void ImplosionInputButton(object sender, RoutedEventArgs e)
        {
            // This is called from the user
            ImplosionData(false, 0,"");

        }



        /// <summary>
        /// The layout and rules are the same as ExplosionData, bound to the Implode lists.
        /// </summary>
        public void ImplosionData(bool isEditing, long connectedEntryNumber, string theReferenceDesignator)
        {

            // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();


                        
            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);

            // Setting StackPanel properties
            newMainStackPanel.Name = "Implode";

            ComponentTracker.Add(newMainStackPanel);

            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();


            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);


            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);


            #region creating the generic components:labels, comboboxes
            // Create Label withing the Grid
            Label EntryNumberLabel = new Label();
            EntryNumberLabel.Margin = new Thickness(0, 0, 0, 10);
            EntryNumberLabel.Content = "This Entry Implodes To Entry Number";
            EntryNumberLabel.FontSize = 20;
            EntryNumberLabel.FontWeight = FontWeights.Bold;
            EntryNumberLabel.Width = Double.NaN;
            EntryNumberLabel.Foreground = new SolidColorBrush(Colors.Black);
            EntryNumberLabel.Name = "ImplodeToEntryNum";
            EntryNumberLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label RefDesLabel = new Label();
            RefDesLabel.Margin = new Thickness(0, 0, 0, 10);
            RefDesLabel.Content = "with Reference Designator";
            RefDesLabel.FontSize = 20;
            RefDesLabel.FontWeight = FontWeights.Bold;
            RefDesLabel.Width = Double.NaN;
            RefDesLabel.Foreground = new SolidColorBrush(Colors.Black);
            RefDesLabel.Name = "ImplosionRefDes";
            RefDesLabel.HorizontalAlignment = HorizontalAlignment.Center;






            // Create an input box
            // Create the new maintask textbox
            ImplodeTo = new ComboBox();
            ImplodeTo.Margin = new Thickness(5, 0, 10, 0);
            // Allowing for auto-complete of entries
            ImplodeTo.IsEditable = true;
            // Get the list ready for autofill.
            ImplodeTo.ItemsSource = ImplodeNumList;
            ImplodeTo.HorizontalAlignment = HorizontalAlignment.Stretch;
            ImplodeTo.FontSize = 20;
            ImplodeTo.Foreground = new SolidColorBrush(Colors.Black);
            ImplodeTo.Name = "ImplodeToThisEntryNum";
            ImplodeTo.SelectedIndex = -1;
            if (isEditing == true)
            {
                ImplodeTo.Text = connectedEntryNumber.ToString();
            }






            // Create an input box
            // Create the new maintask textbox
            ImplodeRefDes = new ComboBox();
            ImplodeRefDes.Margin = new Thickness(10, 0, 10, 0);
            ImplodeRefDes.FontSize = 20;
            ImplodeRefDes.Foreground = new SolidColorBrush(Colors.Black);
            ImplodeRefDes.Name = "ImplosionRefDes";
            ImplodeRefDes.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Allowing for auto-complete of entries
            ImplodeRefDes.IsEditable = true;
            // Get the list ready for autofill.
            ImplodeRefDes.ItemsSource = ImplodeRefDesList;
            ImplodeRefDes.SelectedIndex = -1;
            if (isEditing == true)
            {
                ImplodeRefDes.Text = theReferenceDesignator;
            }






            #endregion

            // Add these ui elements to the Grid.
            newGrid.Children.Add(ImplodeRefDes);

            // Setting the grid's parent location

            Grid.SetColumn(ImplodeRefDes, 1);
            Grid.SetRow(ImplodeRefDes, 0);



            #region placing generic node components into grid


            // Add these ui elements to the Grid.
            newGrid.Children.Add(EntryNumberLabel);
            newGrid.Children.Add(RefDesLabel);

            newGrid.Children.Add(ImplodeTo);

            // Setting the grid's parent location
            Grid.SetColumn(EntryNumberLabel, 0);
            Grid.SetRow(EntryNumberLabel, 1);

            Grid.SetColumn(RefDesLabel, 1);
            Grid.SetRow(RefDesLabel, 1);

            Grid.SetColumn(ImplodeTo, 0);
            Grid.SetRow(ImplodeTo, 0);

            #endregion


            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn2.Width = new GridLength(1000, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(100, GridUnitType.Pixel);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();



            // Putting delete button in a grid
            newGrid.Children.Add(newButton);
            

            // These TabIndex values follow the same number, designator, delete order as the
            // Explode row.
            ImplodeTo.TabIndex = 0;
            ImplodeRefDes.TabIndex = 1;
            newButton.TabIndex = 2;

            // Setting the grid's parent location
            Grid.SetColumn(newButton, 2);
            Grid.SetRow(newButton, 0);

            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;



        }



        //****  FlatTrackInput

        private void FlatTrackInputButton(object sender, RoutedEventArgs e)
        {
            FlatTrackData(false, 0, "");


        }


        /// <summary>
        /// The layout and rules are the same as ExplosionData, bound to the Flat Track lists.
        /// </summary>
        public void FlatTrackData(bool isEditing, long connectedEntryNumber, string theRefDes)
        { // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();


            

            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);


            // Setting StackPanel properties
            newMainStackPanel.Name = "FlatTrack";


            ComponentTracker.Add(newMainStackPanel);

            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();


            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);


            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);


            #region creating the generic components:labels, comboboxes
            // Create Label withing the Grid
            Label EntryNumberLabel = new Label();
            EntryNumberLabel.Margin = new Thickness(0, 0, 0, 10);
            EntryNumberLabel.Content = "This Entry \"FlatTracks\" To Entry Number";
            EntryNumberLabel.FontSize = 20;
            EntryNumberLabel.FontWeight = FontWeights.Bold;
            EntryNumberLabel.Width = Double.NaN;
            EntryNumberLabel.Foreground = new SolidColorBrush(Colors.Black);
            EntryNumberLabel.Name = "FlatTrackToEntryNum";
            EntryNumberLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label RefDesLabel = new Label();
            RefDesLabel.Margin = new Thickness(0, 0, 0, 10);
            RefDesLabel.Content = "with Reference Designator";
            RefDesLabel.FontSize = 20;
            RefDesLabel.FontWeight = FontWeights.Bold;
            RefDesLabel.Width = Double.NaN;
            RefDesLabel.Foreground = new SolidColorBrush(Colors.Black);
            RefDesLabel.Name = "FlatTractionRefDes";
            RefDesLabel.HorizontalAlignment = HorizontalAlignment.Center;






            // Create an input box
            // Create the new maintask textbox
            FlatTrackTo = new ComboBox();
            FlatTrackTo.Margin = new Thickness(5, 0, 10, 0);
            // Allowing for auto-complete of entries
            FlatTrackTo.IsEditable = true;
            // Get the list ready for autofill.
            FlatTrackTo.ItemsSource = FlatTrackNumList;
            FlatTrackTo.HorizontalAlignment = HorizontalAlignment.Stretch;
            FlatTrackTo.FontSize = 20;
            FlatTrackTo.Foreground = new SolidColorBrush(Colors.Black);
            FlatTrackTo.Name = "FlatTrackToThisEntryNum";
            FlatTrackTo.SelectedIndex = -1;
            if (isEditing == true)
            {
                FlatTrackTo.Text = connectedEntryNumber.ToString();
            }





            // Create an input box
            // Create the new maintask textbox
            FlatTrackRefDes = new ComboBox();
            FlatTrackRefDes.Margin = new Thickness(10, 0, 10, 0);
            FlatTrackRefDes.FontSize = 20;
            FlatTrackRefDes.Foreground = new SolidColorBrush(Colors.Black);
            FlatTrackRefDes.Name = "FlatTractionRefDes";
            FlatTrackRefDes.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Allowing for auto-complete of entries
            FlatTrackRefDes.IsEditable = true;
            // Get the list ready for autofill.
            FlatTrackRefDes.ItemsSource = FlatTrackRefDesList;
            FlatTrackRefDes.SelectedIndex = -1;
            if (isEditing == true)
            {
                FlatTrackRefDes.Text = theRefDes;
            }





            #endregion

            // Add these ui elements to the Grid.
            newGrid.Children.Add(FlatTrackRefDes);

            // Setting the grid's parent location

            Grid.SetColumn(FlatTrackRefDes, 1);
            Grid.SetRow(FlatTrackRefDes, 0);


            #region placing generic node components into grid


            // Add these ui elements to the Grid.
            newGrid.Children.Add(EntryNumberLabel);
            newGrid.Children.Add(RefDesLabel);

            newGrid.Children.Add(FlatTrackTo);

            // Setting the grid's parent location
            Grid.SetColumn(EntryNumberLabel, 0);
            Grid.SetRow(EntryNumberLabel, 1);

            Grid.SetColumn(RefDesLabel, 1);
            Grid.SetRow(RefDesLabel, 1);

            Grid.SetColumn(FlatTrackTo, 0);
            Grid.SetRow(FlatTrackTo, 0);
            #endregion


            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn2.Width = new GridLength(1000, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(100, GridUnitType.Pixel);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();
            
            // These TabIndex values follow the same number, designator, delete order as the
            // Explode row.
            FlatTrackTo.TabIndex = 0;
            FlatTrackRefDes.TabIndex = 1;
            newButton.TabIndex = 2;

            // Putting delete button in a grid
            newGrid.Children.Add(newButton);
            // Setting the grid's parent location
            Grid.SetColumn(newButton, 2);
            Grid.SetRow(newButton, 0);



            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;


        }



        //****  CustomTrackInput  ****

        
        
        
        private void CustomTrackInputButton(object sender, RoutedEventArgs e)
        {
            // Adding user input via panel.
            CustomTrackData(false,"",0,"");


        }





        /// <summary>
        /// The parameter order is name, then number, then designator. The on-screen column order is
        /// also name, number, designator, matching it.
        /// </summary>
        public void CustomTrackData(bool isEditing, string componentName_customTrackName, long connectionEntryNumber, string referenceDesignator)
        {
            // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();



            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);

            // Setting StackPanel properties
            newMainStackPanel.Name = "CustomTrack";


            ComponentTracker.Add(newMainStackPanel);

            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();
            ColumnDefinition newColumn4 = new ColumnDefinition();


            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);
            newGrid.ColumnDefinitions.Add(newColumn4);


            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);


            #region creating the generic components:labels, comboboxes
            // Create Label withing the Grid
            Label EntryNumberLabel = new Label();
            EntryNumberLabel.Margin = new Thickness(0, 0, 0, 10);
            EntryNumberLabel.Content = "Custom Track To Entry Number";
            EntryNumberLabel.FontSize = 20;
            EntryNumberLabel.FontWeight = FontWeights.Bold;
            EntryNumberLabel.Width = Double.NaN;
            EntryNumberLabel.Foreground = new SolidColorBrush(Colors.Black);
            EntryNumberLabel.Name = "theCustomTrackEntryNumberLabel";
            EntryNumberLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label customTrackNameLabel = new Label();
            customTrackNameLabel.Margin = new Thickness(0, 0, 0, 10);
            customTrackNameLabel.Content = "Custom Track Name";
            customTrackNameLabel.FontSize = 20;
            customTrackNameLabel.FontWeight = FontWeights.Bold;
            customTrackNameLabel.Width = Double.NaN;
            customTrackNameLabel.Foreground = new SolidColorBrush(Colors.Black);
            customTrackNameLabel.Name = "theCustomTrackName";
            customTrackNameLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label customTrackReferenceLabel = new Label();
            customTrackReferenceLabel.Margin = new Thickness(0, 0, 0, 10);
            customTrackReferenceLabel.Content = "Reference Designator";
            customTrackReferenceLabel.FontSize = 20;
            customTrackReferenceLabel.FontWeight = FontWeights.Bold;
            customTrackReferenceLabel.Width = Double.NaN;
            customTrackReferenceLabel.Foreground = new SolidColorBrush(Colors.Black);
            customTrackReferenceLabel.Name = "theCustomTrackRefDesLabel";
            customTrackReferenceLabel.HorizontalAlignment = HorizontalAlignment.Center;






            // Create an input box
            // Create the new maintask textbox
            CustomTrackEntryNumber = new ComboBox();
            CustomTrackEntryNumber.Margin = new Thickness(5, 0, 10, 0);
            CustomTrackEntryNumber.FontSize = 20;
            CustomTrackEntryNumber.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackEntryNumber.HorizontalAlignment = HorizontalAlignment.Stretch;
            CustomTrackEntryNumber.Name = "CustomTrackEntryNumber";
            CustomTrackEntryNumber.IsEditable = true;
            CustomTrackEntryNumber.ItemsSource = CustomTrackEntryNumberList;
            // Here SelectedIndex is cleared before the edit text is written, so the text given by
            // the caller is what remains.
            CustomTrackEntryNumber.SelectedIndex = -1;
            if (isEditing == true)
            {
                CustomTrackEntryNumber.Text = connectionEntryNumber.ToString();
            }


            CustomTrackName = new ComboBox();
            CustomTrackName.Margin = new Thickness(10, 0, 10, 0);
            CustomTrackName.FontSize = 20;
            CustomTrackName.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackName.HorizontalAlignment = HorizontalAlignment.Stretch;
            CustomTrackName.Name = "CustomTrackName";
            CustomTrackName.IsEditable = true;
            CustomTrackName.ItemsSource = CustomTrackNameList;
            CustomTrackName.SelectedIndex = -1;
            if (isEditing == true)
            {
                CustomTrackName.Text = componentName_customTrackName;
            }

            CustomTrackReferenceDes = new ComboBox();
            CustomTrackReferenceDes.Margin = new Thickness(10, 0, 10, 0);
            CustomTrackReferenceDes.FontSize = 20;
            CustomTrackReferenceDes.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackReferenceDes.HorizontalAlignment = HorizontalAlignment.Stretch;
            CustomTrackReferenceDes.Name = "CustomTrackReferenceDes";
            CustomTrackReferenceDes.IsEditable = true;
            CustomTrackReferenceDes.ItemsSource = CustomTrackReferenceDesList;
            CustomTrackReferenceDes.SelectedIndex = -1;
            if (isEditing == true)
            {
                CustomTrackReferenceDes.Text = referenceDesignator;
            }

            #endregion

            // Add these ui elements to the Grid.
            newGrid.Children.Add(EntryNumberLabel);
            newGrid.Children.Add(customTrackNameLabel);
            newGrid.Children.Add(customTrackReferenceLabel);

            newGrid.Children.Add(CustomTrackName);
            newGrid.Children.Add(CustomTrackEntryNumber);
            newGrid.Children.Add(CustomTrackReferenceDes);
                        
            // Tracking the current entry/textbox in the generic list
            // Setting the grid's parent location
            Grid.SetColumn(EntryNumberLabel, 1);
            Grid.SetRow(EntryNumberLabel, 1);

            Grid.SetColumn(customTrackNameLabel, 0);
            Grid.SetRow(customTrackNameLabel, 1);

            Grid.SetColumn(customTrackReferenceLabel, 2);
            Grid.SetRow(customTrackReferenceLabel, 1);


            Grid.SetColumn(CustomTrackEntryNumber, 1);
            Grid.SetRow(CustomTrackEntryNumber, 0);

            Grid.SetColumn(CustomTrackName, 0);
            Grid.SetRow(CustomTrackName, 0);

            Grid.SetColumn(CustomTrackReferenceDes, 2);
            Grid.SetRow(CustomTrackReferenceDes, 0);





            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn2.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(300, GridUnitType.Pixel);
            newColumn4.Width = new GridLength(100, GridUnitType.Pixel);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();

            newGrid.Children.Add(newButton);

            Grid.SetColumn(newButton, 3);
            Grid.SetRow(newButton, 0);

            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;


        }



        //****  Advanced CustomTrack Input  ****




        
        
        
        
        
        private void CustomTrackInputAdvancedButton(object sender, RoutedEventArgs e)
        {

            // Dynamically generating WPF UI elements.
            CustomTrackDataAdvanced(false, "", 0, "","","");


        }





        /// <summary>
        /// This extends CustomTrackData with the reciprocal connection name and reciprocal
        /// designator in columns 3 and 4, which moves the X button to column 5.
        /// </summary>
        public void CustomTrackDataAdvanced(bool isEditing, string componentName_customTrackName, long connectionEntryNumber, string referenceDesignator, string customTrackReciprocalConnectionName, string customTrackReciprocalRefDes)
        {

            // First the parent stack panel that holds a grid
            StackPanel newMainStackPanel = new StackPanel();
            newMainStackPanel.Margin = new Thickness(0, 0, 0, 20);

            // The grid on the main stackpanel
            Grid newGrid = new Grid();


            InnerStackPanel.Children.Add(newMainStackPanel);
            newMainStackPanel.Children.Add(newGrid);

            // Setting StackPanel properties
            newMainStackPanel.Name = "CustomTrackAdvanced";


            ComponentTracker.Add(newMainStackPanel);

            // Grid properties
            newGrid.ShowGridLines = false;

            // A Grid requires define statments for columns and rows in order to work properly
            ColumnDefinition newColumn1 = new ColumnDefinition();
            ColumnDefinition newColumn2 = new ColumnDefinition();
            ColumnDefinition newColumn3 = new ColumnDefinition();
            ColumnDefinition newColumn4 = new ColumnDefinition();
            ColumnDefinition newColumn5 = new ColumnDefinition();
            ColumnDefinition newColumn6 = new ColumnDefinition();


            RowDefinition newRow1 = new RowDefinition();
            RowDefinition newRow2 = new RowDefinition();

            // Add the columns and rows to the grid
            newGrid.ColumnDefinitions.Add(newColumn1);
            newGrid.ColumnDefinitions.Add(newColumn2);
            newGrid.ColumnDefinitions.Add(newColumn3);
            newGrid.ColumnDefinitions.Add(newColumn4);
            newGrid.ColumnDefinitions.Add(newColumn5);
            newGrid.ColumnDefinitions.Add(newColumn6);



            newGrid.RowDefinitions.Add(newRow1);
            newGrid.RowDefinitions.Add(newRow2);


            #region creating the generic components:labels, comboboxes
            // Create Label withing the Grid


            Label EntryNumberLabel = new Label();
            EntryNumberLabel.Margin = new Thickness(0, 0, 0, 10);
            EntryNumberLabel.Content = "Custom Track To Entry Number";
            EntryNumberLabel.FontSize = 20;
            EntryNumberLabel.FontWeight = FontWeights.Bold;
            EntryNumberLabel.Width = Double.NaN;
            EntryNumberLabel.Foreground = new SolidColorBrush(Colors.Black);
            EntryNumberLabel.Name = "theCustomTrackEntryNumberLabel";
            EntryNumberLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label customTrackNameLabel = new Label();
            customTrackNameLabel.Margin = new Thickness(0, 0, 0, 10);
            customTrackNameLabel.Content = "Custom Track Name";
            customTrackNameLabel.FontSize = 20;
            customTrackNameLabel.FontWeight = FontWeights.Bold;
            customTrackNameLabel.Width = Double.NaN;
            customTrackNameLabel.Foreground = new SolidColorBrush(Colors.Black);
            customTrackNameLabel.Name = "theCustomTrackName";
            customTrackNameLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label customTrackReferenceLabel = new Label();
            customTrackReferenceLabel.Margin = new Thickness(0, 0, 0, 10);
            customTrackReferenceLabel.Content = "Reference Designator";
            customTrackReferenceLabel.FontSize = 20;
            customTrackReferenceLabel.FontWeight = FontWeights.Bold;
            customTrackReferenceLabel.Width = Double.NaN;
            customTrackReferenceLabel.Foreground = new SolidColorBrush(Colors.Black);
            customTrackReferenceLabel.Name = "theCustomTrackRefDesLabel";
            customTrackReferenceLabel.HorizontalAlignment = HorizontalAlignment.Center;



            // Create Label withing the Grid
            Label customTrackReciprocalNameLabel = new Label();
            customTrackReciprocalNameLabel.Margin = new Thickness(0, 0, 0, 10);
            customTrackReciprocalNameLabel.Content = "Reciprocal Connection Name";
            customTrackReciprocalNameLabel.FontSize = 20;
            customTrackReciprocalNameLabel.FontWeight = FontWeights.Bold;
            customTrackReciprocalNameLabel.Width = Double.NaN;
            customTrackReciprocalNameLabel.Foreground = new SolidColorBrush(Colors.Black);
            customTrackReciprocalNameLabel.Name = "theCustomTrackReciprocalConnectionNameLabel";
            customTrackReciprocalNameLabel.HorizontalAlignment = HorizontalAlignment.Center;

            // Create Label withing the Grid
            Label customTrackReciprocalLabel = new Label();
            customTrackReciprocalLabel.Margin = new Thickness(0, 0, 0, 10);
            customTrackReciprocalLabel.Content = "Reciprocal Ref. Des.";
            customTrackReciprocalLabel.FontSize = 20;
            customTrackReciprocalLabel.FontWeight = FontWeights.Bold;
            customTrackReciprocalLabel.Width = Double.NaN;
            customTrackReciprocalLabel.Foreground = new SolidColorBrush(Colors.Black);
            customTrackReciprocalLabel.Name = "theCustomTrackReciprocalRefDesLabel";
            customTrackReciprocalLabel.HorizontalAlignment = HorizontalAlignment.Center;




            // Create an input box
            // Create the new maintask textbox
            CustomTrackEntryNumber = new ComboBox();
            CustomTrackEntryNumber.Margin = new Thickness(5, 0, 10, 0);
            CustomTrackEntryNumber.FontSize = 20;
            CustomTrackEntryNumber.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackEntryNumber.HorizontalAlignment = HorizontalAlignment.Stretch;
            CustomTrackEntryNumber.Name = "CustomTrackEntryNumber";
            CustomTrackEntryNumber.IsEditable = true;
            CustomTrackEntryNumber.ItemsSource = CustomTrackEntryNumberList;
            CustomTrackEntryNumber.SelectedIndex = -1;
            if (isEditing == true)
            {
                CustomTrackEntryNumber.Text = connectionEntryNumber.ToString();
            }


            CustomTrackName = new ComboBox();
            CustomTrackName.Margin = new Thickness(10, 0, 10, 0);
            CustomTrackName.FontSize = 20;
            CustomTrackName.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackName.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Allowing for auto-complete of entries
            CustomTrackName.IsEditable = true;
            // Get the list ready for autofill.
            CustomTrackName.ItemsSource = CustomTrackNameList;
            CustomTrackName.Name = "CustomTrackName";
            CustomTrackName.SelectedIndex = -1;

            if (isEditing == true)
            {
                CustomTrackName.Text = componentName_customTrackName;
            }

            CustomTrackReferenceDes = new ComboBox();
            CustomTrackReferenceDes.Margin = new Thickness(10, 0, 10, 0);
            CustomTrackReferenceDes.FontSize = 20;
            CustomTrackReferenceDes.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackReferenceDes.HorizontalAlignment = HorizontalAlignment.Stretch;
            CustomTrackReferenceDes.Name = "CustomTrackReferenceDes";
            CustomTrackReferenceDes.IsEditable = true;
            CustomTrackReferenceDes.ItemsSource = CustomTrackReferenceDesList;
            CustomTrackReferenceDes.SelectedIndex = -1;
            if (isEditing == true)
            {
                CustomTrackReferenceDes.Text = referenceDesignator;
            }

            // This shares fields with the simple custom track row. Adding either kind of row
            // replaces the CustomTrackEntryNumber, CustomTrackName and CustomTrackReferenceDes
            // references.
            CustomTrackReciprocalConnectionName = new ComboBox();
            CustomTrackReciprocalConnectionName.Margin = new Thickness(5, 0, 10, 0);
            CustomTrackReciprocalConnectionName.FontSize = 20;
            CustomTrackReciprocalConnectionName.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackReciprocalConnectionName.HorizontalAlignment = HorizontalAlignment.Stretch;
            CustomTrackReciprocalConnectionName.Name = "CustomTrackReciprocalConnectionName";
            CustomTrackReciprocalConnectionName.IsEditable = true;
            CustomTrackReciprocalConnectionName.ItemsSource = CustomTrackReciprocalConnectionNameList;
            CustomTrackReciprocalConnectionName.SelectedIndex = -1;
            if (isEditing == true)
            {
                CustomTrackReciprocalConnectionName.Text = customTrackReciprocalConnectionName;
            }


            CustomTrackReciprocalRefDes = new ComboBox();
            CustomTrackReciprocalRefDes.Margin = new Thickness(5, 0, 10, 0);
            CustomTrackReciprocalRefDes.FontSize = 20;
            CustomTrackReciprocalRefDes.Foreground = new SolidColorBrush(Colors.Black);
            CustomTrackReciprocalRefDes.HorizontalAlignment = HorizontalAlignment.Stretch;
            CustomTrackReciprocalRefDes.Name = "CustomTrackReciprocalRefDes";
            CustomTrackReciprocalRefDes.IsEditable = true;
            CustomTrackReciprocalRefDes.ItemsSource = CustomTrackReciprocalRefDesList;
            CustomTrackReciprocalRefDes.SelectedIndex = -1;
            if (isEditing == true)
            {
                CustomTrackReciprocalRefDes.Text = customTrackReciprocalRefDes;
            }

            #endregion

            // Add these ui elements to the Grid.
            newGrid.Children.Add(EntryNumberLabel);
            newGrid.Children.Add(customTrackNameLabel);
            newGrid.Children.Add(customTrackReferenceLabel);

            newGrid.Children.Add(customTrackReciprocalNameLabel);
            newGrid.Children.Add(customTrackReciprocalLabel);

            newGrid.Children.Add(CustomTrackName);
            newGrid.Children.Add(CustomTrackEntryNumber);
            newGrid.Children.Add(CustomTrackReferenceDes);

            newGrid.Children.Add(CustomTrackReciprocalConnectionName);
            newGrid.Children.Add(CustomTrackReciprocalRefDes);

            // Tracking the current entry/textbox in the generic list
            // Setting the grid's parent location
            Grid.SetColumn(EntryNumberLabel, 1);
            Grid.SetRow(EntryNumberLabel, 1);
            Grid.SetColumn(customTrackNameLabel, 0);
            Grid.SetRow(customTrackNameLabel, 1);
            Grid.SetColumn(customTrackReferenceLabel, 2);
            Grid.SetRow(customTrackReferenceLabel, 1);

            Grid.SetColumn(customTrackReciprocalNameLabel, 3);
            Grid.SetRow(customTrackReciprocalNameLabel, 1);
            Grid.SetColumn(customTrackReciprocalLabel, 4);
            Grid.SetRow(customTrackReciprocalLabel, 1);



            Grid.SetColumn(CustomTrackEntryNumber, 1);
            Grid.SetRow(CustomTrackEntryNumber, 0);

            Grid.SetColumn(CustomTrackName, 0);
            Grid.SetRow(CustomTrackName, 0);

            Grid.SetColumn(CustomTrackReferenceDes, 2);
            Grid.SetRow(CustomTrackReferenceDes, 0);

            Grid.SetColumn(CustomTrackReciprocalConnectionName, 3);
            Grid.SetRow(CustomTrackReciprocalConnectionName, 0);


            Grid.SetColumn(CustomTrackReciprocalRefDes, 4);
            Grid.SetRow(CustomTrackReciprocalRefDes, 0);





            // Setting New Column Size
            // This must be specified; otherwise 
            // The column will be zero width on the grid.
            newColumn1.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn2.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn3.Width = new GridLength(300, GridUnitType.Pixel);
            newColumn4.Width = new GridLength(400, GridUnitType.Pixel);
            newColumn5.Width = new GridLength(200, GridUnitType.Pixel);
            newColumn6.Width = new GridLength(100, GridUnitType.Pixel);


            // Now the delete button
            Button newButton = new Button();
            newButton.Width = 50;

            newButton.Click += deleteButton_Click;

            newButton.FontSize = 30;
            newButton.Content = "X";

            newButton.Height = Double.NaN;
            newButton.FontWeight = FontWeights.Bold;

            newButton.Foreground = new SolidColorBrush(Colors.Black);

            newButton.Margin = new Thickness(10, 0, 10, 0);
            newButton.HorizontalAlignment = HorizontalAlignment.Center;
            newButton.Name = "A" + InstanceCounter.ToString();
            

            // Add the button to the grid
            newGrid.Children.Add(newButton);
            // Setting where in the grid th button's location is
            Grid.SetColumn(newButton, 5);
            Grid.SetRow(newButton, 0);



            deleteButtonTracker.Add(newButton.Name);
            InstanceCounter++;



        }










        //****  Handlers wired up in the XAML  ****




        private void entryNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This handler is wired from the XAML TextChanged event and does nothing.
            ;
        }

        private void QuitEntry_Click(object sender, RoutedEventArgs e)
        {
            // This handler is wired from the Quit button's Click event and does nothing, so the
            // window stays open.
            ;
        }
    }
}
