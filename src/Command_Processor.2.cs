/*
 * Pulls the latest typed command out of a console-style TextBox. A caller awaits command_receiver,
 * which clears a shared static flag and checks it every 250 ms. TheCommandProcessor, run
 * separately, copies the text after the "-> " prompt on the last complete line into the_input and
 * sets the flag, which ends the wait.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Garredex
{
    internal class Command_Processor
    {

        /// <summary>
        /// Holds the most recent command text. It is reset to empty at the start of each
        /// TheCommandProcessor call, so a failed parse leaves it empty.
        /// </summary>
        public static string the_input { get; set; } = "";
        /// <summary>
        /// Prompt marker searched for on the input line; the command is whatever follows it.
        /// </summary>
        public static string the_cursor { get; set; } = "-> ";

        public Command_Processor()
        {}

        /// <summary>
        /// Lets callers read the completion flag without changing it.
        /// </summary>
        public static bool if_information_received()
        {
            return (information_received);
        }

        public async void TheCommandProcessor(TextBox the_text_box)
        {

            the_input = "";

            int the_constant_start_pointer, the_input_start_pointer, the_input_string_length, the_start_pointer, the_end_pointer;
            string one_line = "";

            try
            {
                string[] the_text = (the_text_box.Text).Split('\n');
                // Takes the next-to-last line because text ending in a newline leaves an empty
                // last element. With no newline the index is -1, the indexing throws, and the
                // catch ends the call with an empty input.
                Utilities.input_line_index = the_text.Length - 2;
                one_line = the_text[Utilities.input_line_index];
            }
            catch (Exception)
            {
                information_received = true;
                return;
            }

            one_line = one_line.TrimEnd(new char[] { '\r', '\n' });

            the_end_pointer = one_line.Length - 1;
            if (the_end_pointer < 0) { the_end_pointer = 0; }
            // The count excludes the final character, so a line that is only "-> " finds no prompt
            // and yields empty input.
            the_start_pointer = one_line.IndexOf(the_cursor, 0, the_end_pointer);
            the_constant_start_pointer = the_start_pointer + the_cursor.Length;

            if ((the_start_pointer >= 0) && (the_end_pointer >= the_constant_start_pointer))
            {
                the_input_start_pointer = the_start_pointer + the_cursor.Length;
                the_input_string_length = one_line.Length - the_input_start_pointer;
                if ((the_input_start_pointer < 0) || (the_input_string_length < 0))
                {
                    the_input = "";
                }
                else
                {
                    // Example: for "-> list" the prompt is at 0, the start is 3 and the length is
                    // 4, giving "list".
                    the_input = one_line.Substring(the_input_start_pointer, the_input_string_length);
                }
            }
            else
            {
                the_input = "";
            }

            // Setting this ends the polling loop in command_receiver.
            information_received = true;
        }

        public static async Task command_receiver(TextBox the_text_window)
        {

            // Cleared first so that an earlier completion does not end this wait at once.
            information_received = false;

            while (!information_received)
            {
                await the_delay(0.250m);
                continue;
            }
        }

        static async Task the_delay(decimal secs)
        {
            // Seconds become milliseconds: 0.250 gives 250.
            await Task.Delay((int)(secs * 1000.0m));
        }

        static bool information_received { get; set; } = false;

    }
}
