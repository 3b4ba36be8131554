using WpdConverter.Core.Localization;

namespace WpdConverter.Core.Conversion;

/// <summary>Outcome of <see cref="DirectoryScanner.ScanAsync"/>.</summary>
public sealed class DirectoryScanResult
{
    /// <summary>False when the folder is missing or unreadable, or the scan was cancelled.</summary>
    public bool Success { get; init; }

    /// <summary>The scanned folder with its inputs; subfolders without inputs are left out.</summary>
    public WpdFolderInfo? RootFolder { get; init; }

    public int TotalFiles { get; init; }

    public string? Error { get; init; }
}

/// <summary>Finds a product's input files in a folder tree, by extension or by content.</summary>
public sealed class DirectoryScanner
{
    private readonly ProductConfiguration _product;

    public DirectoryScanner(ProductConfiguration product) => _product = product;

    /// <summary>
    /// Scans <paramref name="path"/> (and its subfolders when asked), reporting "Scanning: &lt;folder&gt;"
    /// for each folder. With <paramref name="detectByContent"/> a file without an input extension is
    /// kept when its leading bytes match. Cancellation gives an unsuccessful result, not an exception.
    /// </summary>
    public Task<DirectoryScanResult> ScanAsync(
        string path,
        bool includeSubdirectories,
        IProgress<string>? progress = null,
        CancellationToken cancellationToken = default,
        bool detectByContent = false)
    {
        return Task.Run(() =>
        {
            if (!Directory.Exists(path))
                return new DirectoryScanResult { Error = CoreMessages.FolderNotFound(path) };

            try
            {
                var root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
                var folder = ScanFolder(root, root, includeSubdirectories, detectByContent, progress, cancellationToken);
                folder.IsExpanded = true;
                return new DirectoryScanResult { Success = true, RootFolder = folder, TotalFiles = folder.TotalFileCount };
            }
            catch (OperationCanceledException)
            {
                return new DirectoryScanResult { Error = CoreMessages.ScanCancelled };
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                return new DirectoryScanResult { Error = CoreMessages.ScanFailed(ex.Message) };
            }
        }, CancellationToken.None);
    }

    /// <summary>Selected files of the tree, each folder's files before its subfolders'.</summary>
    public IEnumerable<WpdFileInfo> GetSelectedFiles(WpdFolderInfo root) =>
        root.Files.Where(f => f.IsSelected).Concat(root.SubFolders.SelectMany(GetSelectedFiles));

    private WpdFolderInfo ScanFolder(string folder, string root, bool recurse, bool detectByContent,
        IProgress<string>? progress, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        progress?.Report(CoreMessages.ScanningPrefix + folder);

        var files = new List<WpdFileInfo>();
        foreach (var file in Directory.EnumerateFiles(folder).Order(StringComparer.OrdinalIgnoreCase))
        {
            ct.ThrowIfCancellationRequested();
            if (CompanionInputFiles.IsCompanionOnly(file))
                continue;
            if (!_product.HasInputExtension(file) && !(detectByContent && _product.MatchesSignature(file)))
                continue;
            files.Add(new WpdFileInfo
            {
                FileName = Path.GetFileName(file),
                FullPath = file,
                RelativePath = Path.GetRelativePath(root, file),
                Directory = folder,
                FileSize = new FileInfo(file).Length,
                IsSelected = true
            });
        }

        var subFolders = new List<WpdFolderInfo>();
        if (recurse)
        {
            foreach (var sub in Directory.EnumerateDirectories(folder).Order(StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    var info = ScanFolder(sub, root, true, detectByContent, progress, ct);
                    if (info.TotalFileCount > 0)
                        subFolders.Add(info);
                }
                catch (UnauthorizedAccessException)
                {
                    // A subfolder the user may not read is left out; the rest of the tree still counts.
                }
            }
        }

        return new WpdFolderInfo
        {
            FolderName = Path.GetFileName(folder),
            FullPath = folder,
            RelativePath = folder == root ? "" : Path.GetRelativePath(root, folder),
            Files = files,
            SubFolders = subFolders
        };
    }
}
