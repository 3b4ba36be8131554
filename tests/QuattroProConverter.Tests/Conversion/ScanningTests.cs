/*
 * Tests the directory scanner, which finds Quattro Pro inputs by extension or by content,
 * optionally through subfolders, along with the signature check and the output file name pattern.
 * Each test gets a fresh product configuration and temporary folder, and dispose removes both the
 * folder and the product's storage. A scan returns a result with a success flag, error text and a
 * folder tree whose files carry size, formatted size and selection state.
 */
using WpdConverter.Core.Conversion;
using Xunit;

namespace QuattroProConverter.Tests.Conversion;

public sealed class ScanningTests : IDisposable
{
    private readonly ProductConfiguration _product = QuattroProTestProduct.Create();
    private readonly string _temp = QuattroProTestProduct.NewTempDirectory();

    public void Dispose()
    {
        Directory.Delete(_temp, recursive: true);
        QuattroProTestProduct.DeleteStorage(_product);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task ScanFindsEverySampleWithItsSizeAndReportsTheFolder(bool detectByContent)
    {
        var progress = new SyncProgress<string>();
        // The second argument turns subfolder scanning off. Both content detection settings must
        // find the same six samples.
        var result = await new DirectoryScanner(_product).ScanAsync(QuattroProTestProduct.SamplesDirectory, false, progress, default, detectByContent);

        Assert.True(result.Success);
        Assert.Equal(6, result.TotalFiles);
        Assert.Equal(QuattroProTestProduct.SampleNames.Order(StringComparer.OrdinalIgnoreCase), result.RootFolder!.Files.Select(f => f.FileName));
        var wb1 = result.RootFolder.Files.Single(f => f.FileName == "testQuattro.wb1");
        // 4813 / 1024 is about 4.70, shown as '4.7 KB'. A found file starts selected.
        Assert.Equal((4813L, "4.7 KB", true), (wb1.FileSize, wb1.FileSizeFormatted, wb1.IsSelected));
        // Without subfolders exactly one progress message is sent, and it names the scanned
        // folder.
        Assert.Equal("Scanning: " + QuattroProTestProduct.SamplesDirectory, Assert.Single(progress.Items));
    }

    /// <summary>
    /// Without subfolders only the root's WQ1 is found. Scanning subfolders adds the WB2 in sub/,
    /// and content detection adds renamed.dat, whose bytes are a QPW workbook. The text file and
    /// the '~$' lock file are absent from every row, the lock file despite its .WQ1 extension.
    /// </summary>
    [Theory]
    [InlineData(false, false, new[] { "KSBASE.WQ1" })]
    [InlineData(true, false, new[] { "KSBASE.WQ1", "testQuattro.wb2" })]
    [InlineData(true, true, new[] { "KSBASE.WQ1", "renamed.dat", "testQuattro.wb2" })]
    public async Task SubfoldersAndContentDetectionWidenTheScan(bool subfolders, bool detectByContent, string[] expected)
    {
        // Root: an input, a renamed .qpw, a text file and a lock file; sub/: an input; empty/: nothing.
        QuattroProTestProduct.CopySamples(_temp, "KSBASE.WQ1");
        File.Copy(Path.Combine(QuattroProTestProduct.SamplesDirectory, "testQUATTRO.qpw"), Path.Combine(_temp, "renamed.dat"));
        File.WriteAllText(Path.Combine(_temp, "notes.txt"), "not a workbook");
        File.WriteAllText(Path.Combine(_temp, "~$KSBASE.WQ1"), "owner");
        QuattroProTestProduct.CopySamples(Path.Combine(_temp, "sub"), "testQuattro.wb2");
        Directory.CreateDirectory(Path.Combine(_temp, "empty"));

        var scanner = new DirectoryScanner(_product);
        var result = await scanner.ScanAsync(_temp, subfolders, null, default, detectByContent);

        Assert.True(result.Success);
        // GetSelectedFiles gathers selected files across the whole tree. Sorting makes the
        // comparison independent of scan order.
        Assert.Equal(expected, scanner.GetSelectedFiles(result.RootFolder!).Select(f => f.FileName).Order(StringComparer.Ordinal));
        // The empty folder is never listed, and sub/ appears only when subfolders are scanned.
        Assert.Equal(subfolders ? new[] { "sub" } : Array.Empty<string>(), result.RootFolder!.SubFolders.Select(f => f.RelativePath));
        Assert.Equal(expected.Length, result.RootFolder.SelectedFileCount);
    }

    [Fact]
    public async Task CancelledMissingAndEmptyScansReportWhatHappened()
    {
        var scanner = new DirectoryScanner(_product);

        // Unlike the metadata extractor, a cancelled scan reports failure in its result instead of
        // throwing.
        var cancelled = await scanner.ScanAsync(QuattroProTestProduct.SamplesDirectory, true, null, new CancellationToken(canceled: true));
        var missing = await scanner.ScanAsync(Path.Combine(_temp, "nowhere"), true);
        // _temp exists but holds nothing, which counts as success with zero files.
        var empty = await scanner.ScanAsync(_temp, true);

        Assert.False(cancelled.Success);
        Assert.NotNull(cancelled.Error);
        Assert.False(missing.Success);
        Assert.Contains("nowhere", missing.Error);
        Assert.True(empty.Success);
        Assert.Equal(0, empty.TotalFiles);
    }

    [Fact]
    public void SignaturesMatchEverySampleKindAndNothingElse()
    {
        // The signature check works on the file at the path: every sample kind must match and the
        // README must not.
        Assert.All(QuattroProTestProduct.SampleNames, name => Assert.True(_product.MatchesSignature(Path.Combine(QuattroProTestProduct.SamplesDirectory, name)), name));
        Assert.False(_product.MatchesSignature(Path.Combine(QuattroProTestProduct.SamplesDirectory, "README.md")));
    }

    /// <summary>
    /// {parent} is the source's folder name and tokens match regardless of case. {ext} has no dot
    /// and {counter} is padded to three digits. Date and time use hyphens, the characters '/', ':'
    /// and '?' become '_', and an empty pattern falls back to the source name.
    /// </summary>
    [Theory]
    [InlineData("{name}", "Budget.xlsx")]
    [InlineData("{parent}_{NAME}-{ext}-{format}", "Reports_Budget-qpw-xlsx.xlsx")]
    [InlineData("{name}_{counter}", "Budget_001.xlsx")]
    [InlineData("{date} {time}", "2024-03-05 14-07-09.xlsx")]
    [InlineData("a/b:{name}?", "a_b_Budget_.xlsx")]
    [InlineData("", "Budget.xlsx")]
    public void PatternTokensBuildTheName(string pattern, string expected)
    {
        var time = new DateTime(2024, 3, 5, 14, 7, 9);
        var name = FilenamePattern.Apply(pattern, Path.Combine("Reports", "Budget.qpw"), OutputFormat.Xlsx, 1, time);
        // Apply returns the name without an extension, so the test adds '.xlsx' itself.
        Assert.Equal(expected, name + ".xlsx");
    }

    [Fact]
    public void PreviewShowsASampleNameWithTheFormatsExtension()
    {
        // Preview fills the pattern from a fixed sample, Reports/Budget, and adds the chosen
        // format's extension.
        Assert.Equal("Budget.md", FilenamePattern.Preview("{name}", OutputFormat.Markdown));
        Assert.Equal("Reports-Budget-csv.csv", FilenamePattern.Preview("{parent}-{name}-{format}", OutputFormat.Csv));
    }
}
