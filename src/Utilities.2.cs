using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    public static class Utilities
    {
        public static string test1 = "";
        public static int last_line_number = 0;
        public static int input_line_index = 0;
        public static bool flow_control = false;

        public static void put_cursor_in_textbox_and_move_to_end_of_text(TextBox text_window)
        //moves the cursor to end of the current text and moves the focus to the text window
        {
            // Focus comes before Select so the caret placed at the end is the one the user sees
            // and types from.
            text_window.Focus();
            text_window.Select(text_window.Text.Length, 0);

        }
        public static bool IsInt(string userInput, ref int theInt)
        // Check user input to make sure it's a number, if so return the number
        {
            if (int.TryParse(userInput, out theInt))
                return true;
            else
                return false;
        }
        public static bool GetInt(ref int theInt)
        // Check console input to make sure it's a number, if so return the number
        {
            string userInput = Console.ReadLine();
            if (int.TryParse(userInput, out theInt))
                return true;
            else
                return false;
        }
        public static bool IsLong(string userInput, ref long theLong)
        // Check user input to make sure it's a number, if so return the number
        {
            if (long.TryParse(userInput, out theLong))
                return true;
            else
                return false;
        }
        public static bool GetLong(ref long theLong)
        // Check console input to make sure it's a number, if so return the number
        {
            string userInput = Console.ReadLine();
            if (long.TryParse(userInput, out theLong))
                return true;
            else
                return false;
        }
        public static void GetChar(ref char theChar)
        // Fetch console input and return its first character ('\0' if empty)
        {
            string userInput = Console.ReadLine();
            // An empty line or end of input gives the null character so the caller can tell it
            // apart from a typed character.
            if (string.IsNullOrEmpty(userInput)) { theChar = '\0'; return; }
            else theChar = userInput[0];
        }
        public static void GetString(ref string theString)
        {
            // Fetch console input
            string userInput = Console.ReadLine();
            theString = userInput;
        }
        public static bool IsUInt(string userInput, ref uint theUInt)
        // Check user input to make sure it's a number, if so return the number
        {
            if (uint.TryParse(userInput, out theUInt))
                return true;
            else
                return false;
        }
        public static bool GetUInt(ref uint theUInt)
        // Check console input to make sure it's a number, if so return the number
        {
            string userInput = Console.ReadLine();
            if (uint.TryParse(userInput, out theUInt))
                return true;
            else
                return false;
        }
        public static bool IsDecimal(string userInput, ref decimal theDecimal)
        // Check user input to make sure it's a number, if so return the number
        {
            if (decimal.TryParse(userInput, out theDecimal))
                return true;
            else
                return false;
        }
        public static bool GetDecimal(ref decimal theDecimal)
        // Check console input to make sure it's a number, if so return the number
        {
            string userInput = Console.ReadLine();
            if (decimal.TryParse(userInput, out theDecimal))
                return true;
            else
                return false;
        }
        public static bool command_line_handled = false;
        public static bool prior_universe_opened = false;
        public static bool verbose = false;
        public static bool auto_indicator = true;

        public static short GenericFileCreator(string file_path_and_name)
        // 0 -> no error
        //-1 -> File Exists and empty file could not be created because user entered Q 
        //Mandatory -- must write non-empty file because empty binary file can't be read
        {
            // Loops because a newly entered name may also exist; only W, Q or a name that is not
            // taken leaves it.
            while (File.Exists(file_path_and_name))
            {
                Console.WriteLine("File " + file_path_and_name + " already exists. CAUTION -- creating new file with this name will over-write (destroy) the existing file. \n");
                char ch4 = 'x'; //dummy assignment to pacify compiler
                while ((ch4 != 'W') && (ch4 != 'E') && (ch4 != 'Q'))
                {
                    Console.WriteLine("Enter W to over-write (destroy) the existing file), E to enter a different file name, or Q to quit:");
                    string answer = Console.ReadLine();
                    // An empty or null answer maps to a space, which keeps the prompt repeating;
                    // lowercase w, e and q are accepted through ToUpper.
                    ch4 = string.IsNullOrEmpty(answer) ? ' ' : Char.ToUpper(answer[0]);
                }
                // Q returns before anything is opened, so an existing file is only ever replaced
                // after an explicit W.
                if (ch4 == 'Q') { return -1; }
                if (ch4 == 'W') { break; }
                else
                {
                    Console.WriteLine("Enter a different file name (and path): ");
                    file_path_and_name = Console.ReadLine();
                }
            }


            // Create empties an existing file, so when W chose overwrite no bytes of the old file
            // remain after the short header.
            using (FileStream fs1 = new(file_path_and_name, FileMode.Create, FileAccess.ReadWrite))
            {
                using (BinaryWriter writer1 = new(fs1))
                {

                    string text_string = "xyz";
                    // Set starting position
                    fs1.Seek(0, SeekOrigin.Begin);

                    // BinaryWriter writes a length prefix before the characters, so the file is
                    // never empty and later binary reads have a string to find.
                    writer1.Write(text_string);
                }
            }
            return 0;

        }


        /// <summary>
        /// Mode 2 behaves as mode 0: an existing file is reported and left untouched. Any unknown
        /// mode value goes to the invalid-mode abort.
        /// </summary>
        public static short GenericFileCreator_2(string file_path_and_name, short mode)
        // 0 = Normal, 1 = Overwrite Yes (don't ask), 2 = Overwrite No (don't ask)
        // 0 -> no error (file newly created)
        // 1 -> File already exists
        // -1 -> Something else went wrong
        // Mandatory -- must write non-empty file because empty binary file can't be read
        {
            // In modes 0 and 2 an existing file is reported and left untouched; the caller decides
            // what to do with return value 1.
            if ((mode == 0 || mode == 2) && File.Exists(file_path_and_name))
            {
                return 1;
            }
            else if (mode == 1 || (mode == 0 || mode == 2) && !File.Exists(file_path_and_name))
            {
                // A FileNotFoundException falls through to return 0, so the caller gets success
                // even though nothing was written.
                try
                {
                    using FileStream fs1 = new(file_path_and_name, FileMode.Create, FileAccess.ReadWrite);
                    using BinaryWriter writer1 = new(fs1);

                    string text_string = "xyz";

                    // Set starting position
                    fs1.Seek(0, SeekOrigin.Begin);

                    writer1.Write(text_string);
                }
                catch (UnauthorizedAccessException ex)
                { MessageBox.Show(ex + " (Access denied by Operating System because of I/O Error or Security Error.)", "Alert", MessageBoxButton.OK, MessageBoxImage.Error);
                  return -1;
                } //user doesn't have access
                catch (FileNotFoundException)
                { } //didn't succeed
                catch (IOException)
                { return -1; } //didn't succeed
                return 0;
            }
            else
            {
                // Environment.Exit ends the process, so the return after it only satisfies the
                // compiler and is never reached by a caller.
                MessageBox.Show("Abort: invalid mode for Generic File Creator 2.", "Alert", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(-11);
                return -2;
            } //wrong usage (i.e., didn't set mode correctly)
        }
        /// <summary>
        /// Direction types x and i swap with each other, while f and c are their own reverse; any
        /// other character ends the program.
        /// </summary>
        public static char GetReciprocalType(char the_type)
        {
            char just_type;
            switch (the_type)
            {
                case 'x':
                    just_type = 'i';
                    break;
                case 'i':
                    just_type = 'x';
                    break;
                case 'f':
                    just_type = 'f';
                    break;
                case 'c':
                    just_type = 'c';
                    break;
                default:
                    MessageBox.Show("Invalid Component Type during Reciprocal Operation.....", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    Environment.Exit(-14);
                    return '\0';
            }
            return just_type;
        }
        /// <summary>
        /// Same four type characters as GetReciprocalType; an unknown one ends the program instead
        /// of returning the fallback text.
        /// </summary>
        public static string GetStatusWord(char status_char)
        {
            string status_word;
            switch (status_char)
            {
                case 'x':
                    status_word = "Explode";
                    break;
                case 'i':
                    status_word = "Implode";
                    break;
                case 'f':
                    status_word = "Flat-Track";
                    break;
                case 'c':
                    status_word = "Custom-Track";
                    break;
                default:
                    MessageBox.Show("Invalid Entry Status during Get Status operation.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Environment.Exit(-15);
                    return "Unknown Connection Type";
            }
            return status_word;
        }


        /// <summary>
        /// Returns 0 once a date parses and -1 only when the user picks Cancel on the invalid-input
        /// box; an empty entry shows the help text and asks again.
        /// </summary>
        public static async Task<int> DateTest(TextBox the_text_window)
        {
            while (true)
            {
                the_text_window.AppendText("Enter Date and Time in the format M/d/yyyy H:mm:ss  (For Instant Help, just hit ENTER)" + Command_Processor.the_cursor);
                // LineCount counts from one, so subtracting one gives the zero-based index of the
                // last line.
                last_line_number = the_text_window.LineCount - 1;
                MessageBox.Show($"Last line number: {last_line_number}", "Diagnostic", MessageBoxButton.OK, MessageBoxImage.Information);
                the_text_window.Focus();
                the_text_window.Select(the_text_window.Text.Length, 0);
                await Command_Processor.command_receiver(the_text_window);
                string data_input = Command_Processor.the_input;
                if (data_input == "")
                {
                    the_text_window.AppendText("\nCulture-invariant 24 hour time format is used; for example, to enter July 12, 2021 at 1:45PM and 32 seconds, you enter 07/12/2021 13:45:32\nYou can omit seconds by entering just 07/12/2021 13:45\nAnd you can omit time if you just want to enter the date by entering just 07/12/2021\nAlso, you can enter just the time, and the date will be assumed as today's date at the time entered; for example, if today is September 18, 2021 and you enter just the time as 14:45 without entering the date, it will be recorded as 9/18/2021 14:45\n\n");
                    continue;
                }
                // TryParse uses the invariant format, as the help and the echo do, so the accepted
                // day and month order does not depend on the machine.
                if (DateTime.TryParse(data_input, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime result))
                {
                    the_text_window.AppendText($"Date information entered: {data_input}\nDate recorded: {result.ToString("M/d/yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}\n");
                    the_text_window.Focus();
                    the_text_window.Select(the_text_window.Text.Length, 0);
                    return 0;
                }
                else
                {
                    MessageBoxResult answer = MessageBox.Show("Invalid date input -- need to re-enter.", "Invalid Input", MessageBoxButton.OKCancel, MessageBoxImage.Information);
                    if( answer == MessageBoxResult.Cancel) break;
                    else continue;
                }
             }
        return -1;
        }

        /// <summary>
        /// Moves focus and the caret to the end before answering, so the caller can append input on
        /// the last line either way.
        /// </summary>
        public static bool IsLastLineBlank(TextBox the_text_window) //returns true if blank, false if nonblank.  Either way last line is "ready" for input
        {
            int number_of_lines = the_text_window.LineCount;
            // GetLineText returns the line with its line break, so a blank last line can come back
            // as either empty or a lone newline.
            string last_line = the_text_window.GetLineText(number_of_lines - 1);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            if (last_line == "" || last_line == "\n") { return true; }
            else { return false; }
        }

        public static bool key_control = false;
    }
}
