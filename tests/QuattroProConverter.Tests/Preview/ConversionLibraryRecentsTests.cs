/*
 * Tests the list of recent conversion libraries that ConversionLibraryHost builds from finished
 * conversion batches: order, de-duplication, the size cap, removal and clearing. Each test points
 * the host at storage in its own temporary folder. The shared collection keeps these tests from
 * running alongside the index tests, which configure the same static host.
 */
using PmdConverter.Preview;
using Xunit;

namespace QuattroProConverter.Tests.Preview;

[Collection("PreviewLibrary")]
public sealed class ConversionLibraryRecentsTests : IDisposable
{
    private readonly string _temp = Path.Combine(Path.GetTempPath(), "QpcTest_" + Guid.NewGuid().ToString("N"));

    public ConversionLibraryRecentsTests() => ConversionLibraryHost.Configure(Path.Combine(_temp, "storage"));

    public void Dispose() => Directory.Delete(_temp, recursive: true);

    /// <summary>
    /// Creates a folder with the given number of CSV outputs and one .qpw source, which the file
    /// count leaves out.
    /// </summary>
    private string Library(string name, int outputs)
    {
        var dir = Directory.CreateDirectory(Path.Combine(_temp, name)).FullName;
        for (var i = 0; i < outputs; i++)
            File.WriteAllText(Path.Combine(dir, $"out{i}.csv"), "a,b");
        File.WriteAllText(Path.Combine(dir, "source.qpw"), "not an output");
        return dir;
    }

    /// <summary>
    /// A trailing separator is added, and the recents still report the folder without it.
    /// </summary>
    private static void Remember(string folder) =>
        ConversionLibraryHost.RememberConversionBatch(new ConversionCompleteSummary { OutputFolder = folder + Path.DirectorySeparatorChar });

    [Fact]
    public void BatchesBecomeRecentLibrariesNewestFirstAndCapped()
    {
        var alpha = Library("Alpha", 2);
        var beta = Library("Beta", 1);
        var gamma = Library("Gamma", 3);
        // Alpha is remembered again last, so it moves to the front instead of appearing twice.
        foreach (var folder in new[] { alpha, beta, gamma, alpha })
            Remember(folder);

        var recents = ConversionLibraryHost.GetRecentLibraries(32);
        Assert.Equal(new[] { alpha, gamma, beta }, recents.Select(r => r.FolderPath));
        Assert.Equal(("Alpha", (int?)2), (recents[0].DisplayName, recents[0].FileCount));
        // A cap of 2 keeps the two newest entries.
        Assert.Equal(new[] { alpha, gamma }, ConversionLibraryHost.GetRecentLibraries(2).Select(r => r.FolderPath));
    }

    [Fact]
    public void RecentLibrariesAreRemovedAndCleared()
    {
        var alpha = Library("Alpha", 1);
        var beta = Library("Beta", 1);
        Remember(alpha);
        Remember(beta);
        // A blank output folder adds no entry.
        ConversionLibraryHost.RememberConversionBatch(new ConversionCompleteSummary { OutputFolder = " " });

        ConversionLibraryHost.RemoveRecentLibrary(alpha + Path.DirectorySeparatorChar);
        Assert.Equal(new[] { beta }, ConversionLibraryHost.GetRecentLibraries(32).Select(r => r.FolderPath));

        ConversionLibraryHost.ClearRecentLibrary();
        Assert.Empty(ConversionLibraryHost.GetRecentLibraries(32));
    }
}
