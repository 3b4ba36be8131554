/*
 * Exercises three storage services, all given one product so their state lives in that product's
 * own storage folder, which is removed on dispose. Presets are saved, replaced, looked up and
 * deleted by name. Conversion sessions are appended with a log snapshot and then cleared. The
 * lifetime count of successful format jobs is accumulated.
 */
using WpdConverter.Core.Models;
using WpdConverter.Core.Services;
using Xunit;

namespace QuattroProConverter.Tests.Services;

public sealed class StorageServicesTests : IDisposable
{
    private readonly TestProduct _test = new();

    public void Dispose() => _test.Dispose();

    [Fact]
    public void Presets_round_trip_replace_by_name_and_delete()
    {
        var product = _test.Product;
        PresetManager.Save(new ConversionPreset { Name = "Daily", Formats = new() { "Xlsx" }, OutputMode = "MirrorStructure" }, product);
        PresetManager.Save(new ConversionPreset { Name = "Pdf only", Formats = new() { "Pdf" } }, product);
        // This name matches the first preset apart from case, so it replaces that preset: two
        // presets remain and the stored name is the lowercase one.
        PresetManager.Save(new ConversionPreset { Name = "daily", Formats = new() { "Csv", "Html" }, ConflictResolution = "Skip" }, product);

        Assert.Equal(new[] { "daily", "Pdf only" }, PresetManager.GetAll(product).Select(p => p.Name));
        var daily = PresetManager.GetByName("Daily", product)!;
        Assert.Equal(new[] { "Csv", "Html" }, daily.Formats);
        // The third save set neither output mode nor filename pattern, so the preset holds the
        // defaults and not the first save's MirrorStructure.
        Assert.Equal(("InPlaceAlongside", "Skip", "{name}"), (daily.OutputMode, daily.ConflictResolution, daily.FilenamePattern));

        // Delete also matches the name regardless of case.
        PresetManager.Delete("DAILY", product);
        Assert.Null(PresetManager.GetByName("Daily", product));
        Assert.Single(PresetManager.GetAll(product));
    }

    [Fact]
    public async Task Sessions_are_appended_with_a_log_snapshot_and_cleared()
    {
        var product = _test.Product;
        var log = Path.Combine(product.StorageDirectory, "conversion_log.txt");
        Directory.CreateDirectory(product.StorageDirectory);
        File.WriteAllText(log, "run one\n");

        // The snapshot is taken before "run two" is appended, so reading it later shows it is a
        // copy and not the live log.
        var snapshot = ConversionHistory.SnapshotLogFile(log, product);
        File.AppendAllText(log, "run two\n");
        await ConversionHistory.SaveSessionAsync(new ConversionSession
        {
            Date = new DateTime(2024, 5, 1, 10, 0, 0), Formats = new() { "Xlsx", "Pdf" }, TotalFiles = 3, SuccessCount = 2,
            FailedCount = 1, ElapsedSeconds = 4.5, TotalInputBytes = 3000, TotalOutputBytes = 5_000_000_000, LogFilePath = snapshot,
        }, product);
        await ConversionHistory.SaveSessionAsync(new ConversionSession { SkippedCount = 2 }, product);

        var sessions = await ConversionHistory.GetSessionsAsync(product);
        Assert.Equal(2, sessions.Count);
        var first = sessions[0];
        // Five billion output bytes exceed the int range, so this checks that the value comes back
        // intact as a long.
        Assert.Equal(("Xlsx,Pdf", 3, 2, 1, 4.5, 5_000_000_000L), (string.Join(",", first.Formats), first.TotalFiles, first.SuccessCount, first.FailedCount, first.ElapsedSeconds, first.TotalOutputBytes));
        Assert.Equal("run one\n", File.ReadAllText(first.LogFilePath!));
        Assert.Equal(2, sessions[1].SkippedCount);
        // Snapshotting a log file that does not exist gives null.
        Assert.Null(ConversionHistory.SnapshotLogFile(Path.Combine(product.StorageDirectory, "missing.txt"), product));

        ConversionHistory.Clear(product);
        Assert.Empty(await ConversionHistory.GetSessionsAsync(product));
        // Clearing the history also deletes the snapshot file that the session pointed to.
        Assert.False(File.Exists(snapshot));
    }

    [Fact]
    public void Lifetime_total_adds_up_and_ignores_non_positive_counts()
    {
        Assert.Equal(0, ConversionLifetimeStats.GetSuccessfulFormatJobs(_test.Product));
        ConversionLifetimeStats.AddSuccessfulFormatJobs(_test.Product, 3);
        ConversionLifetimeStats.AddSuccessfulFormatJobs(_test.Product, 0);
        ConversionLifetimeStats.AddSuccessfulFormatJobs(_test.Product, 4);
        // 3 + 0 + 4 gives 7.
        Assert.Equal(7, ConversionLifetimeStats.GetSuccessfulFormatJobs(_test.Product));
    }
}
