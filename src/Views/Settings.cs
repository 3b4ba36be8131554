using System.IO;
using System.Text.Json;

namespace QuattroProConverter.App.Views;

/// <summary>
/// The user's settings, kept as JSON in %LocalAppData%\QuattroProConverter\settings.json. Lives in the
/// Views namespace so that <c>Settings.Default</c> binds here and not to a namespace of the same name.
/// </summary>
public sealed class Settings
{
    private static readonly string FilePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuattroProConverter", "settings.json");

    private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true };

    /// <summary>Loaded on first use; a missing or unreadable file gives the defaults.</summary>
    public static Settings Default { get; } = Load();

    public string LastSourceDirectory { get; set; } = "";
    public string LastOutputDirectory { get; set; } = "";
    public string LastQuickOutputDir { get; set; } = "";
    public string LastOutputFormats { get; set; } = "Xlsx";
    public string LastOutputMode { get; set; } = "InPlaceAlongside";
    public string LastConflictResolution { get; set; } = "AutoRename";
    public string LastPresetName { get; set; } = "";
    public string FilenamePattern { get; set; } = "{name}";
    public string LayoutMode { get; set; } = "Stacked";
    public string WindowState { get; set; } = "Normal";

    /// <summary>Saved window bounds; a width or height of zero means none was saved yet.</summary>
    public double WindowLeft { get; set; }
    public double WindowTop { get; set; }
    public double WindowWidth { get; set; }
    public double WindowHeight { get; set; }

    public string WatchFolderPath { get; set; } = "";
    public string WatchFolderOutputDir { get; set; } = "";
    public bool WatchFolderEnabled { get; set; }
    public bool KeepFolderStructure { get; set; } = true;
    public bool IncludeSubfolders { get; set; } = true;
    public bool DetectWpdByContent { get; set; }
    public bool PreserveMetadata { get; set; }
    public bool ExtractMetadata { get; set; }
    public bool MetadataOnly { get; set; }
    public bool CheckForUpdates { get; set; } = true;
    public bool OnboardingCompleted { get; set; }
    public bool ProgressChartsMaximized { get; set; }
    public bool DarkMode { get; set; }

    /// <summary>The product site: licence activation, pricing, checkout answers, feedback and reviews.</summary>
    public string SiteBaseUrl { get; set; } = "https://spreadsheet-tools.example";

    /// <summary>The update check's address (answers the latest version and its download page).</summary>
    public string UpdateCheckUrl { get; set; } = "https://updates.example/api/version";

    /// <summary>Culture name of the interface language; empty follows the system.</summary>
    public string UiLanguage { get; set; } = "";

    public void Save()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(this, JsonOptions));
        }
        catch (IOException) { }
        catch (UnauthorizedAccessException) { }
    }

    private static Settings Load()
    {
        try
        {
            if (File.Exists(FilePath))
                return JsonSerializer.Deserialize<Settings>(File.ReadAllText(FilePath), JsonOptions) ?? new Settings();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException) { }
        return new Settings();
    }
}
