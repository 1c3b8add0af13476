/*
 * Holds shared static flags and helper methods. Console prompts parse an int, long, uint, decimal,
 * char or string; two routines create a file holding a short string; lookups map the one-letter
 * component types; and TextBox helpers move the caret to the end or check the last line. Parse
 * failures set the ref target to zero and return false rather than throwing. Invalid type letters
 * or modes show a message box and end the process with a fixed exit code. DateTest awaits
 * Command_Processor for each answer and loops until a date parses or the user cancels.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace Garredex
{
    public static class Utilities
    {
        /// <summary>
        /// Static flags and counters shared through the class; in this class only last_line_number
        /// is written, by DateTest.
        /// </summary>
        public static bool command_line_handled = false;
        public static bool prior_universe_opened = false;
        public static bool verbose = false;
        public static bool auto_indicator = true;
        public static bool flow_control = false;
        public static string test1 = "";
        public static int last_line_number = 0;
        public static int input_line_index = 0;
        public static bool key_control = false;

        /// <summary>
        /// Select with length zero at Text.Length places the caret after the last character with
        /// nothing selected.
        /// </summary>
        public static void put_cursor_in_textbox_and_move_to_end_of_text(TextBox text_window)
        {
            text_window.Focus();
            text_window.Select(text_window.Text.Length, 0);
        }

        /// <summary>
        /// The Is helpers parse a given string and the Get helpers read a console line. On failure
        /// each sets its ref argument to 0 and returns false.
        /// </summary>
        public static bool IsInt(string userInput, ref int theInt)
        {
            if (int.TryParse(userInput, out int myInt)) { theInt = myInt; return true; }
            else { theInt = 0; return false; }
        }
        public static bool GetInt(ref int theInt)
        {
            // At end of input ReadLine returns null, which TryParse rejects, so this also yields 0
            // and false.
            string? userInput = Console.ReadLine();
            if (int.TryParse(userInput, out int myInt)) { theInt = myInt; return true; }
            else { theInt = 0; return false; }

        }
        public static bool IsLong(string userInput, ref long theLong)
        {
            if (long.TryParse(userInput, out long myLong)) { theLong = myLong; return true; }
            else { theLong = 0; return false; }
        }
        public static bool GetLong(ref long theLong)
        {
            string? userInput = Console.ReadLine();
            if (long.TryParse(userInput, out long myLong)) { theLong = myLong; return true; }
            else { theLong = 0; return false; }

        }

        /// <summary>
        /// Only the first character is kept, and an empty line or end of input gives '\0'.
        /// </summary>
        public static void GetChar(ref char theChar)
        {
            string? userInput = Console.ReadLine();
            if (string.IsNullOrEmpty(userInput)) { theChar = '\0'; return; }
            theChar = userInput[0];
        }
        public static void GetString(ref string theString)
        {
            // At end of input theString becomes null.
            theString = Console.ReadLine();
        }

        public static bool IsUInt(string userInput, ref UInt32 theUInt)
        {
            if (uint.TryParse(userInput, out uint myUInt)) { theUInt = myUInt; return true; }
            else { theUInt = 0; return false; }
        }
        public static bool GetUInt(ref uint theUInt)
        {
            string? userInput = Console.ReadLine();
            if (uint.TryParse(userInput, out uint myUInt)) { theUInt = myUInt; return true; }
            else { theUInt = 0; return false; }

        }

        public static bool IsDecimal(string userInput, ref Decimal theDecimal)
        {
            if (decimal.TryParse(userInput, out decimal myDecim)) { theDecimal = myDecim; return true; }
            else { theDecimal = 0; return false; }
        }
        public static bool GetDecimal(ref Decimal theDecimal)
        {
            string? userInput = Console.ReadLine();
            if (decimal.TryParse(userInput, out decimal myDecim)) { theDecimal = myDecim; return true; }
            else { theDecimal = 0; return false; }

        }

        /// <summary>
        /// Returns -1 if the user quits and 0 once the file has been created.
        /// </summary>
        public static short GenericFileCreator(string file_path_and_name)
        {
            // The test repeats after each new name, so choosing E repeats the warning until a name
            // that does not exist is given, or W or Q is chosen.
            while (File.Exists(file_path_and_name))
            {
                Console.WriteLine("File " + file_path_and_name + " already exists. CAUTION -- creating new file with this name will over-write (destroy) the existing file. \n");

                char response = 'x';
                // Only the first character of the answer counts, in either letter case. Anything
                // else, an empty answer included, repeats the question; end of input quits.
                while (response != 'W' && response != 'E' && response != 'Q')
                {
                    Console.WriteLine("Enter W to over-write (destroy) the existing file), E to enter a different file name, or Q to quit:");
                    string answer = Console.ReadLine() ?? "Q";
                    response = answer.Length == 0 ? ' ' : Char.ToUpper(answer[0]);
                }
                if (response == 'Q')
                {
                    return -1;
                }
                else if (response == 'W')
                {
                    break;
                }
                else if (response == 'E')
                {
                    Console.WriteLine("Enter a different file name (and path): ");
                    // If input ends here the old name is kept and the warning repeats.
                    file_path_and_name = Console.ReadLine() ?? file_path_and_name;
                }
            }
            // Write this record to disk, which will create the file if it didn't already exist and
            // empty it if it did.
            using (System.IO.FileStream stream_1 = new System.IO.FileStream(file_path_and_name, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
            {
                using (System.IO.BinaryWriter write_access_1 = new System.IO.BinaryWriter(stream_1))
                {
                    stream_1.Seek(0, SeekOrigin.Begin);
                    // BinaryWriter.Write(string) writes a length prefix before the characters, so
                    // the new file is four bytes: the byte 3, then the three letters.
                    write_access_1.Write("xyz");
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 1 when mode 0 finds the file already present. It returns 0 after creating the
        /// file or when FileNotFoundException is caught, and -1 on access or other I/O errors.
        /// </summary>
        public static short GenericFileCreator_2(string file_path_and_name, short mode)
        {
            // File opening mode: 0 = no overwrite; error if file already exists
            //                    1 = permit overwrite; don't error if file already exists
            //                    any other mode value = error message and abort program

            if (mode == 0)
            {
                if (File.Exists(file_path_and_name))
                {
                    return 1;
                }
            }
            // With the early return above, this test reduces to mode 0 or mode 1; any other mode
            // skips it and ends the process.
            if ((mode == 0 && File.Exists(file_path_and_name) == false) || (mode == 1))
            {
                try
                {
                    // FileMode.Create empties an existing file, which only mode 1 reaches.
                    using (System.IO.FileStream stream_1 = new System.IO.FileStream(file_path_and_name, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                    {
                        using (System.IO.BinaryWriter write_access_1 = new System.IO.BinaryWriter(stream_1))
                        {
                            stream_1.Seek(0, SeekOrigin.Begin);
                            write_access_1.Write("xyz");
                        }
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    MessageBox.Show($"{ex} (Access denied by Operating System because of I/O Error or Security Error.)", "Alert", MessageBoxButton.OK, MessageBoxImage.Error);
                    return -1;
                }
                catch (FileNotFoundException)
                {
                    // do nothing
                }
                catch (IOException)
                {
                    // FileNotFoundException derives from IOException, so its catch must stay above
                    // this one. Other I/O failures, such as a missing directory, return -1 here.
                    return -1;
                }
                return 0;
            }

            MessageBox.Show("Abort: invalid mode for Generic File Creator 2.", "Alert", MessageBoxButton.OK, MessageBoxImage.Error);
            // Environment.Exit ends the process, so the -2 below is never returned.
            Environment.Exit(-11);
            return -2;
        }

        public static char GetReciprocalType(char the_type)
        {
            // x and i map to each other while f and c map to themselves; any other letter ends the
            // process with code -14.
            if (the_type == 'x') { return 'i'; }
            else if (the_type == 'i') { return 'x'; }
            else if (the_type == 'f') { return 'f'; }
            else if (the_type == 'c') { return 'c'; }
            else { MessageBox.Show("Invalid Component Type during Reciprocal Operation.....", "Error", MessageBoxButton.OK, MessageBoxImage.Error); Environment.Exit(-14); return '\0'; }
        }

        public static string GetStatusWord(char status_char)
        {
            // Maps each of the same four letters to its word; any other letter ends the process
            // with code -15.
            if (status_char == 'x') { return "Explode"; }
            else if (status_char == 'i') { return "Implode"; }
            else if (status_char == 'f') { return "Flat-Track"; }
            else if (status_char == 'c') { return "Custom-Track"; }
            else { MessageBox.Show("Invalid Entry Status during Get Status operation.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning); Environment.Exit(-15); return "Unknown Connection Type"; }
        }
        /// <summary>
        /// The DateTest function retrieves and uses DateTime.TryParse to figure out if the date/time has been entered properly. 
        /// After the user enters data, it is also shown in Garredex local format (which is fixed "culture invariant format" M/d/yyyy H:mm:ss).   
        /// </summary>
        /// <returns>0 if a valid date and time was entered, -1 if the user cancelled.</returns>
        public static async Task<int> DateTest(TextBox the_text_window)
        {

            while (true)
            {
                the_text_window.AppendText("Enter Date and Time in the format M/d/yyyy H:mm:ss  (For Instant Help, just hit ENTER)" + Command_Processor.the_cursor);
                // The index of the last text-box line is kept in the shared static last_line_number.
                last_line_number = the_text_window.LineCount - 1;
                // This diagnostic box appears on every pass of the loop, before input is taken.
                MessageBox.Show($"Last line number: {last_line_number}", "Diagnostic", MessageBoxButton.OK, MessageBoxImage.Information);
                the_text_window.Focus();
                the_text_window.Select(the_text_window.Text.Length, 0);

                // Command_Processor.the_input is read only after command_receiver completes, so it
                // holds the line just entered.
                await Command_Processor.command_receiver(the_text_window);
                string temp_date = Command_Processor.the_input;

                // An empty answer shows the help text and asks again without a message box.
                if (temp_date == "")
                {
                    the_text_window.AppendText("\nCulture-invariant 24 hour time format is used; for example, to enter July 12, 2021 at 1:45PM and 32 seconds, you enter 07/12/2021 13:45:32\nYou can omit seconds by entering just 07/12/2021 13:45\nAnd you can omit time if you just want to enter the date by entering just 07/12/2021\nAlso, you can enter just the time, and the date will be assumed as today's date at the time entered; for example, if today is September 18, 2021 and you enter just the time as 14:45 without entering the date, it will be recorded as 9/18/2021 14:45\n\n");
                    continue;
                }
                // TryParse and the echo both use the fixed invariant format. The parsed value is
                // only shown, and the caller receives just 0.
                if (System.DateTime.TryParse(temp_date, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime theTime))
                {
                    the_text_window.AppendText($"Date information entered: {temp_date}\nDate recorded: {theTime.ToString("M/d/yyyy H:mm:ss", CultureInfo.InvariantCulture)}\n");
                    the_text_window.Focus();
                    the_text_window.Select(the_text_window.Text.Length, 0);
                    return 0;
                }

                // OK goes round the loop for another attempt; Cancel leaves it and returns -1.
                MessageBoxResult what_to_do = MessageBox.Show("Invalid date input -- need to re-enter.", "Invalid Input", MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (what_to_do == MessageBoxResult.Cancel) { break; }
            }
            return -1;
        }
        public static bool IsLastLineBlank(TextBox the_text_window)
        {
            // GetLineText takes a zero-based index, so LineCount - 1 is the last line. The method
            // also moves focus and the caret to the end of the text.
            int line_number = the_text_window.LineCount;
            string last_line = the_text_window.GetLineText(line_number - 1);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);

            if (last_line == "" || last_line == "\n") { return true; }
            else { return false; }

        }
    }
}
