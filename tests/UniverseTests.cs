/*
 * Exercises Universe storage on a fresh temp file per test: the constructor creates the file and
 * opens its stream, and Dispose closes the stream and deletes the file. MakeEntry builds entries
 * with four component kinds so a round trip covers each of them. Lookup wraps
 * RetrieveEntryNumber_2 and returns the found flag, the entry and its status position, which
 * DeleteEntrySimple takes to delete that entry.
 */
using System.IO;
using Xunit;

namespace Garredex.Tests;

/// <summary>
/// The storage core on a real Universe file, opened the way Defrag opens its two Universes.
/// </summary>
public class UniverseTests : IDisposable
{
    private readonly string file_path_and_name = Path.Combine(Path.GetTempPath(), $"garredex_test_{Guid.NewGuid():N}.daj");
    private readonly Universe universe = new Universe();

    public UniverseTests()
    {
        // Create returns 0 on success and a negative value on failure, as the last check of
        // CreateReplacesAnyFileAndReportsFailure shows.
        Assert.Equal(0, universe.Create(0, file_path_and_name));
        universe.stream_create();
    }

    public void Dispose()
    {
        universe.stream_close_free_up();
        File.Delete(file_path_and_name);
    }

    private static Entry MakeEntry(long entry_number, string entry_name)
    {
        Entry anEntry = new Entry { EntryNumber = entry_number, EntryName = entry_name, FastFind = "pump water 3" };
        anEntry.theComponents.Add(new NumericData("Flow", 12.5m, "l/min"));
        anEntry.theComponents.Add(new TextData("Maker", "Acme"));
        anEntry.theComponents.Add(new TheDateTime("Bought", new DateTime(2021, 7, 12, 13, 45, 32).Ticks));
        anEntry.theComponents.Add(new ConnectionData("Feeds", 'c', 7, "Tank", "T1", "Fed by", "P1", 1));
        // The count is set by hand to match the four added components, and the round trip compares
        // it to 4.
        anEntry.NumberOfComponents = 4;
        return anEntry;
    }

    private (bool, Entry, long) Lookup(long entry_number)
    {
        Entry found_entry = new Entry();
        long status_position = 0;
        bool found = universe.RetrieveEntryNumber_2(entry_number, ref found_entry, ref status_position);
        return (found, found_entry, status_position);
    }

    [Fact]
    public void StoredEntryReadsBackFieldByField()
    {
        Entry stored = MakeEntry(1, "Pump");
        universe.StoreAnEntrySimple_1(stored);

        (bool found, Entry read_back, _) = Lookup(1);

        Assert.True(found);
        // 'a' is the status a freshly stored entry reads back with.
        Assert.Equal((stored.EntryNumber, stored.EntryName, stored.FastFind, stored.EntrySize, 'a', 4),
            (read_back.EntryNumber, read_back.EntryName, read_back.FastFind, read_back.EntrySize, read_back.Status, read_back.NumberOfComponents));
        Assert.Equal(stored.theComponents.Count, read_back.theComponents.Count);
        for (int i = 0; i < stored.theComponents.Count; i++)
        {
            Assert.Equal(stored.theComponents[i].GetType(), read_back.theComponents[i].GetType());
            // Every public property of each component is compared, so a property added to a
            // component type is checked without changing this test.
            foreach (var property in stored.theComponents[i].GetType().GetProperties())
            {
                Assert.Equal(property.GetValue(stored.theComponents[i]), property.GetValue(read_back.theComponents[i]));
            }
        }
    }

    [Fact]
    public void EntryNumbersAreHandedOutAndKeptInTheHeader()
    {
        Assert.Equal(new long[] { 1, 2, 3 }, new[] { universe.GetNewEntryNumber(), universe.GetNewEntryNumber(), universe.GetNewEntryNumber() });
        universe.stream_close_free_up();

        universe.stream_create();
        // After reopening, the next number is 4, read back from the file. OnlyReadNextEntryNumber
        // leaves it unchanged, while GetNewEntryNumber hands it out.
        Assert.Equal(4, universe.OnlyReadNextEntryNumber());
        Assert.Equal(4, universe.OnlyReadNextEntryNumber());
        Assert.Equal(4, universe.GetNewEntryNumber());
    }

    [Fact]
    public void DeletedEntryIsNotFoundButStaysInTheFileUntilDefrag()
    {
        universe.StoreAnEntrySimple_1(MakeEntry(1, "Pump"));
        (_, _, long status_position) = Lookup(1);

        universe.DeleteEntrySimple(status_position);

        Assert.False(Lookup(1).Item1);
        Entry scanned = new Entry();
        long scanned_position = 0;
        universe.GoToStartOfEntries();
        // A sequential scan still returns the deleted record with status 'd' at the same position,
        // then -1 at the end of the entries.
        Assert.Equal(0, universe.RetrieveAnEntry_2(ref scanned, ref scanned_position));
        Assert.Equal((1L, 'd', status_position), (scanned.EntryNumber, scanned.Status, scanned_position));
        Assert.Equal(-1, universe.RetrieveAnEntry_2(ref scanned, ref scanned_position));
    }

    [Fact]
    public void ChangedCopyStoredUnderTheSameNumberReplacesTheOriginal()
    {
        universe.StoreAnEntrySimple_1(MakeEntry(1, "Pump"));
        universe.StoreAnEntrySimple_1(MakeEntry(2, "Tank"));
        (_, Entry original, long status_position) = Lookup(1);

        universe.DeleteEntrySimple(status_position);
        Entry changed = MakeEntry(1, "Bigger Pump");
        universe.StoreAnEntrySimple_1(changed);

        (bool found, Entry read_back, long new_position) = Lookup(1);
        Assert.True(found);
        Assert.Equal("Bigger Pump", read_back.EntryName);
        // The changed copy is written after the deleted one rather than in its place, and entry 2
        // is left as it was.
        Assert.True(new_position > status_position);
        Assert.Equal("Tank", Lookup(2).Item2.EntryName);
    }

    [Fact]
    public void CreateReplacesAnyFileAndReportsFailure()
    {
        universe.StoreAnEntrySimple_1(MakeEntry(1, "Pump"));
        universe.GetNewEntryNumber();
        universe.stream_close_free_up();
        // Closing twice, and closing a Universe that was never opened, must not throw.
        universe.stream_close_free_up();
        new Universe().stream_close_free_up();

        // Create on an existing file starts it over: the next number is back to 1 and entry 1 is
        // gone.
        Assert.Equal(0, universe.Create(0, file_path_and_name));
        universe.stream_create();
        Assert.Equal(1, universe.OnlyReadNextEntryNumber());
        Assert.False(Lookup(1).Item1);
        // The path runs through a file rather than a folder, so it cannot be created.
        Assert.True(universe.Create(0, Path.Combine(file_path_and_name, "no_such_folder", "x.daj")) < 0);
    }

    [Fact]
    public void ExportFieldsAreQuotedOnlyWhenTheyHoldQuotesOrCommas()
    {
        Entry anEntry = new Entry();
        // Fields with a comma or a quote are wrapped in quotes, and inner quotes are doubled.
        Assert.Equal(("plain", "\"3,5\"", "\"a\"\"b\""),
            (anEntry.ExportStringPrep("plain"), anEntry.ExportStringPrep("3,5"), anEntry.ExportStringPrep("a\"b")));
    }
}
