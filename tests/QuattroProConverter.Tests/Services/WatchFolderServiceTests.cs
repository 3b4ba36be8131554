/*
 * Starts a watch on a fresh temporary folder and drops in one Quattro Pro sample and one text
 * file. It checks that FilesDetected reports only the sample, and only once. It also checks that
 * nothing is reported after watching stops.
 */
using System.Collections.Concurrent;
using WpdConverter.Core.Services;
using Xunit;

namespace QuattroProConverter.Tests.Services;

public sealed class WatchFolderServiceTests : IDisposable
{
    private readonly TestProduct _test = new();
    private readonly string _folder = Directory.CreateTempSubdirectory("QpcWatch_").FullName;

    public void Dispose()
    {
        Directory.Delete(_folder, recursive: true);
        _test.Dispose();
    }

    [Fact]
    public async Task Input_file_is_detected_once_other_files_are_ignored_and_nothing_comes_after_stop()
    {
        using var service = new WatchFolderService(_test.Product);
        var detected = new ConcurrentQueue<string>();
        service.FilesDetected += (_, files) => files.ForEach(detected.Enqueue);
        service.Start(_folder, false, false);
        Assert.Equal(Path.GetFullPath(_folder), service.WatchPath);

        var input = Path.Combine(_folder, "budget.wb1");
        File.Copy(Path.Combine(QuattroProTestProduct.SamplesDirectory, "testQuattro.wb1"), input);
        File.WriteAllText(Path.Combine(_folder, "notes.txt"), "not a spreadsheet");
        // Polls up to 50 times at 100 ms, about five seconds, until the first detection arrives.
        // It then waits two more seconds so that a repeated or stray report would appear.
        for (var i = 0; i < 50 && detected.IsEmpty; i++)
            await Task.Delay(100);
        await Task.Delay(2000);
        Assert.Equal(new[] { input }, detected);

        service.Stop();
        Assert.False(service.IsWatching);
        File.Copy(Path.Combine(QuattroProTestProduct.SamplesDirectory, "KSBASE.WQ1"), Path.Combine(_folder, "late.wq1"));
        await Task.Delay(2500);
        Assert.Single(detected);
    }
}
