/*
 * Checks how GenericFileCreator handles a path that already exists, with its answers fed through a
 * StringReader set as console input. Each test gets its own temp file, and Dispose restores the
 * real console input and deletes the file.
 */
using System.IO;
using Xunit;

namespace Garredex.Tests;

/// <summary>
/// GenericFileCreator on a file that already exists, answered through the console.
/// </summary>
public class EntryUtilitiesTests : IDisposable
{
    private readonly string file_path_and_name = Path.Combine(Path.GetTempPath(), $"garredex_test_{Guid.NewGuid():N}.daj");
    private readonly TextReader console_in = Console.In;

    public EntryUtilitiesTests()
    {
        // The 100 bytes let the length checks tell an untouched file from a rewritten one.
        File.WriteAllBytes(file_path_and_name, new byte[100]);
    }

    public void Dispose()
    {
        Console.SetIn(console_in);
        File.Delete(file_path_and_name);
    }

    [Fact]
    public void EmptyAnswerRepeatsTheOverwriteQuestion()
    {
        // The blank answer must be asked again, so "Q" is read next and the call returns -1 with
        // the file left as it was.
        Console.SetIn(new StringReader("\nQ\n"));

        Assert.Equal(-1, Utilities.GenericFileCreator(file_path_and_name));
        Assert.Equal(100, new FileInfo(file_path_and_name).Length);
    }

    [Fact]
    public void OverwriteLeavesOnlyTheMarker()
    {
        Console.SetIn(new StringReader("W\n"));

        Assert.Equal(0, Utilities.GenericFileCreator(file_path_and_name));
        Assert.Equal(4, new FileInfo(file_path_and_name).Length);
    }
}
