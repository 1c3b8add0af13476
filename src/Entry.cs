using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Garredex
{
    class Entry : Universe
    {
    //Access to numeric data
    public NumericData NumericDataAccess;
//Access to text data
    public TextData TextDataAccess;
//Access to DateTime data
public TheDateTime TheDateTimeAccess;

//Access to Connection data
public ConnectionData ConnectionDataAccess;

//Field for entry number
public Int64 EntryNumber
{
get; set;
}

//For fast entry search
public String FastFind 
{
get; set;
} = "";

//Field for entry size in bits
public Int64 EntrySize
{
get; set;
}

//Field for the entry name
public String EntryName
{
get; set;
} = "";

//Field for entry status
public Char Status
{
get; set;
} = 'a';

//List of components in an entry
public List<Components> theComponents = new List<Components> ();

//Field for number of components in an entry
public Int32 NumberOfComponents
{
get; set;
}

//Default ctor

public Entry ()
{

}


//Method to add Numeric components to an entry
    public async Task<Int32> AddNumericComponent(TextBox the_text_window)
{
//Component value
String component_name = "";
Decimal numeric_value = 0.0m;
String units = "";

//Enter the component name
the_text_window.AppendText ("Enter the Component Name" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);


await Command_Processor.command_receiver (the_text_window);
component_name = Command_Processor.the_input;

Boolean valid = false;
String text_value;

while (!valid)
{
the_text_window.AppendText ("Enter the Numerical Value" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
await Command_Processor.command_receiver(the_text_window);
text_value = Command_Processor.the_input;
try
{
valid = true;
numeric_value = Convert.ToDecimal(text_value);
}
catch (Exception)
{
valid = false;
the_text_window.AppendText("Invalid Numerical Value -- re-enter...\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
}
}


//Enter the units text
the_text_window.AppendText ("Enter the Units" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
    units = Command_Processor.the_input;

//Create the numeric component and add it to the user components list

    theComponents.Add(new NumericData(component_name, numeric_value, units));
NumberOfComponents++;
return 0;
}

//Method to add an upper-bounds Numeric Data Component to an Entry as a Search filter
public async Task<PopulateSearchRtns> AddNumericSearchComponent(PopulateSearchRtns UpperBoundsStruct, TextBox the_text_window)
{
Decimal numeric_value = 0.0m;
Decimal numeric_value_upper = 0.0m;
GetComponentNameRtns component_names = new GetComponentNameRtns ();


component_names = await GetComponentName (the_text_window);

Boolean valid = false;
String text_value;

while (!valid)
{
the_text_window.AppendText ("Enter the Minimum Numeric Search Value" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
await Command_Processor.command_receiver(the_text_window);
text_value = Command_Processor.the_input;
try
{
valid = true;
numeric_value = Convert.ToDecimal(text_value);
}
catch (Exception)
{
valid = false;
the_text_window.AppendText("Invalid numeric entry -- re-enter...\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
}
}


valid = false;

while (!valid)
{
the_text_window.AppendText ("Enter the Maximum Numeric Search Value" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
await Command_Processor.command_receiver(the_text_window);
text_value = Command_Processor.the_input;
try
{
valid = true;
numeric_value_upper = Convert.ToDecimal(text_value);
}
catch (Exception)
{
valid = false;
the_text_window.AppendText("Invalid numeric entry -- re-enter...\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
}
}

//Make sure that order of the two items is correct
if (numeric_value_upper < numeric_value)
    {
Decimal temp_numeric_holder = numeric_value_upper;
numeric_value_upper = numeric_value;
numeric_value = temp_numeric_holder;
}

GetComponentUnitsStruct component_units;

component_units.units = "";
component_units.units_upper = "";
component_units.rtn = 0;

component_units = await GetComponentUnits (component_units, the_text_window);

//Create and add the numeric component search item to the user components list
theComponents.Add(new NumericData(component_names.component_name_lower, numeric_value, component_units.units));
// When no units are chosen, both units strings are "~"; when units are chosen, only units is
// filled and units_upper stays "".
UpperBoundsStruct.UpperBounds.theComponents.Add(new NumericData(component_names.component_name_upper, numeric_value_upper, component_units.units_upper));

NumberOfComponents++;
UpperBoundsStruct.UpperBounds.NumberOfComponents++;
return UpperBoundsStruct;
}

//Method to search by Entry Number and return an upper-bounds entry number as well as the lower
public async Task<PopulateSearchRtns> EntryNumberSearch(PopulateSearchRtns UpperBoundsStruct, TextBox the_text_window)
{
Int64 entry_number_value = 0;
Int64 entry_number_value_upper = 0;

Boolean valid = false;
String text_value;

while (!valid)
{
the_text_window.AppendText ("Enter the Minimum Entry Number Search Value" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
await Command_Processor.command_receiver(the_text_window);
text_value = Command_Processor.the_input;
try
{
valid = true;
entry_number_value = Convert.ToInt64(text_value);
}
catch (Exception)
{
valid = false;
the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
}
}

valid = false;

while (!valid)
{
the_text_window.AppendText ("Enter the Maximum Entry Number Search Value" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
await Command_Processor.command_receiver(the_text_window);
text_value = Command_Processor.the_input;
try
{
valid = true;
entry_number_value_upper = Convert.ToInt64(text_value);
}
catch (Exception)
{
valid = false;
the_text_window.AppendText("Invalid Entry Number Value -- re-enter...\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
}
}

// Entry numbers below 1 are raised to 1 before the swap, so the search range never starts below 1;
// for example -5 to 3 becomes 1 to 3.
if (entry_number_value <= 0)
{
entry_number_value = 1;
}

if (entry_number_value_upper <= 0)
{
entry_number_value_upper = 1;
}


//Make sure that order of the two items is correct
if (entry_number_value_upper < entry_number_value)
    {
Int64 temp_enum_holder = entry_number_value_upper;
entry_number_value_upper = entry_number_value;
entry_number_value = temp_enum_holder;
}

EntryNumber = entry_number_value;
UpperBoundsStruct.UpperBounds.EntryNumber = entry_number_value_upper;

UpperBoundsStruct.rtn = 0;
return UpperBoundsStruct;
}

//Method to add a Text component to an entry
    public async Task<Int32> AddTextComponent(TextBox the_text_window)
{
//Component text
String component_name = "";
String text = "";

//Enter the component name
the_text_window.AppendText ("Enter the Component Name" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
    component_name = Command_Processor.the_input;

//Enter the text of the component
the_text_window.AppendText ("Enter the Text...." + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        text = Command_Processor.the_input;

//Create the text component and add it to the user components list
theComponents.Add(new TextData(component_name, text));
NumberOfComponents++;
return 0;
}

//Method to add an upper-bounds Text Data Component to an Entry as a Search filter
public async Task<PopulateSearchRtns> AddTextSearchComponent(PopulateSearchRtns UpperBoundsStruct, TextBox the_text_window)
{
String text = "";

GetComponentNameRtns component_names;

component_names.rtn = 0;
component_names.component_name_lower = "";
component_names.component_name_upper = "";

component_names = await GetComponentName (the_text_window);

//Enter the text of the component
the_text_window.AppendText ("Enter the Text Content....." + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        text = Command_Processor.the_input;

//Create and add the text component search item to the user components list
theComponents.Add(new TextData(component_names.component_name_lower, text));
// Text search uses the same text for both bounds, so the lower and upper components hold an
// identical value.
UpperBoundsStruct.UpperBounds.theComponents.Add(new TextData(component_names.component_name_upper, text));
NumberOfComponents++;
UpperBoundsStruct.UpperBounds.NumberOfComponents++;
UpperBoundsStruct.rtn = 0;

return UpperBoundsStruct;
}

//Method to add an Entry Name Search item to an entry
public async Task<Int32> SetEntryNameSearch(TextBox the_text_window)
{

//Enter the Entry Name to search
the_text_window.AppendText ("Enter the Entry Name to search....." + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
EntryName = Command_Processor.the_input;

return 0;
}

//Method to add a Date-Time Component to an Entry as a Search filter
public async Task<PopulateSearchRtns> AddDateTimeSearchComponent(PopulateSearchRtns UpperBoundsRtn, TextBox the_text_window)
{

//Populate the components. First the lower bounds.
await AddDateTimeComponent(the_text_window,1);

//Now get the upper bounds ready for the search
await UpperBoundsRtn.UpperBounds.AddDateTimeComponent (the_text_window, 2);

return UpperBoundsRtn;
}

//Method to add a Date-Time Component to an Entry
public async Task<Int32> AddDateTimeComponent(TextBox the_text_window, Int16 mode = 0)
{
//Component name
String component_name = "";

GetComponentNameRtns component_names = new GetComponentNameRtns ();

// Negative modes are folded to positive ones; anything above 2 exits the program, so the switch
// below sees only 0, 1 or 2.
mode = Math.Abs(mode);
if (mode > 2)
{
MessageBox.Show("Invalid mode when adding Date-Time Component.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-8);
}

switch (mode)
{
case 0:
//Enter the component name
the_text_window.AppendText ("Enter the Component Name" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
    component_name = Command_Processor.the_input;
    break;
case 1:

component_names = await GetComponentName (the_text_window);
component_name = component_names.component_name_lower;

//Ask for the "From" date
the_text_window.AppendText ("Enter the \"From\" date.....\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
    break;
case 2:

//Ask for the "To" date
the_text_window.AppendText ("Enter the \"To\" date.....\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
    break;
}

    Char date_selector = 'x';

//Enter the date and time selector of the user

while(true)
{
the_text_window.AppendText ("Enter n for current date-time (\"now\"), or enter m to manually enter a date-time" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        // Empty input re-prompts; otherwise only the first character counts, in either case.
        if (Command_Processor.the_input != "")
        {
date_selector = Command_Processor.the_input[0];
date_selector = Char.ToUpper(date_selector);
if (date_selector == 'N' || date_selector == 'M')
{
break;
}
MessageBox.Show("Incorrect choice -- re-enter...", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
}
}

DateTime StoreDateTime;
String manual_dt;
DateTime date_value;
Int64 date_time_ticks;

if (date_selector == 'N')
{
//Get Now
StoreDateTime = DateTime.Now;
the_text_window.AppendText ("Date-Time \"Now\" = " + StoreDateTime.ToString () + "\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
        date_time_ticks = StoreDateTime.Ticks;
}
else if (date_selector == 'M')
{
while (true)
{
//Enter the date and time manually
the_text_window.AppendText ("Enter Date and Time in the format M/d/yyyy H:mm:ss  (For Instant Help, just hit ENTER)" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
manual_dt = Command_Processor.the_input;
if (manual_dt == "")
{
the_text_window.AppendText ("\nCulture-invariant 24 hour time format is used; for example, to enter July 12, 2021 at 1:45PM and 32 seconds, you enter 07/12/2021 13:45:32\n"
        + "You can omit seconds by entering just 07/12/2021 13:45\nAnd you can omit time if you just want to enter the date by entering just 07/12/2021\n"
        + "Also, you can enter just the time, and the date will be assumed as today's date at the time entered; for example, if today is September 18, 2021 and you enter just the time as 14:45 without entering the date, it will be recorded as 9/18/2021 14:45\n\n");
}
else
{
// TryParse, feedback and stored output all use the invariant M/d/yyyy H:mm:ss format; for example
// 07/12/2021 13:45 is echoed as 7/12/2021 13:45:00.
if (DateTime.TryParse(manual_dt, CultureInfo.InvariantCulture, DateTimeStyles.None, out date_value))
{
//Give feedback to user
the_text_window.AppendText ("Date information entered: " + manual_dt + "\nDate recorded: " + date_value.ToString("M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture)
 + "\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
break;
}
else
{
the_text_window.AppendText ("'" + manual_dt + "' is invalid input. Re-enter....\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
}
}
}
        // Reached only after a successful TryParse breaks out of the loop, so date_value is
        // set.
        date_time_ticks = date_value.Ticks;
}
else
{
date_time_ticks = 0;
MessageBox.Show("Date-Time Entry selection problem.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-2);
}
//Create the Date-Time component and add it to the user components list
        theComponents.Add(new TheDateTime(component_name, date_time_ticks));
NumberOfComponents++;
return 0;
}

//Method to populate the Data Components of an Entry.
//Used when making a new Entry.
public async Task<Int32> PopulateDataComponents(Int64 entry_number, TextBox the_text_window)
{
//First, record the entry number
EntryNumber = entry_number;

the_text_window.AppendText ("\nEnter a Name for this new Entry, or just hit \"ENTER\" if no Entry Name" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
EntryName = Command_Processor.the_input;

char input_control = 'x';

//In case this entry had some components, then it had to be indicated as a dependency somewhere,
//in which case it's more trouble to look through all those connection components and find those,
//delete them, and them re-add them to any new component(s) that you might add. So it's easier to
//just delete all the components that were part of the new entry. Thus, the following tsteps.

theComponents.Clear ();
NumberOfComponents = 0;

//Populate the User Components
while (input_control != 'f')
{
the_text_window.AppendText ("Enter a Data Component to add or 'f' when finished....\n'n' for numeric\n't' for text\n"
    + "'d' for date\n'f' when finished....\nEnter" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        if (Command_Processor.the_input != "")
{
input_control = Command_Processor.the_input[0];
input_control = Char.ToLower (input_control);
switch (input_control)
{
case 'f' :
    break;
case 'n' :
    the_text_window.AppendText ("Add Numeric Component....\n");
    the_text_window.Focus ();
    the_text_window.Select (the_text_window.Text.Length, 0);

await AddNumericComponent (the_text_window);
    break;
case 't' :
    the_text_window.AppendText ("Add Text Component....\n");
    the_text_window.Focus ();
    the_text_window.Select (the_text_window.Text.Length, 0);

await AddTextComponent (the_text_window);
    break;
case 'd' :
    the_text_window.AppendText ("Add Date-Time Component....\n");
    the_text_window.Focus ();
    the_text_window.Select (the_text_window.Text.Length, 0);

await AddDateTimeComponent (the_text_window);
    break;
// 'c' prints a message but does not end the loop; only 'f' does.
case 'c' :
    the_text_window.AppendText ("Done entering Components for this Entry.\n");
    the_text_window.Focus ();
    the_text_window.Select (the_text_window.Text.Length, 0);
    break;
default :
    MessageBox.Show("Invalid entry -- re-enter....", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
    break;
}
}
}

the_text_window.AppendText ("Enter Fast Find Terms For this Entry, or just hit \"ENTER\" if not using Fast Find" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
    FastFind = Command_Processor.the_input;


return 0;
}

//Version of adding data components without the entry name or fast find parts,
//used for inserting a new entry in-between two consecutively numbered user entries.
public async Task<Int32> PopulateDataComponents_II(TextBox the_text_window)
{
char input_control = 'x';

Boolean first_time = true;

//Populate the User Components
while (input_control != 'f' && input_control != 's')
{
    if (first_time)
    {
        the_text_window.AppendText ("Enter Data Components:\n's' to not enter any Data Components and skip this step\n'n' for Numeric Data\n't' for Text Data\n"
    + "'d' to enter a Date\nEnter" + Command_Processor.the_cursor);
    }
    else
    {
        the_text_window.AppendText ("Enter Data Components:\n'n' for Numeric Data\n't' for Text Data\n"
    + "'d' to enter a Date\n'f' when finished adding Data Components to the Entry....\nEnter" + Command_Processor.the_cursor);
}

Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        if (Command_Processor.the_input != "")
{
input_control = Command_Processor.the_input[0];
input_control = Char.ToLower (input_control);
switch (input_control)
{
case 'n' :
    the_text_window.AppendText ("Add Numeric Component....\n");
    the_text_window.Focus ();
    the_text_window.Select (the_text_window.Text.Length, 0);

await AddNumericComponent (the_text_window);
    break;
case 't' :
    the_text_window.AppendText ("Add Text Component....\n");
    the_text_window.Focus ();
    the_text_window.Select (the_text_window.Text.Length, 0);

await AddTextComponent (the_text_window);
    break;
case 'd' :
    the_text_window.AppendText ("Add Date-Time Component....\n");
    the_text_window.Focus ();
    the_text_window.Select (the_text_window.Text.Length, 0);

await AddDateTimeComponent (the_text_window);
    break;
case 'f' :
    break;
case 's' :
    break;
default :
    MessageBox.Show("Invalid entry -- re-enter....", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
    break;
}
// Set only after a non-empty input, so empty input keeps the first-time prompt with its skip
// option.
first_time = false;
}
}

return 0;
}

//Method to query the user for the components to formulate an Entry Search
public async Task<PopulateSearchRtns> PopulateSearch(PopulateSearchRtns UpperBoundsStruct, TextBox the_text_window, Int32 mode)
{
//First, clear the entry number
EntryNumber = 0;

char input_control = 'x';
Boolean search_term_entered = false;

//Erase any components that are hanging around
theComponents.Clear ();
NumberOfComponents = 0;

// Mode 4 only changes the prompts to delete wording; the terms are gathered the same way.
if (mode != 4)
{
the_text_window.AppendText ("\n\nADVANCED  SEARCH\n");
the_text_window.AppendText ("Enter the Search Components....\n");
}
else
{
the_text_window.AppendText ("\n\nADVANCED  DELETE\n");
the_text_window.AppendText ("Enter the Search Components for Entries to delete....\n");
}

the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

//Populate the User Components
while (input_control != 's')
{
if (mode != 4)
{
the_text_window.AppendText ("\nEnter a Search Term:\n'e' for Entry Number\n'x' for Entry Name\n'n' for numeric\n't' for text\n"
    + "'d' for date\n's' to start Searching\n'c' to Cancel and Exit....\nEnter" + Command_Processor.the_cursor);
}
else
{
the_text_window.AppendText ("\nEnter a Search Term for Entries to Delete:\n'e' for Entry Number\n'x' for Entry Name\n'n' for numeric\n't' for text\n"
    + "'d' for date\n's' to start Advanced Delete\n'c' to Cancel and Exit....\nEnter" + Command_Processor.the_cursor);
}

the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        // Only single-character input is accepted here, unlike other menus that take the first
        // character of longer input.
        if (Command_Processor.the_input == "" || Command_Processor.the_input.Length > 1)
{
the_text_window.AppendText ("Invalid entry -- re-enter.....\n");
continue;
}
else
{
input_control = Command_Processor.the_input[0];
input_control = Char.ToLower (input_control);
switch (input_control)
{
    //Entry Name
case 'x' :

if (mode != 4)
{
the_text_window.AppendText ("Search Entry Names....\n");
}
else
{
the_text_window.AppendText ("Search Entry Names for the Entries to be deleted....\n");
}

the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await SetEntryNameSearch (the_text_window);

UpperBoundsStruct.dont_search_names = false;
search_term_entered = true;

break;
//Numeric
case 'n' :
if (mode != 4)
{
    the_text_window.AppendText ("Add Numeric Search Component....\n");
}
else
{
the_text_window.AppendText ("Add Numeric Search Component to find the Entries to be deleted....\n");
}

the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

UpperBoundsStruct = await AddNumericSearchComponent(UpperBoundsStruct, the_text_window);

search_term_entered = true;
break;
//Text
case 't' :
if (mode != 4)
{
    the_text_window.AppendText ("Add Text Search Component....\n");
}
else
{
the_text_window.AppendText ("Add Text Search Component to find the Entries to be deleted....\n");
}
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

UpperBoundsStruct = await AddTextSearchComponent(UpperBoundsStruct, the_text_window);
search_term_entered = true;
break;
//DateTime
case 'd' :
if (mode != 4)
{
    the_text_window.AppendText ("Add Date-Time Search Component....\n");
}
else
{
the_text_window.AppendText ("Add Date-Time Search Component to find the Entries to be deleted....\n");
}
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

UpperBoundsStruct = await AddDateTimeSearchComponent(UpperBoundsStruct, the_text_window);
search_term_entered = true;
break;
//Entry Number
case 'e' :
if (mode != 4)
{
    the_text_window.AppendText ("Search Entry Numbers......\n");
}
else
{
the_text_window.AppendText ("Search Entry Numbers. to find the Entries to be deleted.....\n");
}
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

//get the entry number
UpperBoundsStruct = await EntryNumberSearch (UpperBoundsStruct, the_text_window);

UpperBoundsStruct.dont_search_entry_nos = false;
search_term_entered = true;
break;
//Done with this
case 's' :

// 's' is ignored until at least one search term exists, so a search always has a term to use.
if (!search_term_entered)
{
continue;
}

if (mode != 4)
{
the_text_window.AppendText ("Done entering the Search Components.\n");
}
else
{
the_text_window.AppendText ("Done entering the Search Components for the Entries to be deleted.\n");
}

the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);


break;
//Cancel and Exit
case 'c' :

if (mode != 4)
{
the_text_window.AppendText ("\n\nCancel Advanced Search and Exit.\n\n");
}
else
{    
the_text_window.AppendText ("\n\nCancel Advanced Delete and Exit.\n\n");
}

// -9 tells the caller the search was cancelled; 0 means terms were entered and 1 means none were.
UpperBoundsStruct.rtn = -9;
return UpperBoundsStruct;
default :
the_text_window.AppendText ("Invalid entry -- re-enter.....\n");
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
break;
}
}
}

// Only 's' ends the loop and it requires a term, so leaving the loop normally always gives rtn 0.
if (search_term_entered)
{
UpperBoundsStruct.rtn = 0;
}
else
{
UpperBoundsStruct.rtn = 1;
//No search term entered = non-fatal error
}
return UpperBoundsStruct;
}

private struct GetComponentNameRtns
{
public String component_name_lower;
public String component_name_upper;
public Int32 rtn;
}

private struct GetComponentUnitsStruct
{
public String units;
public String units_upper;
public Int32 rtn;
}

//Private method for a search component name search pattern. Returns 0 if
//a name is wanted to be entered, and -1 if not.
private async Task<GetComponentNameRtns> GetComponentName(TextBox the_text_window)
{

GetComponentNameRtns return_values = new GetComponentNameRtns();
return_values.component_name_lower = "";
return_values.component_name_upper ="";
return_values.rtn = 0;

char include_name_answer = 'x';
// The loop ends only on 'y' or 'n'; empty input re-prompts.
while (include_name_answer != 'y' && include_name_answer != 'n')
{
the_text_window.AppendText ("Do you want this Search to include the Component Name?\nEnter 'y' for yes or 'n' for no." + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        if (Command_Processor.the_input.Length != 0)
{
  try
  {
include_name_answer = Command_Processor.the_input[0];
  }
  catch (Exception caught)
  {
     MessageBox.Show("DIAGNOSTIC 2: " + caught.Message);
        return_values.rtn = 0;
        return return_values;
  }
  
  // The character can be 0 only if the input started with a NUL character; otherwise it is lowered
  // so 'Y' and 'N' are accepted.
  if (include_name_answer != 0)
  {
        include_name_answer = Char.ToLower (include_name_answer);
  }
}

}


//Get the Name of the component; if a desire to search by that was chosen
if (include_name_answer == 'y')
{

//Enter the Name to search terms of the Name
the_text_window.AppendText ("Enter the Component Name Search text" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        // Only the lower name is filled; component_name_upper stays "", so upper-bound components
        // built from this result carry an empty name.
        return_values.component_name_lower = Command_Processor.the_input;

return_values.rtn = 0;
return return_values;
}
else
{
// "~" is written into both names when the user chose not to search by name.
return_values.component_name_lower = "~";
return_values.component_name_upper = "~";
return_values.rtn = -1;
return return_values;
}
}

//Private method for a search component units search pattern
private async Task<GetComponentUnitsStruct> GetComponentUnits(GetComponentUnitsStruct ComponentUnitsStruct, TextBox the_text_window)
{

char include_units_answer = 'x';
while (include_units_answer != 'y' && include_units_answer != 'n')
{
the_text_window.AppendText ("Do you want this Search to include the Component Units?\nEnter 'y' for yes or 'n' for no" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        if (Command_Processor.the_input != "")
{
include_units_answer = Command_Processor.the_input[0];
include_units_answer = Char.ToLower (include_units_answer);
}
}

//Get the Units; if a desire to search by that was chosen
if (include_units_answer == 'y')
{

//Enter the component units
the_text_window.AppendText ("Enter the Component Units Search text" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
        ComponentUnitsStruct.units = Command_Processor.the_input;

ComponentUnitsStruct.rtn = 0;
return ComponentUnitsStruct;
}
else
{
ComponentUnitsStruct.units = "~";
ComponentUnitsStruct.units_upper = "~";
ComponentUnitsStruct.rtn = -1;
return ComponentUnitsStruct;
}
} 

//Returns a copy of an Entry with its Components
public Entry EntryCopy()
{
// A new entry with new component objects, so editing the copy's list leaves this entry's list
// unchanged.
Entry entry_copy = new Entry();

            entry_copy.EntryNumber = EntryNumber;
            entry_copy.FastFind = FastFind;
            entry_copy.EntrySize = EntrySize;
            // EntryNumber is assigned twice; the second assignment changes nothing.
            entry_copy.EntryNumber = EntryNumber;
            entry_copy.Status = Status;
            // Starts at 0 and is counted up per copied component so the total can be checked
            // against the source.
            entry_copy.NumberOfComponents = 0;
entry_copy.EntryName = EntryName;

//Iterate through the Components and copy them
foreach (Components item in theComponents)
{
//Numeric Component?
NumericData numeric_item = item as NumericData;
if (numeric_item != null)
{
entry_copy.theComponents.Add(new NumericData(numeric_item.ComponentName, numeric_item.NumericValue, numeric_item.Units));
}
else
{
//Text Component?
TextData text_item = item as TextData;
if (text_item != null)
{
entry_copy.theComponents.Add(new TextData(text_item.ComponentName, text_item.TextValue));
}
else
{
//DateTime Component?
TheDateTime datetime_item = item as TheDateTime;
if (datetime_item != null)
{
entry_copy.theComponents.Add(new TheDateTime(datetime_item.ComponentName, datetime_item.DateTimeTicks));
}
else
{
ConnectionData connection_item = item as ConnectionData;
if (connection_item !=null)
{
// The last argument is passed as 0 rather than copied from the source item.
entry_copy.theComponents.Add(new ConnectionData(connection_item.ComponentName, connection_item.ComponentType, connection_item.ConnectionEntryNumber, 
        connection_item.ConnectionEntryName, connection_item.ReferenceDesignator, connection_item.ReciprocalComponentName, connection_item.ReciprocalReferenceDesignator, 0));
}
else
{
MessageBox.Show("Invalid Component Type in EntryCopy().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-20);
}
}
}
}
entry_copy.NumberOfComponents++;
}

// The copy counts one per component it adds; a mismatch means NumberOfComponents had drifted from
// the list, and the program exits.
if (entry_copy.NumberOfComponents != NumberOfComponents)
{
MessageBox.Show("Component Count mismatch in EntryCopy().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-20);
}

return entry_copy;
}

//Copies the header data and Components of another Entry into this Entry
public Int16 EntryCopy_II(Entry EntryToCopy)
{
//Place the Header data in this Entry
int the_NumberOfComponents = 0;
            
EntryNumber = EntryToCopy.EntryNumber;
FastFind = EntryToCopy.FastFind;
EntrySize = EntryToCopy.EntrySize;
Status = EntryToCopy.Status;
EntryName = EntryToCopy.EntryName;

//Iterate through the "to-be-copied" Entry's Components and copy them
foreach (Components item in EntryToCopy.theComponents)
{
//Numeric Component?
NumericData numeric_item = item as NumericData;
if (numeric_item != null)
{
    theComponents.Add(new NumericData(numeric_item.ComponentName, numeric_item.NumericValue, numeric_item.Units));

}
else
{
//Text Component?
TextData text_item = item as TextData;
if (text_item != null)
{
theComponents.Add(new TextData(text_item.ComponentName, text_item.TextValue));
}
else
{

//DateTime Component?
TheDateTime datetime_item = item as TheDateTime;
if (datetime_item != null)
{

theComponents.Add(new TheDateTime(datetime_item.ComponentName, datetime_item.DateTimeTicks));
}
else
{
ConnectionData connection_item = item as ConnectionData;
if (connection_item !=null)
{

theComponents.Add(new ConnectionData(connection_item.ComponentName, connection_item.ComponentType, connection_item.ConnectionEntryNumber, 
        connection_item.ConnectionEntryName, connection_item.ReferenceDesignator, connection_item.ReciprocalComponentName, connection_item.ReciprocalReferenceDesignator, 0));
}
else
{
MessageBox.Show("Invalid Component Type in Entry being copied in EntryCopy_II().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-20);
}
}
}
}
the_NumberOfComponents++;
}

// Same count check as EntryCopy; NumberOfComponents is set only after it passes.
if (the_NumberOfComponents != EntryToCopy.NumberOfComponents)
{
MessageBox.Show("Component Count mismatch in EntryCopy_II().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-20);
}

// Header fields are assigned above, but components are appended to whatever this entry already
// held, so callers clear it first when a pure copy is wanted.
NumberOfComponents = the_NumberOfComponents;

return 0;
}

public String ToStringOmittingConnectionComponents()
{
String return_string;

//Display the Entry Number
if (EntryName != "")
{
return_string = $"Entry No. {EntryNumber}       Entry Name: {EntryName}    (Number of Components: {NumberOfComponents})\n";
}
else
{
return_string = $"Entry No. {EntryNumber}    (Number of Components: {NumberOfComponents})\n";

}


if (FastFind != "")
{
return_string += "Fast Find: " + FastFind + "\n";
}

Boolean printed_something = false;

//Iterate through the Components and print all the Numeric, Text, and DateTime Components
foreach (Components item in theComponents)
{
//Numeric Component?
if (item is NumericData)
{
// The cast result is kept in a public field, so each display call leaves the last numeric, text or
// date component it met in these Access fields.
NumericDataAccess = (NumericData)item;
return_string += $"{NumericDataAccess.ComponentName}: {NumericDataAccess.NumericValue} {NumericDataAccess.Units}      ";
printed_something = true;
}
else
{
//Text Component?
if (item is TextData)
{
TextDataAccess = (TextData)item;
return_string += $"{TextDataAccess.ComponentName}: {TextDataAccess.TextValue}      ";
printed_something = true;
}
else
{
//DateTime Component?
if (item is TheDateTime)
{
TheDateTimeAccess = (TheDateTime)item;
DateTime date_value = new DateTime (TheDateTimeAccess.DateTimeTicks);

            return_string += $"{TheDateTimeAccess.ComponentName}: {date_value.ToString ("M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture)}      ";

printed_something = true;
}
else
{
if (item is ConnectionData)
{
//Don't print-out the connection components
return_string += $"{""}";
}
else
{
return_string += " UNKNOWN COMPONENT TYPE.....";
MessageBox.Show("Invalid Component Type in ToString().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-3);
return "ABORT: Invalid Component Type in ToString()";
}
}
}
}
}

//Extra blank line for formatting
if (printed_something)
{
return_string += $"\n";
}
return return_string;
}

//The default ToString method of the Entry object
public override String ToString()
{
String return_string;

//used to print a line break before the type and ID # of the entry
Boolean printed_something = false;

Int32 explosion_holder = 0;
Int32 implosion_holder = 0;
Int32 flattrack_holder = 0;
Int32 custom_holder = 0;

String entry_word = "";

// Only 'a' (active) and 'd' (deleted) are valid statuses; any other ends the program.
switch (Status)
{
case 'a':
    break;
case 'd':
    break;
default :
    MessageBox.Show("Invalid Entry status during Entry print-out.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
    Environment.Exit(-14);
    break;
}

//Display the Entry Number
if (EntryName != "")
{
return_string = $"Entry No. {EntryNumber}       Entry Name: {EntryName}    (Number of Components: {NumberOfComponents})\n";
}
else
{
return_string = $"Entry No. {EntryNumber}    (Number of Components: {NumberOfComponents})\n";

}

if (FastFind != "")
{
return_string += "Fast Find: " + FastFind + "\n";
}

//Iterate through the Components and print all the Numeric, Text, and DateTime Components
foreach (Components item in theComponents)
{
//Numeric Component?
if (item is NumericData)
{
NumericDataAccess = (NumericData)item;
return_string += $"{NumericDataAccess.ComponentName}: {NumericDataAccess.NumericValue} {NumericDataAccess.Units}      ";
printed_something = true;
}
else
{
//Text Component?
if (item is TextData)
{
TextDataAccess = (TextData)item;
return_string += $"{TextDataAccess.ComponentName}: {TextDataAccess.TextValue}      ";
printed_something = true;
}
else
{
//DateTime Component?
if (item is TheDateTime)
{
TheDateTimeAccess = (TheDateTime)item;
DateTime date_value = new DateTime (TheDateTimeAccess.DateTimeTicks);

            // Unlike the other date displays, this format adds the invariant AM/PM marker after a
            // 24-hour time, for example 7/12/2021 13:45:32 PM.
            return_string += $"{TheDateTimeAccess.ComponentName}: {date_value.ToString ("M/d/yyyy H:mm:ss tt", CultureInfo.InvariantCulture)}      ";

printed_something = true;
}
else
{
if (item is ConnectionData)
{
//Don't print-out the connection components here
return_string += $"{""}";
}
else
{
return_string += " UNKNOWN COMPONENT TYPE.....";
MessageBox.Show("Invalid Component Type in ToString().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-3);
return "ABORT: Invalid Component Type in ToString()";
}
}
}
}
}

//put the trailing empty line if printed something
if (printed_something)
{
return_string += $"\n";
}

//Display the components based on the connection component info
printed_something = false;

foreach (Components item in theComponents)
{
ConnectionData connection_item = item as ConnectionData;
if (connection_item != null)
{
switch (item.ComponentType)
{
case 'x':
     // Without verbose output, connections are only counted per kind here and summarized after the
     // loop as one line.
     if (!Utilities.verbose)
    {
        explosion_holder++;
        continue;
    }
    if (connection_item.IsAuto == 1 && Utilities.auto_indicator)
    {
        return_string += "[Auto] ";
    }
    return_string += "Explodes to ";
    printed_something = true;
    break;
case 'i':
    if (!Utilities.verbose)
    {
        implosion_holder++;
        continue;
    }    
    if (connection_item.IsAuto == 1 && Utilities.auto_indicator)
    {
        return_string += "[Auto] ";
    }
    return_string += "Implodes to ";
    printed_something = true;
    break;
case 'f':
    if (!Utilities.verbose)
    {
        flattrack_holder++;
        continue;
    }   
    if (connection_item.IsAuto == 1 && Utilities.auto_indicator)
    {
        return_string += "[Auto] ";
    }
    return_string += "Flat-Tracks to ";
    printed_something = true;
    break;
case 'c':
    if (!Utilities.verbose)
    {
        custom_holder++;
        continue;
    }    
    if (connection_item.ComponentName != "")
    {
return_string += $"{connection_item.ComponentName} ";
}
    printed_something = true;

    break;
default :
    MessageBox.Show("Invalid Connection Component Type in ToString().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
    Environment.Exit(-16);
    return "ABORT: Unknown Connection Type";
}

// A 'c' connection with no component name skips the forward phrase and prints only its reciprocal
// part, if any.
if ((item.ComponentType == 'c' && connection_item.ComponentName != "") || item.ComponentType != 'c')
{

if (connection_item.ConnectionEntryName != "")
{
return_string += $"{connection_item.ConnectionEntryName}  (";
}           
return_string += $"Entry No. {connection_item.ConnectionEntryNumber}";
if (connection_item.ConnectionEntryName != "")
{
return_string += $")";
}
return_string += $" ";

    if (connection_item.ReferenceDesignator != "")
    {
return_string += $"with Ref. Des. " + connection_item.ReferenceDesignator;
}
}

    // The reciprocal part is built only for 'c' connections, and names this entry as the target of
    // the reciprocal component.
    if (item.ComponentType == 'c' && connection_item.ReciprocalComponentName != "")
    {
        if (connection_item.ComponentName != "")
        {
            return_string += ", and ";
        }

        if (connection_item.IsAuto == 1 && Utilities.auto_indicator)
        {
            return_string += "[Auto] ";
        }

     if (connection_item.ConnectionEntryName != "")
    {
    return_string += $"{connection_item.ConnectionEntryName} (Entry No. {connection_item.ConnectionEntryNumber}) ";
}
else
{
return_string += $"Entry No. {connection_item.ConnectionEntryNumber} ";
    }
    return_string += connection_item.ReciprocalComponentName + " ";
    if (EntryName != "")
{
    return_string += EntryName + " (this Entry)";
}
    else
    {
        return_string += "this Entry";
    }

if (connection_item.ReciprocalReferenceDesignator != "")
{
return_string += $" with Ref. Des.  " + connection_item.ReciprocalReferenceDesignator + ".\n";
    }
    else
    {
        return_string += ".\n";
    }
    } //end reciprocal component constant part
else
{
    return_string += $".\n";
}
printed_something = true;
}
else
{
return_string += $"";
}
}

if (!Utilities.verbose)
{

if (explosion_holder != 0)
{
// The word is picked for each count; for example 1 gives "Entry" and 3 gives "Entries".
if (explosion_holder > 1)
{
entry_word = "Entries";
}
else
{
entry_word = "Entry";
}
return_string += $"Explodes to {explosion_holder} {entry_word}. ";
printed_something = true;
}

if (implosion_holder != 0)
{
if (implosion_holder > 1)
{
entry_word = "Entries";
}
else
{
entry_word = "Entry";
}
return_string += $"Implodes to {implosion_holder} {entry_word}. ";
printed_something = true;
}

if (flattrack_holder != 0)
{
if (flattrack_holder > 1)
{
entry_word = "Entries";
}
else
{
entry_word = "Entry";
}
return_string += $"Flat-Tracks to {flattrack_holder} {entry_word}. ";
printed_something = true;
}

if (custom_holder != 0)
{
if (custom_holder > 1)
{
entry_word = "Entries";
}
else
{
entry_word = "Entry";
}
return_string += $"Custom Tracks to {custom_holder} {entry_word}. ";
printed_something = true;
}

if (printed_something)
{
return_string += $"\n";
}

}

return return_string;
}

public String ListComponents (ref Int32 component_number)
    {
    String return_string;
    String entry_state = "";

    switch (Status)
        {
    case 'a' :
        entry_state = "Active";
        break;
    case 'd' :
        entry_state = "Deleted";
        break;
    default :
        MessageBox.Show("Invalid Entry status during Entry List Components function.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
        Environment.Exit(-21);
        break;
        }
    return_string = $"Entry No. {EntryNumber}       Status: {entry_state}\n";
    return_string += "Entry Name: " + EntryName + "\n";
    return_string += "Fast Find: " + FastFind + "\n";
    return_string += "The Components......\n";
    // Numbering starts at 1 and counts connection components too, so the number a user picks maps
    // to theComponents[number - 1] in DeleteComponent.
    component_number = 1;
    Boolean printed_something = false;

    foreach (Components item in theComponents)
        {
        if (item is NumericData)
            {
            NumericDataAccess = (NumericData)item;
            return_string += $"{component_number}. {NumericDataAccess.ComponentName}: {NumericDataAccess.NumericValue} {NumericDataAccess.Units} \n";
            component_number++;
            printed_something = true;
            }
        else
            {
            if (item is TextData)
                {
                TextDataAccess = (TextData)item;
             
            return_string += $"{component_number}. {TextDataAccess.ComponentName}: {TextDataAccess.TextValue}      \n";
            component_number++;
            printed_something = true;
                }
            else
                {
                if (item is TheDateTime)
                    {
                    TheDateTimeAccess = (TheDateTime)item;
                DateTime date_value = new DateTime (TheDateTimeAccess.DateTimeTicks);
                return_string += $"{component_number}. {TheDateTimeAccess.ComponentName}: {date_value.ToString ("M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture)}      \n";


                component_number++;
                printed_something = true;
                    }
                else
                    {
                    ConnectionData connection_item = item as ConnectionData;
                    if (connection_item != null)
                        {

                switch (item.ComponentType)
                {
                case 'x':
                     return_string += $"{component_number}. Explodes to ";
                     component_number++;
                     break;
                case 'i':
                     return_string += $"{component_number}. Implodes to ";
                     component_number++;
                break;
                case 'f':
                     return_string += $"{component_number}. Flat-Tracks to ";
                     component_number++;
                break;
                case 'c':
                    if (connection_item.ComponentName != "")
                    {
                        return_string += $"{component_number}. {connection_item.ComponentName} ";
                    }
                     component_number++;
                break;
                default :
                MessageBox.Show("Invalid Connection Component Type in List Components operation.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                Environment.Exit(-22);
                return "ABORT: Unknown Connection Type";
               }

if ((item.ComponentType == 'c' && connection_item.ComponentName != "") || item.ComponentType != 'c')
{
return_string += $"{connection_item.ConnectionEntryName}  Entry No. {connection_item.ConnectionEntryNumber} ";
if (connection_item.ReferenceDesignator != "")
{
return_string += $"with Ref. Des. " + connection_item.ReferenceDesignator;
}
}

    if (item.ComponentType == 'c' && connection_item.ReciprocalComponentName != "")
    {
        if (connection_item.ComponentName != "")
        {
            return_string += ", and ";
        }


     if (connection_item.ConnectionEntryName != "")
    {
    return_string += $"{connection_item.ConnectionEntryName} (Entry No. {connection_item.ConnectionEntryNumber}) ";
}
else
{
return_string += $"Entry No. {connection_item.ConnectionEntryNumber} ";
    }
    return_string += connection_item.ReciprocalComponentName + " ";
    if (EntryName != "")
{
    return_string += EntryName + " (this Entry)";
}
    else
    {
        return_string += "this Entry";
    }

if (connection_item.ReciprocalReferenceDesignator != "")
{
return_string += $" (with Ref. Des.  " + connection_item.ReciprocalReferenceDesignator + ").\n";
    }
    else
    {
        return_string += ".\n";
    }
    } //end reciprocal component constant part
else
{
    return_string += $".\n";
}
printed_something = true;
                        }
                    else
                        {
                        MessageBox.Show("Invalid Component Type in List Components operation.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                        Environment.Exit(-22);
                        return "ABORT: Invalid Component Type in List Components operation.";
                        }
                    }
                }
            }
        }
        if (! printed_something)
        {
        return_string += $"\nNo Components in Entry No. {EntryNumber}\n";
        }
        // The counter is left one past the last printed number, so stepping back makes it the
        // count of listed components; with no components it ends at 0.
        component_number--;
        return return_string;
        }

//Delete a Component from an Entry
public async Task<Int16> DeleteComponent(TextBox the_text_window)
{
Int32 number_of_components = 0;
//Print-out the components of the Entry in the manner given for the list components function
//(Altered version with sequence numbers for a list and choosing a Component number)
    the_text_window.AppendText("\n" + ListComponents(ref number_of_components) + "\n");


    Boolean valid = false;

String the_selected_component;
    Int32 selected_component_number = 0;
while (!valid)
{
the_text_window.AppendText ("Enter the number of the Component to delete from the above listing (q to quit)" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
await Command_Processor.command_receiver(the_text_window);
the_selected_component = Command_Processor.the_input;

//Intercept for 'q' character that would mess up parse if tried to parse as an integer
if ( (the_selected_component.ToLower () ) == "q")
{
//Return back to the Add User Components menu
    return 0;
}
else
{
//Try to parse as an integer
if (Int32.TryParse(the_selected_component, out selected_component_number) && selected_component_number >= 1 && selected_component_number <= number_of_components)
{
    break;
}
the_text_window.AppendText ("\n");
}
}

the_text_window.AppendText ($"\nRemoving Component No. {selected_component_number}. ");
//Show the user the component they are deleting
Components the_component = theComponents[selected_component_number - 1];

//Numeric
NumericData as_numeric = the_component as NumericData;
if (as_numeric != null)
{
the_text_window.AppendText ($"{as_numeric.ComponentName}: {as_numeric.NumericValue} {as_numeric.Units}" + "\n");
}
else
{
//Text
TextData as_text = the_component as TextData;
if (as_text != null)
{
the_text_window.AppendText (as_text.ComponentName + ": " + as_text.TextValue + "\n");
}
else
{
//DateTime
TheDateTime as_datetime = the_component as TheDateTime;
if (as_datetime != null)
{
DateTime date_value = new DateTime (as_datetime.DateTimeTicks);
                the_text_window.AppendText (as_datetime.ComponentName + ": " + date_value.ToString ("M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture) + "\n");
}
else
{
//Connection
ConnectionData as_connection = the_component as ConnectionData;
if (as_connection != null)
{
switch (as_connection.ComponentType)
{
case 'x':
the_text_window.AppendText("Explodes to ");
    break;
case 'i':
the_text_window.AppendText ("Implodes to ");
    break;
case 'f':
the_text_window.AppendText ("Flat-Tracks to ");
    break;
case 'c':
if (as_connection.ComponentName != "")
    {
the_text_window.AppendText ($"{as_connection.ComponentName}");
    }
    else
    {
        the_text_window.AppendText("Connects to ");
}
break;
default :
    MessageBox.Show("Invalid Connection Component Type in Delete Component operation.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
    Environment.Exit(-26);
    return -1;
}
the_text_window.AppendText ($"Entry Number {as_connection.ConnectionEntryNumber}\n");
}
else
{
    MessageBox.Show("Invalid Component Type in Delete Component operation.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
    Environment.Exit(-27);
}
}
}
}

the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);
//Remove the Component from the Entry
theComponents.RemoveAt(selected_component_number - 1);
// Kept equal to theComponents.Count; the copy methods abort when the two disagree.
NumberOfComponents--;
return 0;
}

        //Sets the Entry number to a specified value
        public Int16 SetEntryNumber (Int64 entry_number)
        {
            EntryNumber = entry_number;
            return 0;
        }

//Enters the Entry Name
    public async Task<Int16> EnterEntryName(TextBox the_text_window)
{
the_text_window.AppendText ("\nEnter the Entry Name, or just hit \"ENTER\" if you don't want an Entry Name" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
EntryName = Command_Processor.the_input;

return 0;
}

//Enters the Fast Find terms
    public async Task<Int16> EnterFastFind(TextBox the_text_window)
{
the_text_window.AppendText ("\nEnter the Fast-Find text, or just hit \"ENTER\" if you don't want to use the Fast-Find feature" + Command_Processor.the_cursor);
Utilities.last_line_number = the_text_window.LineCount - 1;
the_text_window.Focus ();
the_text_window.Select (the_text_window.Text.Length, 0);

await Command_Processor.command_receiver (the_text_window);
FastFind = Command_Processor.the_input;

    return 0;

}

//Return true if this entry and the entry passed-in as a parameter have displayed
//elements that have the same headers (used for the CSV export format, where
//the headers are shown only once (in the first entry) and then successive entries
//with the same data tables only show the data and not any headers.

public Boolean SameSuccessiveDataHeaders(Entry PriorEntry, TextBox the_text_window)
{
int current_entry_current_component = 0;
int prior_entry_current_component = 0;

Boolean finished_checking_current_entry = false;
Boolean finished_checking_prior_entry = false;

//First, see whether either Entry has no components
if (theComponents.Count == 0)
{
    finished_checking_current_entry = true;
}

if (PriorEntry.theComponents.Count == 0)
{
    finished_checking_prior_entry = true;
}
//Then continue the component-matching algorithm
do
{
if (!finished_checking_current_entry)
{
// Connection components carry no header, so both cursors skip past them before comparing; reaching
// the end of the list while skipping marks that side finished.
while (theComponents[current_entry_current_component] is ConnectionData)
{
    current_entry_current_component++;
//Go to the next one
    if (current_entry_current_component >= theComponents.Count)
    {
        finished_checking_current_entry = true;
        break;
    }
}
}

if (!finished_checking_prior_entry)
{
while (PriorEntry.theComponents[prior_entry_current_component] is ConnectionData)
{
    prior_entry_current_component++;
//Go to the next one
    if (prior_entry_current_component >= PriorEntry.theComponents.Count)
    {
        finished_checking_prior_entry = true;
        break;
    }
}
}

//Both cases at the end of the components list return true
if (finished_checking_current_entry & finished_checking_prior_entry)
{
    return true;
}

//If only one case is at the end of its list return false
if ( ( finished_checking_current_entry | finished_checking_prior_entry ) == true)
{
    return false;
}

// Stays false when the two components are of different kinds; none of the three type checks below
// sets it then.
Boolean same_header = false;

//First, numeric
NumericData current_numeric = theComponents[current_entry_current_component] as NumericData;
if (current_numeric != null)
{
NumericData prior_numeric = PriorEntry.theComponents[prior_entry_current_component] as NumericData;
if (prior_numeric != null)
{
    if (!(current_numeric.ComponentName == prior_numeric.ComponentName && current_numeric.Units == prior_numeric.Units))
    {
        return false;
    }
    same_header = true;
}
}

//Text
TextData current_text = theComponents[current_entry_current_component] as TextData;
if (current_text != null)
{
TextData prior_text = PriorEntry.theComponents[prior_entry_current_component] as TextData;
if (prior_text != null)
{
    if (!(current_text.ComponentName == prior_text.ComponentName))
    {
        return false;
    }
    same_header = true;
}
}

//DateTime
TheDateTime current_datetime = theComponents[current_entry_current_component] as TheDateTime;
if (current_datetime != null)
{
TheDateTime prior_datetime = PriorEntry.theComponents[prior_entry_current_component] as TheDateTime;
if (prior_datetime != null)
{
    if (!(current_datetime.ComponentName == prior_datetime.ComponentName))
    {
        return false;
    }
    same_header = true;
}
}

//Components of different types do not share a header
if (!same_header)
{
    return false;
}

        // Both cursors advance together, so headers are compared position by position among the
        // data components.
        current_entry_current_component++;

//Go to the next one
        if (current_entry_current_component >= theComponents.Count)
        {
        finished_checking_current_entry = true;
        }

        prior_entry_current_component++;

//Go to the next one
        if (prior_entry_current_component >= PriorEntry.theComponents.Count)
        {
        finished_checking_prior_entry = true;
        }
 
}while (!(finished_checking_current_entry & finished_checking_prior_entry));

return true;
}

//Generate a CSV header portion of the entry information
    public String HeaderToCSV(TextBox the_text_window, String file_path_and_name)
{
// The three fixed columns are separated by tabs, as the component columns are.
String entry_export_string = "Entry Number" + (char) 9 + "Entry Name" + (char) 9 + "Fast-Find" + (char) 9;

String scrubby;

//Iterate through the Components and print all the Numeric, Text, and DateTime Components
foreach (Components item in theComponents)
{
//Numeric Component?
NumericData numeric_item = item as NumericData;
if (numeric_item != null)
{
scrubby = numeric_item.ComponentName;
// Tabs and line breaks are stripped because this format separates fields with tab characters (char
// 9) and rows with newlines.
scrubby = Regex.Replace (scrubby, @"([\r\n]|[\t])", "");

// A numeric component fills two columns, value then units, so its header adds a "Units" column to
// match DataToCSV.
entry_export_string +=  $"{scrubby}" + (char) 9 + "Units" + (char) 9;
}
else
{
//Text Component?
TextData text_item = item as TextData;
if (text_item != null)
{
scrubby = text_item.ComponentName;
scrubby = Regex.Replace (scrubby, @"([\r\n]|[\t])", "");

entry_export_string += $"{scrubby}" + (char) 9;
}
else
{
//DateTime Component?
TheDateTime datetime_item = item as TheDateTime;
if (datetime_item != null)
{
scrubby = datetime_item.ComponentName;
scrubby = Regex.Replace (scrubby, @"([\r\n]|[\t])", "");

entry_export_string += $"{scrubby}" + (char) 9;
}
else
{
ConnectionData connection_item = item as ConnectionData;
if (connection_item !=null)
{
//No header part of data part!
}
else
{
MessageBox.Show("Invalid Component Type in HeaderToCSV().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-3);
}
}
}
}
}

return entry_export_string;
}

//Generate a CSV header portion of the entry information (version II, human-readable formatting)
    public String HeaderToCSV2(TextBox the_text_window, String file_path_and_name)
{
String entry_export_string = "Entry Number,Entry Name,Fast-Find,";

String scrubby;

//Iterate through the Components and print all the Numeric, Text, and DateTime Components
foreach (Components item in theComponents)
{
//Numeric Component?
NumericData numeric_item = item as NumericData;
if (numeric_item != null)
{
scrubby = numeric_item.ComponentName;

scrubby = ExportStringPrep(scrubby);

  // Same two-column layout as HeaderToCSV for numeric components, but comma-separated with CSV
  // quoting.
  entry_export_string +=  $"{scrubby}" + "," + "Units" + ",";
}
else
{
//Text Component?
TextData text_item = item as TextData;
if (text_item != null)
{
scrubby = text_item.ComponentName;
scrubby = ExportStringPrep(scrubby);

entry_export_string += $"{scrubby}" + ",";
}
else
{
//DateTime Component?
TheDateTime datetime_item = item as TheDateTime;
if (datetime_item != null)
{
scrubby = datetime_item.ComponentName;
scrubby = ExportStringPrep(scrubby);

entry_export_string += $"{scrubby}" +",";
}
else
{
ConnectionData connection_item = item as ConnectionData;
if (connection_item !=null)
{
//No header part of data part!
}
else
{
MessageBox.Show("Invalid Component Type in HeaderToCSV2().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-3);
}
}
}
}
}

return entry_export_string;
}

//Generate the CSV format data portion of the entry information
    public String DataToCSV(TextBox the_text_window, String file_path_and_name)
{
//Place the Entry Number and Fast Find at the beginning of the string

String entry_export_string;
String scrubby;

scrubby = EntryName;
scrubby = Regex.Replace (scrubby, @"([\r\n]|[\t])", "");

String fastfind_scrubby;
fastfind_scrubby = FastFind;
fastfind_scrubby = Regex.Replace (fastfind_scrubby, @"([\r\n]|[\t])", "");

// Fixed columns here use tabs, as the fixed part of HeaderToCSV does.
entry_export_string = $"{EntryNumber}" + (char) 9 + $"{scrubby}" + (char)  9 + $"{fastfind_scrubby}" + (char) 9;


//Iterate through the Components and print all the Numeric, Text, and DateTime Components
foreach (Components item in theComponents)
{
//Numeric Component?
NumericData numeric_item = item as NumericData;
if (numeric_item != null)
{
scrubby = numeric_item.Units;
scrubby = Regex.Replace (scrubby, @"([\r\n]|[\t])", "");

// Two columns, value then units, to line up with the two header columns written for a numeric
// component.
entry_export_string += $"{numeric_item.NumericValue}" + (char) 9 + $"{scrubby}" + (char) 9;
}
else
{
//Text Component?
TextData text_item = item as TextData;
if (text_item != null)
{
scrubby = text_item.TextValue;
scrubby = Regex.Replace (scrubby, @"([\r\n]|[\t])", "");
entry_export_string += $"{scrubby}" + (char) 9;
}
else
{
//DateTime Component?
TheDateTime datetime_item = item as TheDateTime;
if (datetime_item != null)
{
DateTime date_value = new DateTime (datetime_item.DateTimeTicks);
// Dates are written in the invariant M/d/yyyy H:mm:ss form; for example 7/12/2021 13:45:32.
entry_export_string += date_value.ToString ("M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture) + (char) 9;
}
else
{
if (item is ConnectionData)
{
//Connection Components have no data part
}
else
{
MessageBox.Show("Invalid Component Type in DataToCSV().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-3);
}
}
}
}
}

return entry_export_string;
}

//Generate the CSV format data portion of the entry information (v2 human-readable)
    public String DataToCSV2(TextBox the_text_window, String file_path_and_name)
{
//Place the Entry Number and Fast Find at the beginning of the string

String entry_export_string;
String scrubby;

scrubby = EntryName;
scrubby = ExportStringPrep(scrubby);

String fastfind_scrubby;
fastfind_scrubby = FastFind;
fastfind_scrubby = ExportStringPrep(fastfind_scrubby);

entry_export_string = $"{EntryNumber}" + "," + $"{scrubby}" + "," + $"{fastfind_scrubby}" + "," ;


//Iterate through the Components and print all the Numeric, Text, and DateTime Components
foreach (Components item in theComponents)
{
//Numeric Component?
NumericData numeric_item = item as NumericData;
if (numeric_item != null)
{
scrubby = numeric_item.Units;
scrubby = ExportStringPrep(scrubby);

    // The numeric value keeps the current culture's decimal formatting and goes through
    // ExportStringPrep, so a decimal comma is quoted and stays in its column.
    entry_export_string += ExportStringPrep($"{numeric_item.NumericValue}") + "," + scrubby + ",";
}
else
{
//Text Component?
TextData text_item = item as TextData;
if (text_item != null)
{
scrubby = text_item.TextValue;
scrubby = ExportStringPrep(scrubby);

entry_export_string += $"{scrubby}" + ",";
}
else
{
//DateTime Component?
TheDateTime datetime_item = item as TheDateTime;
if (datetime_item != null)
{
DateTime date_value = new DateTime (datetime_item.DateTimeTicks);
entry_export_string += date_value.ToString ("M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture) + ",";
}
else
{
if (item is ConnectionData)
{
//Connection Components have no data part
}
else
{
MessageBox.Show("Invalid Component Type in DataToCSV().", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-3);
}
}
}
}
}

return entry_export_string;
}

//operations for sanitizing string values to be exported to CSV (v2 human-readable version)
 public String ExportStringPrep (String stringToPrep)
{
Boolean was_double_quoted = false;
Boolean contained_a_comma = false;

//remove any stray newlines
stringToPrep = stringToPrep.Replace("\r\n", "");

 //Double-Up any stray double-quotes
if (stringToPrep.IndexOf ('"') != -1)
{
// Each double quote is doubled so that, once the field is wrapped in quotes, a CSV reader reads it
// back as one quote; for example a"b becomes "a""b".
stringToPrep = stringToPrep.Replace("\"", "\"\"");
was_double_quoted = true;
}

if (stringToPrep.IndexOf (',') != -1)
{
contained_a_comma = true;
}

// A field is wrapped in quotes only if it held a quote or a comma; for example 3,5 becomes "3,5"
// and plain text is left bare.
if (was_double_quoted | contained_a_comma)
{
stringToPrep = "\"" + stringToPrep + "\"";
}

return stringToPrep;
}

//Clears the Entry Object
    public int ClearEntry()
{
EntryName = "";
FastFind = "";
EntrySize = 0;
EntryNumber = 0;
Status = 'a';
NumberOfComponents = 0;
theComponents.Clear ();
return 0;
}

//Populate the Edit-Entry form with an Entry's data
public String ToEditEntry(ref DataInputWindow DataInputWindow1)
{
String return_string;

return_string = "ok";

if (EntryName != "")
{
DataInputWindow1.TheEntryNameInput (EntryName);
}

if (FastFind != "")
            {
            DataInputWindow1.TheFastFindData (FastFind);
            }

            //Iterate through the Components and pass all the Numeric, Text, and DateTime Components
foreach (Components item in theComponents)
{
//Numeric Component?
if (item is NumericData)
{
NumericDataAccess = (NumericData)item;
DataInputWindow1.TheNumericData (true, NumericDataAccess.ComponentName, NumericDataAccess.NumericValue, NumericDataAccess.Units);

}
else
{
//Text Component?
if (item is TextData)
{
TextDataAccess = (TextData)item;

DataInputWindow1.TheTextData(true, TextDataAccess.ComponentName, TextDataAccess.TextValue);
}
else
{
//DateTime Component?
if (item is TheDateTime)
{
TheDateTimeAccess = (TheDateTime)item;
DateTime date_value = new DateTime (TheDateTimeAccess.DateTimeTicks);

DataInputWindow1.TheDateData(true, TheDateTimeAccess.ComponentName, date_value);
}
else
{
// Connection components are passed in a second loop, so the form gets all data components before
// any connection.
if (!(item is ConnectionData))
{
MessageBox.Show("Invalid Component Type while parsing Entry.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
Environment.Exit(-3);
return "ABORT: Invalid Component Type in ToString()";
}
}
}
}
}

//Then pass the connection components
foreach (Components item in theComponents)
{
ConnectionData connection_item = item as ConnectionData;
if (connection_item != null)
{
switch (item.ComponentType)
{
case 'x':
     DataInputWindow1.ExplosionData(true, connection_item.ConnectionEntryNumber, connection_item.ReferenceDesignator);

     break;
case 'i':
     DataInputWindow1.ImplosionData(true, connection_item.ConnectionEntryNumber, connection_item.ReferenceDesignator);

break;
case 'f':
     DataInputWindow1.FlatTrackData(true, connection_item.ConnectionEntryNumber, connection_item.ReferenceDesignator);

break;
case 'c':
    // The advanced call is used when either reciprocal field is non-empty, so reciprocal data
    // reaches the form.
    if (connection_item.ReciprocalComponentName != "" || connection_item.ReciprocalReferenceDesignator != "")
    {
    DataInputWindow1.CustomTrackDataAdvanced(true, connection_item.ComponentName, connection_item.ConnectionEntryNumber, connection_item.ReferenceDesignator,
            connection_item.ReciprocalComponentName,connection_item.ReciprocalReferenceDesignator);
    }
    else
    {
    DataInputWindow1.CustomTrackData(true, connection_item.ComponentName, connection_item.ConnectionEntryNumber, connection_item.ReferenceDesignator);

    }
    break;
default :
    MessageBox.Show("Invalid Connection Component Type in Edit Entry form population.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
    Environment.Exit(-16);
    return "ABORT: Unknown Connection Type";
}
}
}

return return_string;
}
}
}
