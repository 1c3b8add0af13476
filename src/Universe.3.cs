using System;
using System.Threading.Tasks;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;



namespace Garredex
{
    internal partial class Universe
    {
        /// <summary>
        /// The ushort argument caps the pause at 65535 ms. The result is always 0.
        /// </summary>
        public async Task<int> Delayer_I(ushort delay_in_msec)
        {
            await Task.Delay(delay_in_msec);
            return 0;
        }
        public async Task<(bool, Int64, Entry, Int64)> GetEditEntryNumber(EditEntryNumberWindow EditEntryNumberWindow1, TextBox the_text_window)
        {
            Entry EntryToEdit = new Entry();
            Int64 entryStatusAttributePosition = 0;
            Int64 entryNumberToEdit = 0;
            bool entryExists = false;
            bool control = true;
            try
            {
                // OpenOrCreate makes an empty file when none exists. These usings assign instance
                // fields, so after the block those fields hold disposed objects.
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                using (write_access_1 = new BinaryWriter(stream_1))
                using (read_access_1 = new BinaryReader(stream_1))
                {
                    try
                    {
                        entryNumberToEdit = Convert.ToInt64(EditEntryNumberWindow1.EditEntryNumber.Text);
                    }
                    catch (Exception)
                    {
                        control = false;
                    }
                    // Zero and negative numbers are rejected. Non-numeric text or a value outside
                    // the Int64 range throws in Convert.ToInt64 and is caught above.
                    if (control && entryNumberToEdit <= 0)
                    {
                        control = false;
                    }
                    if (control)
                    {
                        try
                        {
                            (entryExists, EntryToEdit, entryStatusAttributePosition) = await RetrieveEntryNumber_3(entryNumberToEdit, EntryToEdit, the_text_window);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Problem while trying to verify validity of the Entry Number to edit.", "Development", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        // If the lookup threw, entryExists is still false, so the user sees both
                        // messages.
                        if (!entryExists)
                        {
                            MessageBox.Show($"Entry No. {entryNumberToEdit} does not exist as an Active Entry in this Universe.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Invalid numeric value. Re-enter.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    _ = control & entryExists;
                    return (entryExists, entryNumberToEdit, EntryToEdit, entryStatusAttributePosition);
                }
            }
            catch (Exception ex)
            {
                // This is reached when the file cannot be opened. The result is false, with the
                // number as far as it was parsed.
                MessageBox.Show(ex.Message);
                return (false, entryNumberToEdit, EntryToEdit, entryStatusAttributePosition);
            }
        }
        /// <summary>
        /// Unlike GetEditEntryNumber, this takes the number as given, with no check for zero or
        /// negative values.
        /// </summary>
        public async Task<(bool, Int64, Entry, Int64)> GetEditEntryNumber2(Int64 entryNumberToEdit, TextBox the_text_window)
        {
            Entry EntryToEdit = new Entry();
            Int64 entryStatusAttributePosition = 0;
            bool entryExists = false;
            try
            {
                using (stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                using (write_access_1 = new BinaryWriter(stream_1))
                using (read_access_1 = new BinaryReader(stream_1))
                {
                    try
                    {
                        (entryExists, EntryToEdit, entryStatusAttributePosition) = await RetrieveEntryNumber_3(entryNumberToEdit, EntryToEdit, the_text_window);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Problem while trying to verify validity of the Entry Number to edit.", "Development", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    // If the lookup threw, entryExists is still false, so this alert follows the
                    // failure message.
                    if (!entryExists)
                    {
                        MessageBox.Show($"Entry No. {entryNumberToEdit} does not exist as an Active Entry in this Universe.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    return (entryExists, entryNumberToEdit, EntryToEdit, entryStatusAttributePosition);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return (false, entryNumberToEdit, EntryToEdit, entryStatusAttributePosition);
            }
        }
    }
}
