using System.IO;
using System.Text.Json;

namespace PmdConverter.Preview;

/// <summary>One library (a folder of converted files) in the recents list.</summary>
public sealed class RecentLibraryEntry
{
    public string FolderPath { get; set; } = "";
    public string? DisplayName { get; set; }
    public int? FileCount { get; set; }
    public DateTimeOffset LastOpenedUtc { get; set; }
}

/// <summary>
/// Entry point of the Conversion Library: where its data lives and the recent libraries. The windows
/// (completion, library) are in the WPF part of this class.
/// </summary>
public static partial class ConversionLibraryHost
{
    private const int MaxStoredRecents = 50;
    private static readonly object Gate = new();
    private static string? _storageDirectory;

    /// <summary>Extensions of the converted outputs that make up a library.</summary>
    public static readonly IReadOnlySet<string> LibraryExtensions =
        new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".xlsx", ".xls", ".pdf", ".html", ".htm", ".md", ".csv" };

    /// <summary>Folder holding the recents file and the search index; set by <see cref="Configure"/>.</summary>
    public static string StorageDirectory =>
        _storageDirectory ?? throw new InvalidOperationException("ConversionLibraryHost.Configure has not been called.");

    /// <summary>Points the library at the product's storage folder. Calling it again with the same folder does nothing.</summary>
    public static void Configure(string storageDirectory)
    {
        var full = NormalizeFolder(storageDirectory);
        lock (Gate)
        {
            if (string.Equals(_storageDirectory, full, StringComparison.OrdinalIgnoreCase))
                return;
            Directory.CreateDirectory(full);
            _storageDirectory = full;
        }
    }

    /// <summary>Records the batch's output folder as the newest recent library.</summary>
    public static void RememberConversionBatch(ConversionCompleteSummary summary)
    {
        if (!string.IsNullOrWhiteSpace(summary.OutputFolder))
            RememberLibraryOpened(summary.OutputFolder);
    }

    /// <summary>Puts the folder first in the recents with its current file count and the time now.</summary>
    public static void RememberLibraryOpened(string folderPath)
    {
        var folder = NormalizeFolder(folderPath);
        var entry = new RecentLibraryEntry
        {
            FolderPath = folder,
            DisplayName = Path.GetFileName(folder),
            FileCount = Directory.Exists(folder) ? ListLibraryFiles(folder).Count : null,
            LastOpenedUtc = DateTimeOffset.UtcNow
        };
        lock (Gate)
        {
            var list = Load();
            list.RemoveAll(e => SameFolder(e.FolderPath, folder));
            list.Insert(0, entry);
            Save(list.Take(MaxStoredRecents).ToList());
        }
    }

    /// <summary>The recent libraries, newest first, at most <paramref name="max"/>.</summary>
    public static IReadOnlyList<RecentLibraryEntry> GetRecentLibraries(int max)
    {
        lock (Gate)
            return Load().OrderByDescending(e => e.LastOpenedUtc).Take(Math.Max(0, max)).ToList();
    }

    public static void RemoveRecentLibrary(string folderPath)
    {
        lock (Gate)
        {
            var list = Load();
            if (list.RemoveAll(e => SameFolder(e.FolderPath, folderPath)) > 0)
                Save(list);
        }
    }

    public static void ClearRecentLibrary()
    {
        lock (Gate)
            Save(new List<RecentLibraryEntry>());
    }

    /// <summary>The converted outputs under a folder (subfolders included), sorted by path.</summary>
    public static IReadOnlyList<string> ListLibraryFiles(string folderPath)
    {
        if (!Directory.Exists(folderPath))
            return Array.Empty<string>();
        var options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
        return Directory.EnumerateFiles(folderPath, "*", options)
            .Where(f => LibraryExtensions.Contains(Path.GetExtension(f)))
            .Order(StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    internal static string NormalizeFolder(string path) =>
        Path.TrimEndingDirectorySeparator(Path.GetFullPath(path.Trim()));

    private static bool SameFolder(string a, string b) =>
        string.Equals(NormalizeFolder(a), NormalizeFolder(b), StringComparison.OrdinalIgnoreCase);

    private static string RecentsFile => Path.Combine(StorageDirectory, "library_recents.json");

    private static List<RecentLibraryEntry> Load()
    {
        try
        {
            return File.Exists(RecentsFile)
                ? JsonSerializer.Deserialize<List<RecentLibraryEntry>>(File.ReadAllText(RecentsFile)) ?? new()
                : new();
        }
        catch (JsonException)
        {
            // A damaged recents file starts the list afresh.
            return new();
        }
    }

    private static void Save(List<RecentLibraryEntry> list) =>
        File.WriteAllText(RecentsFile, JsonSerializer.Serialize(list, new JsonSerializerOptions { WriteIndented = true }));
}
