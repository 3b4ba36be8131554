using WpdConverter.Core.Conversion;

namespace WpdConverter.Core.Services;

/// <summary>One finished conversion run, as the history window lists it.</summary>
public sealed class ConversionSession
{
    public DateTime Date { get; set; }
    public List<string> Formats { get; set; } = new();
    public int TotalFiles { get; set; }
    public int SuccessCount { get; set; }
    public int FailedCount { get; set; }
    public int SkippedCount { get; set; }
    public double ElapsedSeconds { get; set; }
    public long TotalInputBytes { get; set; }
    public long TotalOutputBytes { get; set; }

    /// <summary>Copy of the conversion log taken when the run ended, or null.</summary>
    public string? LogFilePath { get; set; }
}

/// <summary>
/// Past runs in history.json under the product's storage folder, with a copy of the conversion log
/// per run in its HistoryLogs folder.
/// </summary>
public static class ConversionHistory
{
    private static readonly SemaphoreSlim Gate = new(1, 1);

    /// <summary>Appends the session to the history.</summary>
    public static async Task SaveSessionAsync(ConversionSession session, ProductConfiguration product)
    {
        await Gate.WaitAsync().ConfigureAwait(false);
        try
        {
            await Task.Run(() =>
            {
                var sessions = Read(product);
                sessions.Add(session);
                JsonStore.Write(HistoryPath(product), sessions);
            }).ConfigureAwait(false);
        }
        finally
        {
            Gate.Release();
        }
    }

    /// <summary>The saved sessions, oldest first.</summary>
    public static async Task<List<ConversionSession>> GetSessionsAsync(ProductConfiguration product)
    {
        await Gate.WaitAsync().ConfigureAwait(false);
        try
        {
            return await Task.Run(() => Read(product)).ConfigureAwait(false);
        }
        finally
        {
            Gate.Release();
        }
    }

    /// <summary>Deletes every saved session and its log copy.</summary>
    public static void Clear(ProductConfiguration product)
    {
        Gate.Wait();
        try
        {
            File.Delete(HistoryPath(product));
            if (Directory.Exists(LogsDirectory(product)))
                Directory.Delete(LogsDirectory(product), recursive: true);
        }
        finally
        {
            Gate.Release();
        }
    }

    /// <summary>
    /// Copies the current conversion log into the history's log folder and returns the copy's path;
    /// null when there is no log or it cannot be copied.
    /// </summary>
    public static string? SnapshotLogFile(string logFilePath, ProductConfiguration product)
    {
        if (!File.Exists(logFilePath))
            return null;
        try
        {
            Directory.CreateDirectory(LogsDirectory(product));
            var copy = Path.Combine(LogsDirectory(product), $"conversion_log_{DateTime.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid().ToString("N")[..8]}.txt");
            File.Copy(logFilePath, copy);
            return copy;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    private static List<ConversionSession> Read(ProductConfiguration product) =>
        JsonStore.Read<List<ConversionSession>>(HistoryPath(product)) ?? new();

    private static string HistoryPath(ProductConfiguration product) => Path.Combine(product.StorageDirectory, "history.json");

    private static string LogsDirectory(ProductConfiguration product) => Path.Combine(product.StorageDirectory, "HistoryLogs");
}
