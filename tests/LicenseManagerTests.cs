using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace Garredex.Tests;

/// <summary>
/// LicenseManager reads the application-data folder once, so it is pointed at a temp folder
/// (XDG_CONFIG_HOME on Linux) before the class is first touched.
/// </summary>
public class LicenseManagerTests
{
    private static readonly string marker_path;

    static LicenseManagerTests()
    {
        // GetFolderPath gives "" for a folder that does not exist, so it is made first.
        string config_home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"garredex_config_{Guid.NewGuid():N}")).FullName;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config_home);
        marker_path = (string)typeof(LicenseManager).GetField("MarkerPath", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
    }

    [Fact]
    public void TrialStartsAtFirstLaunchAndEndsInReadOnly()
    {
        if (File.Exists(marker_path)) File.Delete(marker_path);

        LicenseStatus first = LicenseManager.GetStatus();

        Assert.Equal((AppState.Trial, 14), (first.State, first.DaysLeft));
        Assert.True(File.Exists(marker_path));

        string started = $"TRIAL:{DateTime.Today.AddDays(-20):yyyy-MM-dd}";
        File.WriteAllText(marker_path, Convert.ToBase64String(Encoding.UTF8.GetBytes(started)));
        Assert.Equal(AppState.ReadOnly, LicenseManager.GetStatus().State);
    }

    [Fact]
    public async Task ActivationIsRefusedWithoutItsServer()
    {
        Assert.False(await LicenseManager.ActivateAsync("ABCD-1234"));
        Assert.NotEqual(AppState.Activated, LicenseManager.GetStatus().State);
    }
}
