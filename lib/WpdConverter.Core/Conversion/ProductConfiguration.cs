using System.Text;

namespace WpdConverter.Core.Conversion;

/// <summary>
/// What one converter product reads and where it keeps its data: input extensions, the leading bytes
/// that identify its files, its storage folder name, licence prefix and trial size.
/// </summary>
public sealed class ProductConfiguration
{
    internal static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

    /// <summary>Folder name under %LocalAppData% (and the registry key) that holds this product's data.</summary>
    public string StorageBaseName { get; init; } = "";

    /// <summary>Human name of the input family, e.g. "Quattro Pro".</summary>
    public string SourceFormatLabel { get; init; } = "";

    /// <summary>Leading letters of this product's standard licence keys.</summary>
    public string LicensePrefix { get; init; } = "";

    /// <summary>Files a trial may convert before it expires.</summary>
    public int TrialFileLimit { get; init; }

    /// <summary>Input extensions with their dot, lower case (".qpw").</summary>
    public IReadOnlyList<string> InputExtensions { get; init; } = Array.Empty<string>();

    /// <summary>Leading bytes of the plain (non-compound) input kinds.</summary>
    public IReadOnlyList<byte[]> FileSignatures { get; init; } = Array.Empty<byte[]>();

    /// <summary>Main stream names that mark an OLE compound file as one of this product's inputs.</summary>
    public IReadOnlyList<string> CompoundStreamNames { get; init; } = Array.Empty<string>();

    /// <summary>%LocalAppData%\StorageBaseName: trial count, licences, history, presets and the log live here.</summary>
    public string StorageDirectory =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StorageBaseName);

    public bool HasInputExtension(string path) =>
        InputExtensions.Contains(Path.GetExtension(path), StringComparer.OrdinalIgnoreCase);

    /// <summary>True when the file's content is one of this product's inputs, whatever its name.</summary>
    public bool MatchesSignature(string path)
    {
        try
        {
            using var stream = File.OpenRead(path);
            var head = new byte[512];
            var read = stream.ReadAtLeast(head, head.Length, throwOnEndOfStream: false);
            if (FileSignatures.Any(sig => read >= sig.Length && head.AsSpan(0, sig.Length).SequenceEqual(sig)))
                return true;
            return read == head.Length
                && head.AsSpan(0, CompoundFileSignature.Length).SequenceEqual(CompoundFileSignature)
                && CompoundStreamNames.Count > 0
                && ReadCompoundDirectoryNames(stream, head).Any(name => CompoundStreamNames.Contains(name, StringComparer.OrdinalIgnoreCase));
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>
    /// Names in the directory of an OLE compound file: follows the directory's sector chain through
    /// the FAT sectors listed in the header (enough for files up to several megabytes).
    /// </summary>
    internal static IEnumerable<string> ReadCompoundDirectoryNames(Stream stream, byte[] header)
    {
        var sectorSize = 1 << BitConverter.ToUInt16(header, 0x1E);
        var fatSectorCount = Math.Min(BitConverter.ToInt32(header, 0x2C), 109);
        var fat = new List<int>();
        var sector = new byte[sectorSize];
        for (var i = 0; i < fatSectorCount; i++)
        {
            if (!ReadSector(stream, BitConverter.ToInt32(header, 0x4C + i * 4), sector))
                yield break;
            for (var j = 0; j < sectorSize; j += 4)
                fat.Add(BitConverter.ToInt32(sector, j));
        }

        var next = BitConverter.ToInt32(header, 0x30);
        for (var guard = 0; next >= 0 && guard < 4096 && ReadSector(stream, next, sector); guard++)
        {
            for (var entry = 0; entry + 128 <= sectorSize; entry += 128)
            {
                var nameBytes = Math.Clamp(BitConverter.ToUInt16(sector, entry + 64) - 2, 0, 62);
                if (nameBytes > 0)
                    yield return Encoding.Unicode.GetString(sector, entry, nameBytes);
            }
            next = next < fat.Count ? fat[next] : -1;
        }
    }

    private static bool ReadSector(Stream stream, int index, byte[] buffer)
    {
        var offset = (long)(index + 1) * buffer.Length;
        if (index < 0 || offset + buffer.Length > stream.Length)
            return false;
        stream.Position = offset;
        stream.ReadExactly(buffer);
        return true;
    }
}
