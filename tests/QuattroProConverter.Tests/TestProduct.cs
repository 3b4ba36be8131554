using WpdConverter.Core.Conversion;

namespace QuattroProConverter.Tests;

/// <summary>
/// The Quattro Pro product as the App configures it, with a storage folder of its own per call, and the
/// shared sample files.
/// </summary>
internal static class QuattroProTestProduct
{
    public static ProductConfiguration Create() => new()
    {
        StorageBaseName = "QpcTest_" + Guid.NewGuid().ToString("N"),
        SourceFormatLabel = "Quattro Pro",
        LicensePrefix = "QPRO",
        TrialFileLimit = 3,
        InputExtensions = new[] { ".qpw", ".wq1", ".wq2", ".wb1", ".wb2", ".wb3" },
        FileSignatures = new[]
        {
            new byte[] { 0x00, 0x00, 0x02, 0x00, 0x20, 0x51 },
            new byte[] { 0x00, 0x00, 0x02, 0x00, 0x21, 0x51 },
            new byte[] { 0x00, 0x00, 0x02, 0x00, 0x01, 0x10 },
            new byte[] { 0x00, 0x00, 0x02, 0x00, 0x02, 0x10 }
        },
        CompoundStreamNames = new[] { "PerfectOffice_MAIN", "NativeContent_MAIN" }
    };

    /// <summary>Removes the product's %LocalAppData% folder.</summary>
    public static void DeleteStorage(ProductConfiguration product)
    {
        if (Directory.Exists(product.StorageDirectory))
            Directory.Delete(product.StorageDirectory, recursive: true);
    }

    /// <summary>../shared/samples beside the repository: one real file of each Quattro Pro kind.</summary>
    public static string SamplesDirectory { get; } = FindSamples();

    public static readonly string[] SampleNames =
        { "KSBASE.WQ1", "KS4000.WQ2", "testQuattro.wb1", "testQuattro.wb2", "testQUATTRO.wb3", "testQUATTRO.qpw" };

    /// <summary>A new temporary folder; callers delete it.</summary>
    public static string NewTempDirectory() =>
        Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "QpcTest_" + Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>Copies samples into <paramref name="folder"/> (writable, unlike the originals).</summary>
    public static List<string> CopySamples(string folder, params string[] names)
    {
        Directory.CreateDirectory(folder);
        var copies = new List<string>();
        foreach (var name in names)
        {
            var copy = Path.Combine(folder, name);
            File.Copy(Path.Combine(SamplesDirectory, name), copy, overwrite: true);
            File.SetAttributes(copy, FileAttributes.Normal);
            copies.Add(copy);
        }

        return copies;
    }

    private static string FindSamples()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir is not null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "QuattroProConverter.slnx")))
                return Path.GetFullPath(Path.Combine(dir.FullName, "..", "shared", "samples"));
        }

        throw new DirectoryNotFoundException("QuattroProConverter.slnx not found above " + AppContext.BaseDirectory);
    }
}

/// <summary>A Quattro Pro product with its own storage folder, deleted on dispose.</summary>
internal sealed class TestProduct : IDisposable
{
    public ProductConfiguration Product { get; } = QuattroProTestProduct.Create();

    public void Dispose() => QuattroProTestProduct.DeleteStorage(Product);
}
