using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Garredex
{
    /// <summary>
    /// The Universe file: a header (DVIS, then NextEntryNumber) followed by one record per stored
    /// Entry, in the order StoreEntryPropagated writes it. A record is never rewritten except its
    /// Status char: a change marks the old record 'd' and appends the new one.
    /// </summary>
    partial class Universe
    {
        public const string DVIS = "Garredex Universe DVIS 1";
        // Defrag builds its compacted copy here before moving it over the source file.
        public static readonly string defrag_file_name = Path.Combine(Path.GetTempPath(), "Garredex_defrag.daj");

        public FileStream stream_1;
        public BinaryWriter write_access_1;
        public BinaryReader read_access_1;
        public string FilePathAndName = "";
        public string UniverseName = "";
        public long NextEntryNumber = 1;

        /// <summary>
        /// Returns 0 after reading the header of the file, -1 when the file is missing or cannot
        /// be read, and -2 when it does not start with DVIS. No handle is left open.
        /// </summary>
        public short Open(string file_path_and_name, TextBox the_text_window)
        {
            try
            {
                using (stream_1 = new FileStream(file_path_and_name, FileMode.Open, FileAccess.Read))
                using (read_access_1 = new BinaryReader(stream_1))
                {
                    if (read_access_1.ReadString() != DVIS)
                    {
                        return -2;
                    }
                    NextEntryNumber = read_access_1.ReadInt64();
                }
            }
            catch (Exception)
            {
                return -1;
            }
            FilePathAndName = file_path_and_name;
            UniverseName = Path.GetFileNameWithoutExtension(file_path_and_name);
            return 0;
        }

        /// <summary>
        /// Writes a new, empty Universe at the path, replacing any file there. Mode 0 comes from
        /// the menu after the Save dialog has confirmed, mode 1 from Defrag for its scratch file.
        /// Returns 0, or -1 when the file cannot be written.
        /// </summary>
        public short Create(short mode, string file_path_and_name)
        {
            try
            {
                using (stream_1 = new FileStream(file_path_and_name, FileMode.Create, FileAccess.ReadWrite))
                using (write_access_1 = new BinaryWriter(stream_1))
                {
                    WriteUniverseHeader(DVIS, 1);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            FilePathAndName = file_path_and_name;
            UniverseName = Path.GetFileNameWithoutExtension(file_path_and_name);
            return 0;
        }

        public void stream_create()
        {
            stream_1 = new FileStream(FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            write_access_1 = new BinaryWriter(stream_1);
            read_access_1 = new BinaryReader(stream_1);
        }

        public void stream_close_free_up()
        {
            read_access_1?.Dispose();
            write_access_1?.Dispose();
            stream_1?.Dispose();
        }

        public void WriteUniverseHeader(string dvis, long next_entry_number)
        {
            stream_1.Seek(0, SeekOrigin.Begin);
            write_access_1.Write(dvis);
            write_access_1.Write(next_entry_number);
            write_access_1.Flush();
            NextEntryNumber = next_entry_number;
        }

        public void GoToStartOfEntries()
        {
            // Reading the header leaves the stream at the first record.
            OnlyReadNextEntryNumber();
        }

        public long OnlyReadNextEntryNumber()
        {
            stream_1.Seek(0, SeekOrigin.Begin);
            read_access_1.ReadString();
            return read_access_1.ReadInt64();
        }

        /// <summary>
        /// Hands out the next Entry number and writes the increment into the header at once, so
        /// the number stays used even if the caller stops later.
        /// </summary>
        public long GetNewEntryNumber()
        {
            long new_entry_number = OnlyReadNextEntryNumber();
            stream_1.Seek(-sizeof(long), SeekOrigin.Current);
            write_access_1.Write(new_entry_number + 1);
            write_access_1.Flush();
            NextEntryNumber = new_entry_number + 1;
            return new_entry_number;
        }

        /// <summary>
        /// Reads the record at the current position into a fresh Entry, whatever its status, and
        /// gives the position of its Status char. Returns -1 at the end of the data.
        /// </summary>
        public short RetrieveAnEntry_2(ref Entry anEntry, ref long entryStatusPosition)
        {
            if (stream_1.Position >= stream_1.Length)
            {
                return -1;
            }
            Entry read_entry = new Entry();
            read_entry.EntryName = read_access_1.ReadString();
            read_entry.FastFind = read_access_1.ReadString();
            read_entry.EntrySize = read_access_1.ReadInt64();
            read_entry.EntryNumber = read_access_1.ReadInt64();
            entryStatusPosition = stream_1.Position;
            read_entry.Status = read_access_1.ReadChar();
            read_entry.NumberOfComponents = read_access_1.ReadInt32();
            for (int i = 0; i < read_entry.NumberOfComponents; i++)
            {
                string component_name = read_access_1.ReadString();
                char component_type = read_access_1.ReadChar();
                switch (component_type)
                {
                    case 'n':
                        read_entry.theComponents.Add(new NumericData(component_name, read_access_1.ReadDecimal(), read_access_1.ReadString()));
                        break;
                    case 't':
                        read_entry.theComponents.Add(new TextData(component_name, read_access_1.ReadString()));
                        break;
                    case 'd':
                        read_entry.theComponents.Add(new TheDateTime(component_name, read_access_1.ReadInt64()));
                        break;
                    case 'x':
                    case 'i':
                    case 'f':
                    case 'c':
                        read_entry.theComponents.Add(new ConnectionData(component_name, component_type, read_access_1.ReadInt64(),
                            read_access_1.ReadString(), read_access_1.ReadString(), read_access_1.ReadString(),
                            read_access_1.ReadString(), read_access_1.ReadInt16()));
                        break;
                    default:
                        throw new InvalidDataException($"Invalid Component Type '{component_type}' in Entry No. {read_entry.EntryNumber}.");
                }
            }
            anEntry = read_entry;
            return 0;
        }

        /// <summary>
        /// Scans from the first record for the active record of the number. On success anEntry
        /// and entryStatusPosition receive it and its status position.
        /// </summary>
        public bool RetrieveEntryNumber_2(long entryNumber, ref Entry anEntry, ref long entryStatusPosition)
        {
            Entry read_entry = new Entry();
            long status_position = 0;
            GoToStartOfEntries();
            while (RetrieveAnEntry_2(ref read_entry, ref status_position) != -1)
            {
                if (read_entry.EntryNumber == entryNumber && read_entry.Status == 'a')
                {
                    anEntry = read_entry;
                    entryStatusPosition = status_position;
                    return true;
                }
            }
            return false;
        }

        public async Task<(bool, Entry, long)> RetrieveEntryNumber_2A(long entryNumber, TextBox the_text_window)
        {
            return await RetrieveEntryNumber_3(entryNumber, new Entry(), the_text_window);
        }

        public async Task<(bool, Entry, long)> RetrieveEntryNumber_3(long entryNumber, Entry anEntry, TextBox the_text_window)
        {
            long entryStatusPosition = 0;
            bool found = RetrieveEntryNumber_2(entryNumber, ref anEntry, ref entryStatusPosition);
            return (found, anEntry, entryStatusPosition);
        }

        /// <summary>
        /// Appends the record as given, with no propagation, and patches its EntrySize as
        /// StoreEntryPropagated does. The stream is left at the end of the file.
        /// </summary>
        public void StoreAnEntrySimple_1(Entry entryToStore)
        {
            stream_1.Seek(0, SeekOrigin.End);
            long start_physical_pos = stream_1.Position;
            write_access_1.Write(entryToStore.EntryName);
            write_access_1.Write(entryToStore.FastFind);
            long size_to_update = stream_1.Position;
            write_access_1.Write(entryToStore.EntrySize);
            write_access_1.Write(entryToStore.EntryNumber);
            write_access_1.Write(entryToStore.Status);
            write_access_1.Write(entryToStore.NumberOfComponents);
            foreach (Components each_component in entryToStore.theComponents)
            {
                write_access_1.Write(each_component.ComponentName);
                write_access_1.Write(each_component.ComponentType);
                if (each_component is NumericData numeric_data)
                {
                    write_access_1.Write(numeric_data.NumericValue);
                    write_access_1.Write(numeric_data.Units);
                }
                else if (each_component is TextData text_data)
                {
                    write_access_1.Write(text_data.TextValue);
                }
                else if (each_component is TheDateTime date_time_data)
                {
                    write_access_1.Write(date_time_data.DateTimeTicks);
                }
                else if (each_component is ConnectionData connection_data)
                {
                    write_access_1.Write(connection_data.ConnectionEntryNumber);
                    write_access_1.Write(connection_data.ConnectionEntryName);
                    write_access_1.Write(connection_data.ReferenceDesignator);
                    write_access_1.Write(connection_data.ReciprocalComponentName);
                    write_access_1.Write(connection_data.ReciprocalReferenceDesignator);
                    write_access_1.Write(connection_data.IsAuto);
                }
            }
            entryToStore.EntrySize = (stream_1.Position - start_physical_pos + 1);
            stream_1.Seek(size_to_update, SeekOrigin.Begin);
            write_access_1.Write(entryToStore.EntrySize);
            write_access_1.Flush();
            stream_1.Seek(0, SeekOrigin.End);
        }

        public void DeleteEntrySimple(long entryStatusPosition)
        {
            stream_1.Seek(entryStatusPosition, SeekOrigin.Begin);
            write_access_1.Write('d');
            write_access_1.Flush();
        }

        /// <summary>
        /// Marks the Entry deleted and undoes what StoreEntryPropagated did for it: from each
        /// connected Entry the component that points back to this one is removed, and that Entry
        /// is stored again.
        /// </summary>
        public async Task<short> DeleteEntryPropagated2(Entry entryToDelete, long entryStatusPosition, TextBox the_text_window)
        {
            DeleteEntrySimple(entryStatusPosition);
            foreach (ConnectionData connection_data in entryToDelete.theComponents.OfType<ConnectionData>())
            {
                (bool connected_entry_retrieved, Entry connectedEntry, long connection_entry_physical_position) =
                    await RetrieveEntryNumber_2A(connection_data.ConnectionEntryNumber, the_text_window);
                if (!connected_entry_retrieved)
                {
                    continue;
                }
                // The reciprocal component is the one StoreEntryPropagated wrote: names and
                // designators swapped, and the reciprocal type.
                ConnectionData reciprocal = connectedEntry.theComponents.OfType<ConnectionData>().FirstOrDefault(c =>
                    c.ConnectionEntryNumber == entryToDelete.EntryNumber &&
                    c.ComponentType == Utilities.GetReciprocalType(connection_data.ComponentType) &&
                    c.ComponentName == connection_data.ReciprocalComponentName &&
                    c.ReferenceDesignator == connection_data.ReciprocalReferenceDesignator &&
                    c.ReciprocalComponentName == connection_data.ComponentName &&
                    c.ReciprocalReferenceDesignator == connection_data.ReferenceDesignator);
                if (reciprocal == null)
                {
                    continue;
                }
                connectedEntry.theComponents.Remove(reciprocal);
                connectedEntry.NumberOfComponents--;
                DeleteEntrySimple(connection_entry_physical_position);
                StoreAnEntrySimple_1(connectedEntry);
            }
            return 0;
        }
    }
}
