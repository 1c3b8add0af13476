/*
 * Tracks trial and activation state in a Base64-encoded marker file under the user's roaming
 * application data folder, and calls a web server for key validation and update checks. GetStatus
 * reads the marker: "ACTIVATED" means activated, "TRIAL:" followed by a date gives the days left
 * of a 14-day trial or read-only once they run out, and anything else (missing, unreadable or
 * unparseable) starts a new trial dated today. ActivateAsync posts the key and writes the
 * activated marker only when the server answers valid. Failures in either server call are caught
 * and reported as no update or a failed activation.
 */
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace Garredex;

public class UpdateStatus
{
    public bool UpdateAvailable { get; set; }
    public string LatestVersion { get; set; } = "";
    public string DownloadUrl { get; set; } = "";
    public string ReleaseNotes { get; set; } = "";
}

public class LicenseStatus
{
    public AppState State { get; set; }
    public int DaysLeft { get; set; }
}

public class LicenseManager
{
    private const int TrialDays = 14;
    private const string ValidateUrl = "https://app-server.example/api/validate-license.php";

    /// <summary>
    /// WriteMarkerFile creates this folder on demand, so it need not exist beforehand.
    /// </summary>
    private static readonly string AppDataFolder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lansabex");

    private static readonly string MarkerPath = Path.Combine(AppDataFolder, "ui.config");

    public static string GetCurrentVersion()
    {
        var v = Assembly.GetExecutingAssembly().GetName().Version!;
        return $"{v.Major}.{v.Minor}.{v.Build}";
    }

    public static async Task<UpdateStatus> CheckForUpdateAsync(string currentVersion)
    {
        try
        {
            using var client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(10);
            var json = await client.GetStringAsync("https://app-server.example/api/version.php");
            using var doc = JsonDocument.Parse(json);
            string latest = doc.RootElement.GetProperty("version").GetString()!;
            string url = doc.RootElement.GetProperty("downloadUrl").GetString()!;
            string notes = doc.RootElement.GetProperty("releaseNotes").GetString()!;
            // Comparison is numeric per part, so 1.10.0 counts as newer than 1.9.0; an unparseable
            // version throws and lands in the catch.
            bool newer = Version.Parse(latest) > Version.Parse(currentVersion);
            return new UpdateStatus { UpdateAvailable = newer, LatestVersion = latest,
                                      DownloadUrl = url, ReleaseNotes = notes };
        }
        catch { return new UpdateStatus { UpdateAvailable = false }; }
    }

    public static LicenseStatus GetStatus()
    {
        string content = ReadMarkerFile();

        if (content == "ACTIVATED")
            return new LicenseStatus { State = AppState.Activated };

        if (content.StartsWith("TRIAL:") && DateTime.TryParse(content[6..], out DateTime start))
        {
            // The start date parses to midnight, so this counts whole days: a start ten days ago
            // gives remaining 4, and on day fourteen remaining is 0, which means read-only.
            int elapsed = (int)(DateTime.Today - start).TotalDays;
            int remaining = TrialDays - elapsed;
            if (remaining > 0)
                return new LicenseStatus { State = AppState.Trial, DaysLeft = remaining };
            return new LicenseStatus { State = AppState.ReadOnly };
        }

        // No marker — first launch
        WriteMarkerFile($"TRIAL:{DateTime.Today:yyyy-MM-dd}");
        // The start date was just written as today, so the full trial remains; an exception from
        // that write is not caught here and leaves GetStatus.
        return new LicenseStatus { State = AppState.Trial, DaysLeft = TrialDays };
    }

    public static async Task<bool> ActivateAsync(string key)
    {
        try
        {
            using var client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(10);
            // Applies the same trim and upper-casing as LicenseDialog, so a key that has already
            // been normalized passes through unchanged.
            var payload = JsonSerializer.Serialize(new { key = key.Trim().ToUpper() });
            var content = new StringContent(payload, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(ValidateUrl, content);
            var json = await response.Content.ReadAsStringAsync();
            var doc = JsonDocument.Parse(json);
            // A timeout, a non-JSON reply or a missing or non-boolean "valid" property throws, and
            // the catch turns it into false.
            bool valid = doc.RootElement.GetProperty("valid").GetBoolean();
            if (valid) WriteMarkerFile("ACTIVATED");
            return valid;
        }
        catch { return false; }
    }

    private static string ReadMarkerFile()
    {
        try
        {
            if (!File.Exists(MarkerPath)) return "";
            var base64 = File.ReadAllText(MarkerPath).Trim();
            // Text that is not valid Base64 throws and returns an empty string, which GetStatus
            // treats like a missing file and answers by starting a new trial.
            var bytes = Convert.FromBase64String(base64);
            return Encoding.UTF8.GetString(bytes);
        }
        catch { return ""; }
    }

    private static void WriteMarkerFile(string content)
    {
        Directory.CreateDirectory(AppDataFolder);
        var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(content));
        // This overwrites any existing marker, so activation replaces the trial record.
        File.WriteAllText(MarkerPath, base64);
    }
}
