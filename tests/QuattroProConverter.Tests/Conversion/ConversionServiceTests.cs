/*
 * Runs real conversions of sample workbooks through ConversionService into a per-test temporary
 * folder and checks outputs, the log, progress reports, conflict rules, output modes, cancellation
 * and multi-format progress. xUnit builds a new instance for each test, so each test gets its own
 * service, product and folder, and Dispose removes the folder and the product's storage
 * afterwards. Most tests go through the Convert helper, which writes beside the sources in _temp,
 * and through Files, which turns copied sample paths into selected WpdFileInfo entries.
 * SyncProgress records reports on the calling thread, so their count and order can be asserted.
 */
using System.IO.Compression;
using System.Text;
using QuattroProConverter.App.Localization;
using QuattroProConverter.App.Views;
using WpdConverter.Core.Conversion;
using Xunit;

namespace QuattroProConverter.Tests.Conversion;

/// <summary>Real conversions of the shared samples through LibreOffice.</summary>
public sealed class ConversionServiceTests : IDisposable
{
    private readonly ProductConfiguration _product = QuattroProTestProduct.Create();
    private readonly string _temp = QuattroProTestProduct.NewTempDirectory();
    private readonly ConversionService _service;

    public ConversionServiceTests() => _service = new ConversionService(_product);

    public void Dispose()
    {
        Directory.Delete(_temp, recursive: true);
        QuattroProTestProduct.DeleteStorage(_product);
    }

    [Fact]
    public async Task EverySampleKindConvertsToCsvWithItsRowsLogAndProgress()
    {
        // Only this test calls InitializeAsync and requires it to return true before converting.
        Assert.True(await _service.InitializeAsync());
        var files = Files(QuattroProTestProduct.CopySamples(_temp, QuattroProTestProduct.SampleNames));
        // A SyncProgress is used rather than Progress<T> so that every report is in Items by the
        // time Convert returns.
        var progress = new SyncProgress<ParallelConversionProgress>();

        var result = await Convert(files, OutputFormat.Csv, progress: progress);

        Assert.Equal(6, result.SuccessCount);
        string Csv(string source) => File.ReadAllText(result.SuccessfulFiles.Single(f => f.SourceFile.FileName == source).OutputPath);
        // The two workbook versions hold the same table, and the Z column is X times Y (1×10=10,
        // 2×9=18); line endings are normalised because LibreOffice may write CRLF.
        Assert.StartsWith("X,Y,Z\n1,10,10\n2,9,18\n", Csv("testQuattro.wb1").ReplaceLineEndings("\n"));
        Assert.StartsWith("X,Y,Z\n1,10,10\n2,9,18\n", Csv("testQuattro.wb2").ReplaceLineEndings("\n"));
        Assert.StartsWith("This is an example spreadsheet made with Quattro Pro X3.", Csv("testQUATTRO.wb3"));
        Assert.StartsWith("This is an example spreadsheet made with Quattro Pro X3.", Csv("testQUATTRO.qpw"));
        Assert.StartsWith("OBSERV,DATE,X,Y", Csv("KSBASE.WQ1"));
        Assert.Contains("SATURATED HYDRAULIC CONDUCTIVITY", Csv("KS4000.WQ2"));

        var log = File.ReadAllLines(ConversionService.GetLogFilePath(_product));
        // Each successful file adds a log line containing " OK CSV ", so six samples give six such
        // lines.
        Assert.Equal(6, log.Count(l => l.Contains(" OK CSV ")));

        // A report at the start and one after each file; the last one holds the whole run.
        Assert.Equal(7, progress.Items.Count);
        Assert.Contains("Preparing", progress.Items[0].ActivityMessage);
        var charts = progress.Items[^1].Charts!;
        // The final report must show 100 percent, six successes and one CompletedOverTime point
        // per finished file.
        Assert.Equal((100, 6, 6), (progress.Items[^1].PercentComplete, charts.SuccessCount, charts.CompletedOverTime.Count));
        // Of the six samples, five fall in the "< 10 KB" bucket and one in "10-100 KB"; at the
        // end, queued equals completed in both.
        Assert.Equal(new[] { ("< 10 KB", 5, 5), ("10-100 KB", 1, 1) }, charts.SizeBuckets.Select(b => (b.Label, b.Queued, b.Completed)));
        Assert.Equal(6, charts.CompletedByType.Count);
        Assert.Empty(charts.RemainingByType);
        // The CSV size total in the charts must match the result's total output size, and the
        // completed source bytes must match the sum of the input sizes.
        Assert.Equal(result.TotalOutputSize, charts.FormatSizeTotals!.Single(t => t.Label == "CSV").Bytes);
        Assert.Equal(files.Sum(f => f.FileSize), charts.CompletedSourceBytes);
    }

