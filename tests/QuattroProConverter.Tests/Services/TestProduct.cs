using WpdConverter.Core.Conversion;

namespace QuattroProConverter.Tests.Services;

/// <summary>A Quattro Pro product with its own storage folder, deleted on dispose.</summary>
internal sealed class TestProduct : IDisposable
{
    public ProductConfiguration Product { get; } = new()
    {
        StorageBaseName = "QpcTest_" + Guid.NewGuid().ToString("N"),
        SourceFormatLabel = "Quattro Pro",
        LicensePrefix = "QPRO",
        TrialFileLimit = 3,
        InputExtensions = new[] { ".qpw", ".wq1", ".wq2", ".wb1", ".wb2", ".wb3" },
    };

    /// <summary>A file of ../shared/samples, found from the repository root (the folder holding the .slnx).</summary>
    public static string Sample(string name)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir is not null && !File.Exists(Path.Combine(dir.FullName, "QuattroProConverter.slnx")))
            dir = dir.Parent;
        return Path.Combine(dir!.Parent!.FullName, "shared", "samples", name);
    }

    public void Dispose()
    {
        if (Directory.Exists(Product.StorageDirectory))
            Directory.Delete(Product.StorageDirectory, recursive: true);
    }
}
