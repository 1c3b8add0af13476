/*
 * Reads a typed command from a multi-line text box and passes it to waiting code through static
 * state. command_receiver clears a shared flag and polls it every 250 ms. TheCommandProcessor,
 * called separately, copies the text after the "-> " prompt on the last finished line into
 * the_input and sets the flag, which ends the wait.
 */
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Garredex
{
    internal class Command_Processor
    {
        public Command_Processor() { }

        public static string the_input { get; set; } = "";
        public static string the_cursor { get; set; } = "-> ";
        /// <summary>
        /// Static, so every instance and caller shares this one flag.
        /// </summary>
        static bool information_received { get; set; } = false;
        public static bool if_information_received() => information_received;

        public async void TheCommandProcessor(TextBox the_text_box)
        {
            the_input = "";

            string the_string;

            try
            {
                string[] all_lines = the_text_box.Text.Split('\n');

                // Length - 2 picks the line just ended by the last newline, not the final segment
                // after it; text with no newline gives -1, which throws, so the catch runs with
                // the_input left empty.
                Utilities.input_line_index = all_lines.Length - 2;

                the_string = all_lines[Utilities.input_line_index];
            }
            catch (System.Exception)
            {
                information_received = true;
                return;
            }

            the_string = the_string.TrimEnd('\r', '\n');

            int last_pos = the_string.Length - 1;
            if (last_pos < 0) last_pos = 0;

            // Passing last_pos as the count skips the final character, so a prompt with nothing
            // after it is not found: "-> " gives -1, while "-> ab" gives position 0, start 3 and
            // the_input "ab".
            int the_start_pos = the_string.IndexOf(the_cursor, 0, last_pos);
            int the_start_check = the_start_pos + the_cursor.Length;

            if((the_start_pos >= 0) && (last_pos >= the_start_check))
            {
                int the_start = the_start_pos + the_cursor.Length;
                int the_limit = the_string.Length - the_start;               

                if(the_start < 0 || the_limit < 0)
                    the_input = "";
                else
                    the_input = the_string.Substring(the_start, the_limit);
            }
            else the_input = "";

            information_received = true;
        }

        public static async Task command_receiver(TextBox the_text_window)
        {
            information_received = false;

            while (!information_received) await the_delay(0.250m);
        }

        /// <summary>
        /// Converts seconds to whole milliseconds, so 0.250 becomes 250.
        /// </summary>
        static async Task the_delay(decimal secs) { await Task.Delay((int)(secs * 1000)); }
    }
}
