/*
 * Checks whether an entry number exists as an active entry in the file at FilePathAndName,
 * delegating the lookup to RetrieveEntryNumber_3 and alerting the user by message box when the
 * lookup fails or the entry is absent.
 */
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
        public async Task<(bool, Int64, Entry, Int64)> GetEditEntryNumber2(Int64 entryNumberToEdit, TextBox the_text_window)
        {
            // These defaults reach the caller whenever the lookup fails or never runs.
            Entry EntryToEdit = new Entry();
            Int64 entryStatusAttributePosition = 0;
            bool entryExists = false;
            try
            {
                // OpenOrCreate makes an empty file if none exists; the stream, writer and reader
                // go into class fields rather than locals and are disposed when these blocks end.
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
                        // entryExists stays false here, so the not-found alert below also shows.
                        MessageBox.Show("Problem while trying to verify validity of the Entry Number to edit.", "Development", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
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
                // Reached when opening the file throws.
                return (false, entryNumberToEdit, EntryToEdit, entryStatusAttributePosition);
            }
        }
    }
}
