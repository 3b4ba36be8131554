using System.Globalization;
using System.Text;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Localization;

namespace WpdConverter.Core.Metadata;

/// <summary>Writes a CSV manifest of input files: name, folder, size, dates and the kind found in the file.</summary>
public static class WpdMetadataExtractor
{
    // Quattro Pro BOF records: type 0, length 2, then the version word.
    private static readonly (byte[] Head, string Kind)[] Signatures =
    {
        (new byte[] { 0x00, 0x00, 0x02, 0x00, 0x20, 0x51 }, "Quattro Pro for DOS 1-4 (WQ1)"),
        (new byte[] { 0x00, 0x00, 0x02, 0x00, 0x21, 0x51 }, "Quattro Pro for DOS 5 (WQ2)"),
        (new byte[] { 0x00, 0x00, 0x02, 0x00, 0x01, 0x10 }, "Quattro Pro for Windows 1/5 (WB1)"),
        (new byte[] { 0x00, 0x00, 0x02, 0x00, 0x02, 0x10 }, "Quattro Pro for Windows 6 (WB2)")
    };

    private static readonly (string Stream, string Kind)[] CompoundKinds =
    {
        ("PerfectOffice_MAIN", "Quattro Pro for Windows 7-8 (WB3)"),
        ("NativeContent_MAIN", "Quattro Pro 9+ (QPW)")
    };

    public static async Task ExtractToCsvAsync(
        IEnumerable<string> filePaths,
        string csvPath,
        IProgress<(int Current, int Total)>? progress = null,
        CancellationToken cancellationToken = default)
    {
        var paths = filePaths.ToList();
        var sb = new StringBuilder("File Name,Folder,Size (bytes),Created,Modified,Detected Format\r\n");
        for (var i = 0; i < paths.Count; i++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var info = new FileInfo(paths[i]);
            var cells = info.Exists
                ? new[]
                {
                    info.Name, info.DirectoryName ?? "", info.Length.ToString(CultureInfo.InvariantCulture),
                    Stamp(info.CreationTime), Stamp(info.LastWriteTime), await Task.Run(() => DetectKind(info.FullName), cancellationToken)
                }
                : new[] { info.Name, info.DirectoryName ?? "", "", "", "", CoreMessages.FileNotFound };
            sb.Append(string.Join(",", cells.Select(Escape))).Append("\r\n");
            progress?.Report((i + 1, paths.Count));
        }

        var folder = Path.GetDirectoryName(Path.GetFullPath(csvPath));
        if (!string.IsNullOrEmpty(folder))
            Directory.CreateDirectory(folder);
        await File.WriteAllTextAsync(csvPath, sb.ToString(), Encoding.UTF8, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>The Quattro Pro kind the file's leading bytes (or compound streams) show, else "Unknown".</summary>
    internal static string DetectKind(string path)
    {
        try
        {
            using var stream = File.OpenRead(path);
            var head = new byte[512];
            var read = stream.ReadAtLeast(head, head.Length, throwOnEndOfStream: false);
            foreach (var (sig, kind) in Signatures)
            {
                if (read >= sig.Length && head.AsSpan(0, sig.Length).SequenceEqual(sig))
                    return kind;
            }

            if (read == head.Length && head.AsSpan(0, 8).SequenceEqual(ProductConfiguration.CompoundFileSignature))
            {
                var names = ProductConfiguration.ReadCompoundDirectoryNames(stream, head).ToList();
                foreach (var (name, kind) in CompoundKinds)
                {
                    if (names.Contains(name, StringComparer.OrdinalIgnoreCase))
                        return kind;
                }
            }
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Unreadable: reported as unknown.
        }

        return CoreMessages.UnknownFormat;
    }

    private static string Stamp(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    private static string Escape(string value) =>
        value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
}