    [Theory]
    [InlineData(OutputFormat.Xlsx)]
    [InlineData(OutputFormat.Xls)]
    [InlineData(OutputFormat.Pdf)]
    [InlineData(OutputFormat.Html)]
    [InlineData(OutputFormat.Markdown)]
    public async Task EachFormatHoldsTheWorkbooksContent(OutputFormat format)
    {
        var files = Files(QuattroProTestProduct.CopySamples(_temp, "testQuattro.wb1"));

        var output = Assert.Single((await Convert(files, format)).SuccessfulFiles).OutputPath;

        // Output goes beside the source, keeping its base name and taking the format's extension.
        Assert.Equal(Path.Combine(_temp, "testQuattro" + format.GetFileExtension()), output);
        var bytes = File.ReadAllBytes(output);
        var text = Encoding.UTF8.GetString(bytes);
        switch (format)
        {
            case OutputFormat.Xlsx:
                // An .xlsx is a zip archive; the header cell "X" must appear as a shared string.
                using (var zip = ZipFile.OpenRead(output))
                using (var reader = new StreamReader(zip.GetEntry("xl/sharedStrings.xml")!.Open()))
                    Assert.Contains(">X</t>", reader.ReadToEnd());
                break;
            case OutputFormat.Xls:
                // The first eight bytes of an .xls must match this fixed signature.
                Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }, bytes[..8]);
                break;
            case OutputFormat.Pdf:
                Assert.StartsWith("%PDF", text);
                break;
            case OutputFormat.Html:
                Assert.Contains("<table", text, StringComparison.OrdinalIgnoreCase);
                // 18 is the Z value of the second data row, so finding it shows the table data
                // reached the HTML.
                Assert.Contains(">18<", text);
                break;
            default:
                Assert.StartsWith("| X | Y | Z |\n| --- | --- | --- |\n| 1 | 10 | 10 |\n| 2 | 9 | 18 |\n", text);
                break;
        }
    }

    [Fact]
    public void MarkdownEscapesPipesAndLineBreaksAndPadsShortRows()
    {
        // The input has a quoted cell with a pipe, a quoted cell with an embedded newline, and a
        // last row with a single field.
        var markdown = ConversionService.MarkdownFromCsv("Name,Note\r\n\"a|b\",\"line 1\nline 2\"\r\nonly\r\n");

        // A pipe becomes \|, an embedded newline becomes <br>, the short row is padded with an
        // empty cell to the header's width, and rows end in \n even though the input used CRLF.
        Assert.Equal("| Name | Note |\n| --- | --- |\n| a\\|b | line 1<br>line 2 |\n| only |  |\n", markdown);
    }

    [Theory]
    [InlineData(10, 5, 20.0, 20.0, 40.0)]   // half done after 20 s: projected end 40 s
    [InlineData(10, 9, 21.0, 30.0, 40.0)]   // projection inside the last window: one window past it
    [InlineData(10, 0, 3.0, 0.0, 20.0)]     // nothing done yet: one window ahead
    [InlineData(4, 4, 12.5, 12.5, 20.0)]    // finished: the elapsed time rounded up
    public void RateAxisEndsAtTheProjectedFinish(int total, int completed, double elapsed, double lastWindowEnd, double expected)
    {
        Assert.Equal(expected, ParallelProgressTracker.ProjectRateAxisMaxSeconds(total, completed, elapsed, lastWindowEnd));
    }

    [Theory]
    [InlineData(OutputFormat.Docx)]
    [InlineData(OutputFormat.Rtf)]
    [InlineData(OutputFormat.Txt)]
    [InlineData(OutputFormat.Odt)]
    public async Task DocumentFormatsFailPerFileWithAMessage(OutputFormat format)
    {
        var files = Files(QuattroProTestProduct.CopySamples(_temp, "testQuattro.wb1", "KSBASE.WQ1"));

        var result = await Convert(files, format);

        // Each file fails on its own with a message, and no file with the requested extension is
        // left behind.
        Assert.Equal(2, result.FailureCount);
        Assert.All(result.FailedFiles, f => Assert.Contains("not available for Quattro Pro", f.error));
        Assert.Empty(Directory.GetFiles(_temp, "*" + format.GetFileExtension()));
    }

    /// <summary>
    /// Both sources have the base name testQuattro, so they compete for testQuattro.csv. For
    /// example, with Overwrite the old file is replaced by the first source and the second is still
    /// renamed to "(2)", while Skip with no existing file converts the first source and skips the
    /// second.
    /// </summary>
    [Theory]
    [InlineData(ConflictResolution.Overwrite, true, 2, 0, new[] { "testQuattro (2).csv", "testQuattro.csv" })]
    [InlineData(ConflictResolution.Skip, false, 1, 1, new[] { "testQuattro.csv" })]
    [InlineData(ConflictResolution.Skip, true, 0, 2, new[] { "testQuattro.csv" })]
    [InlineData(ConflictResolution.AutoRename, true, 2, 0, new[] { "testQuattro (2).csv", "testQuattro (3).csv", "testQuattro.csv" })]
    public async Task ConflictRulesSettleTwoSourcesWithOneName(
        ConflictResolution rule, bool outputExists, int converted, int skipped, string[] outputs)
    {
        var files = Files(QuattroProTestProduct.CopySamples(_temp, "testQuattro.wb1", "testQuattro.wb2"));
        var existing = Path.Combine(_temp, "testQuattro.csv");
        if (outputExists)
            File.WriteAllText(existing, "old");

        var result = await Convert(files, OutputFormat.Csv, conflicts: rule);

        Assert.Equal((converted, skipped, 0), (result.SuccessCount, result.SkippedCount, result.FailureCount));
        // Sorting ordinally gives a fixed order, so the listing can be compared with the expected
        // array.
        Assert.Equal(outputs, Directory.GetFiles(_temp, "*.csv").Select(Path.GetFileName).Order(StringComparer.Ordinal));
        // The pre-existing "old" content must remain unless the rule is Overwrite; when no file
        // existed beforehand, the file holds converted CSV, so it is not "old".
        var keepsOld = rule != ConflictResolution.Overwrite && outputExists;
        Assert.Equal(keepsOld, File.ReadAllText(existing) == "old");
    }

    [Fact]
    public async Task ReplaceDeletesConvertedSourcesOnlyAndAnUnreadableFileFailsAlone()
    {
        var files = Files(QuattroProTestProduct.CopySamples(_temp, "KSBASE.WQ1", "testQuattro.wb2"));
        var bad = Path.Combine(_temp, "broken.wb1");
        // 3000 generated bytes stand for a file that LibreOffice cannot read.
        File.WriteAllBytes(bad, Enumerable.Range(0, 3000).Select(i => (byte)(i * 7919 % 251)).ToArray());
        // Putting the bad file between the two good ones shows that a failure in the middle of the
        // queue does not stop the files after it.
        files.Insert(1, Files(new[] { bad })[0]);

        var result = await Convert(files, OutputFormat.Csv, OutputMode.InPlaceReplace);

        Assert.Equal(2, result.SuccessCount);
        var failure = Assert.Single(result.FailedFiles);
        // The failure still reports the output path it would have used, although no broken.csv is
        // created.
        Assert.Equal((bad, Path.Combine(_temp, "broken.csv")), (failure.source.FullPath, failure.outputPath));
        Assert.Contains("LibreOffice", failure.error);
        // Replace mode deletes only the sources that converted successfully; the failed source
        // stays and no output is created for it.
        Assert.Equal(new[] { "KSBASE.csv", "broken.wb1", "testQuattro.csv" },
            Directory.GetFiles(_temp).Select(Path.GetFileName).Order(StringComparer.Ordinal));
        Assert.Contains(File.ReadAllLines(ConversionService.GetLogFilePath(_product)), l => l.Contains(" FAILED CSV " + bad));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task MirrorWritesUnderTheOutputFolderWithPatternAndSourceTimes(bool keepStructure)
    {
        var source = Path.Combine(_temp, "in");
        // One source lies in a subfolder, so keepStructure decides whether "sub" appears under the
        // output folder.
        var files = Files(QuattroProTestProduct.CopySamples(source, "testQuattro.wb1")
            .Concat(QuattroProTestProduct.CopySamples(Path.Combine(source, "sub"), "KS4000.WQ2")).ToList());
        var stamp = new DateTime(2001, 2, 3, 4, 5, 6);
        // A fixed timestamp on the sources lets the test confirm that preserveMetadata copies it
        // onto the outputs.
        files.ForEach(f => File.SetLastWriteTime(f.FullPath, stamp));
        var output = Path.Combine(_temp, "out");
        var announced = new List<string>();

        // The onFileSuccess callback may run on several threads at once, so additions to the list
        // are locked.
        var result = await _service.ConvertParallelAsync(files, OutputFormat.Csv, OutputMode.MirrorStructure, output, source,
            keepStructure, ConflictResolution.AutoRename, null, default, "{name}-{ext}", preserveMetadata: true,
            onFileSuccess: f => { lock (announced) announced.Add(f.OutputPath); });

        // The pattern "{name}-{ext}" places the source extension, without its dot and with its
        // original case, after the name: for example KS4000.WQ2 becomes KS4000-WQ2.csv.
        var expected = new[] { Path.Combine(output, "testQuattro-wb1.csv"), Path.Combine(output, keepStructure ? "sub" : "", "KS4000-WQ2.csv") };
        Assert.Equal(expected.Order(), result.SuccessfulFiles.Select(f => f.OutputPath).Order());
        Assert.Equal(expected.Order(), announced.Order());
        Assert.All(expected, p => Assert.Equal(stamp, File.GetLastWriteTime(p)));
        // Mirror mode leaves every source in place.
        Assert.All(files, f => Assert.True(File.Exists(f.FullPath)));
    }

    [Fact]
    public async Task CancellingStopsTheQueueAndEndsLibreOffice()
    {
        var files = Files(QuattroProTestProduct.CopySamples(_temp, QuattroProTestProduct.SampleNames));
        using var cts = new CancellationTokenSource();
        // Cancellation is requested from the first report that shows a completed file, so the run
        // stops partway through.
        var progress = new SyncProgress<ParallelConversionProgress>(p =>
        {
            if (p.CompletedCount > 0)
                cts.Cancel();
        });

        // ThrowsAnyAsync also accepts derived exceptions such as TaskCanceledException.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => Convert(files, OutputFormat.Csv, progress: progress, ct: cts.Token));

        Assert.True(Directory.GetFiles(_temp, "*.csv").Length < 6);
        // No process started for the run may still name the temporary folder on its command line
        // once cancellation has returned.
        Assert.False(AnyProcessMentions(_temp));
    }

    [Fact]
    public async Task TwoFormatPassesMapIntoOneOverallProgress()
    {
        var files = Files(QuattroProTestProduct.CopySamples(_temp, "testQuattro.wb1", "KSBASE.WQ1"));
        var formats = new[] { OutputFormat.Csv, OutputFormat.Markdown };
        // The mapper receives the file count, one chart label per format and the total source
        // bytes, so two files across two formats give four jobs.
        var mapper = new MultiFormatProgressMapper(files.Count, formats.Select(f => f.GetChartLabel()).ToList(), files.Sum(f => f.FileSize));
        var overall = new List<ParallelConversionProgress>();
        var footer = new List<string>();

        for (var pass = 0; pass < formats.Length; pass++)
        {
            mapper.BeginPass(pass);
            var label = formats[pass].GetChartLabel();
            // The lambda reads the loop's shared pass variable. It still sees the current value
            // because SyncProgress invokes it synchronously while that pass's Convert is being
            // awaited.
            var progress = new SyncProgress<ParallelConversionProgress>(p =>
            {
                overall.Add(mapper.Map(p));
                footer.Add(LiveStatus.ForPass(label, pass + 1, formats.Length, p.ActivityMessage ?? ""));
            });
            await Convert(files, formats[pass], progress: progress);
            // EndPass receives the pass's final report before the next BeginPass.
            mapper.EndPass(progress.Items[^1]);
        }

        var last = overall[^1];
        Assert.Equal((100, 4, 4, 4), (last.PercentComplete, last.CompletedJobs, last.TotalJobs, last.Charts!.SuccessJobs));
        // CompletedJobs must never go down across passes: the sequence must equal its sorted form.
        Assert.Equal(overall.Select(p => p.CompletedJobs).Order(), overall.Select(p => p.CompletedJobs));
        Assert.Equal(new[] { ("WB1", 2), ("WQ1", 2) }, last.Charts.CompletedByType.Select(t => (t.Type, t.Count)).Order());
        Assert.All(last.Charts.SizeBuckets, b => Assert.Equal((2, 2), (b.Queued, b.Completed)));
        Assert.All(last.Charts.FormatSizeTotals!, t => Assert.True(t.Bytes > 0, t.Label));
        var preparing = string.Format(Strings.Status_PreparingFormatNowFormat, "CSV");
        // The first footer wraps the CSV preparing message as pass 1 of 2.
        Assert.Equal(string.Format(Strings.Status_ConvertingFormatPassFormat, preparing, 1, 2), footer[0]);
    }

    /// <summary>
    /// The helper passes no output folder, uses _temp as the source root and keeps the folder
    /// structure.
    /// </summary>
    private Task<ConversionResult> Convert(IReadOnlyList<WpdFileInfo> files, OutputFormat format,
        OutputMode mode = OutputMode.InPlaceAlongside, ConflictResolution conflicts = ConflictResolution.AutoRename,
        IProgress<ParallelConversionProgress>? progress = null, CancellationToken ct = default) =>
        _service.ConvertParallelAsync(files, format, mode, null, _temp, true, conflicts, progress, ct);

    /// <summary>
    /// RelativePath is only the file name, because the samples are copied flat.
    /// </summary>
    private static List<WpdFileInfo> Files(IEnumerable<string> paths) => paths.Select(p => new WpdFileInfo
    {
        FileName = Path.GetFileName(p),
        FullPath = p,
        RelativePath = Path.GetFileName(p),
        Directory = Path.GetDirectoryName(p)!,
        FileSize = new FileInfo(p).Length,
        IsSelected = true
    }).ToList();

    /// <summary>True while a process (LibreOffice) has <paramref name="text"/> on its command line (Linux).</summary>
    private static bool AnyProcessMentions(string text)
    {
        // Outside Linux the check always returns false, so the assertion holds there without
        // inspecting processes.
        if (!OperatingSystem.IsLinux())
            return false;
        // Exiting processes may take a moment to disappear, so the check polls for up to five
        // seconds and returns true only if a match outlasts that time.
        var deadline = DateTime.UtcNow.AddSeconds(5);
        bool Found() => Directory.EnumerateDirectories("/proc").Any(d =>
        {
            // A process can exit between listing and reading, and non-process entries in /proc
            // have no cmdline; both cases count as no match.
            try { return File.ReadAllText(Path.Combine(d, "cmdline")).Contains(text, StringComparison.Ordinal); }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        });
        while (Found())
        {
            if (DateTime.UtcNow > deadline)
                return true;
            Thread.Sleep(100);
        }

        return false;
    }
}

/// <summary>Collects reports on the reporting thread, in order (Progress&lt;T&gt; would post them).</summary>
internal sealed class SyncProgress<T>(Action<T>? onReport = null) : IProgress<T>
{
    public List<T> Items { get; } = new();

    public void Report(T value)
    {
        // Reports may arrive from several worker threads at once, so additions are locked.
        lock (Items)
            Items.Add(value);
        // The callback runs outside the lock, on the reporting thread.
        onReport?.Invoke(value);
    }
}
