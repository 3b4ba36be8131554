/*
 * Tests the metadata extractor, which writes one CSV row per input path with its folder, size,
 * times and detected kind, and how it handles cancellation. Inputs come from the shared sample
 * folder. The CSV goes into a per-test temporary folder, which dispose removes.
 */
using System.Text.RegularExpressions;
using WpdConverter.Core.Metadata;
using Xunit;

namespace QuattroProConverter.Tests.Conversion;

public sealed class MetadataExtractorTests : IDisposable
{
    private readonly string _temp = QuattroProTestProduct.NewTempDirectory();

    public void Dispose() => Directory.Delete(_temp, recursive: true);

    [Fact]
    public async Task CsvHasARowPerFileWithTheKindFoundInIt()
    {
        var samples = QuattroProTestProduct.SamplesDirectory;
        // Six samples plus a text file and an absent file give eight paths, so the last progress
        // report must be (8, 8) and the CSV must hold eight data rows in input order.
        var paths = QuattroProTestProduct.SampleNames.Append("README.md").Append("missing.wb1").Select(n => Path.Combine(samples, n)).ToList();
        var csv = Path.Combine(_temp, "meta", "manifest.csv");
        var reports = new SyncProgress<(int Current, int Total)>();

        await WpdMetadataExtractor.ExtractToCsvAsync(paths, csv, reports);

        var lines = File.ReadAllLines(csv);
        Assert.Equal("File Name,Folder,Size (bytes),Created,Modified,Detected Format", lines[0]);
        Assert.Equal((8, 8), reports.Items[^1]);
        var modified = File.GetLastWriteTime(Path.Combine(samples, "testQuattro.wb1")).ToString("yyyy-MM-dd HH:mm:ss");
        // Row 3 is the third sample. Its created time is only checked for shape, while its
        // modified time must equal the file's own write time.
        Assert.Matches($"^testQuattro.wb1,{Regex.Escape(samples)},4813,[0-9-]+ [0-9:]+,{modified},Quattro Pro for Windows 1/5 \\(WB1\\)$", lines[3]);
        // Only the last field of each row is compared. For Quattro kinds the text from the last
        // '(' on is kept, so 'Quattro Pro for Windows 1/5 (WB1)' becomes '(WB1)'. The text file
        // and the absent path keep their whole labels.
        Assert.Equal(
            new[] { "(WQ1)", "(WQ2)", "(WB1)", "(WB2)", "(WB3)", "(QPW)", "Unknown", "File not found" },
            lines.Skip(1).Select(l => l.Split(',')[^1]).Select(k => k.StartsWith("Quattro") ? k[k.LastIndexOf('(')..] : k));
    }

    [Fact]
    public async Task CancelledExtractionWritesNothing()
    {
        var csv = Path.Combine(_temp, "manifest.csv");

        // An already cancelled token must throw before any output, so no file appears even though
        // the target folder exists.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => WpdMetadataExtractor.ExtractToCsvAsync(
            new[] { Path.Combine(QuattroProTestProduct.SamplesDirectory, "KSBASE.WQ1") }, csv, null, new CancellationToken(canceled: true)));

        Assert.False(File.Exists(csv));
    }
}
