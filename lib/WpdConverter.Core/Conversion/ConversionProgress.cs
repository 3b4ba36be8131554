namespace WpdConverter.Core.Conversion;

/// <summary>Progress of one conversion run, reported at its start and after each file.</summary>
public sealed class ParallelConversionProgress
{
    public int CompletedCount { get; init; }

    public int TotalFiles { get; init; }

    public int PercentComplete { get; init; }

    /// <summary>Jobs (file × format); a single run has one job per file.</summary>
    public int CompletedJobs { get; init; }

    public int TotalJobs { get; init; }

    public int FormatCount { get; init; } = 1;

    /// <summary>Formats finished for the file that just completed.</summary>
    public int ActiveFileFormatsCompleted { get; init; }

    public int ActiveFileFormatsTotal { get; init; }

    /// <summary>What each worker is doing: the file it converts, or "" when idle.</summary>
    public IReadOnlyList<string> ThreadStatuses { get; init; } = Array.Empty<string>();

    public string StatusMessage { get; init; } = "";

    /// <summary>English phrase about the latest event ("Preparing …", "Converted …", "Failed: …", "Skipped …").</summary>
    public string? ActivityMessage { get; init; }

    public string? LastCompletedSourcePath { get; init; }

    public ConversionChartSnapshot? Charts { get; init; }
}

/// <summary>Figures for the progress charts, computed from the run's real timings and sizes.</summary>
public sealed class ConversionChartSnapshot
{
    public IReadOnlyList<ConversionChartPoint> RateFilesPerMinute { get; init; } = Array.Empty<ConversionChartPoint>();

    /// <summary>Files per minute over the last few completions.</summary>
    public IReadOnlyList<ConversionChartPoint> RateMovingAverage { get; init; } = Array.Empty<ConversionChartPoint>();

    /// <summary>Completions in each closed 10-second window, plotted at the window's end.</summary>
    public IReadOnlyList<ConversionChartPoint> FilesCompletedPerWindow { get; init; } = Array.Empty<ConversionChartPoint>();

    public IReadOnlyList<ConversionChartPoint> CompletedOverTime { get; init; } = Array.Empty<ConversionChartPoint>();

    public double ElapsedSeconds { get; init; }

    public IReadOnlyList<ConversionSizeBucketCount> SizeBuckets { get; init; } = Array.Empty<ConversionSizeBucketCount>();

    public IReadOnlyList<ConversionTypeCount> CompletedByType { get; init; } = Array.Empty<ConversionTypeCount>();

    public IReadOnlyList<ConversionTypeCount> RemainingByType { get; init; } = Array.Empty<ConversionTypeCount>();

    public int TotalFiles { get; init; }

    public int TotalJobs { get; init; }

    public int CompletedCount { get; init; }

    public int SuccessCount { get; init; }

    public int FailCount { get; init; }

    public int SkipCount { get; init; }

    public int CompletedJobs { get; init; }

    public int SuccessJobs { get; init; }

    public int FailJobs { get; init; }

    public int SkipJobs { get; init; }

    public int FormatCount { get; init; } = 1;

    public int ActiveFileFormatsCompleted { get; init; }

    public int ActiveFileFormatsTotal { get; init; }

    public long RemainingSourceBytes { get; init; }

    public long CompletedSourceBytes { get; init; }

    public long TotalSourceBytes { get; init; }

    /// <summary>Source bytes per second over the last 10 seconds; null before the first completion.</summary>
    public double? LatestBytesPerSecond { get; init; }

    /// <summary>"Original" (source bytes) and the bytes written per output format label.</summary>
    public IReadOnlyList<ConversionFormatSizeTotal>? FormatSizeTotals { get; init; }
}

public sealed record ConversionChartPoint(double ElapsedSeconds, double Value);

public sealed record ConversionTypeCount(string Type, int Count);

public sealed record ConversionSizeBucketCount(string Label, int Queued, int Completed);

public sealed record ConversionFormatSizeTotal(string Label, long Bytes);

/// <summary>The source-size buckets of the size chart, smallest first.</summary>
public static class ConversionSizeBuckets
{
    public static readonly string[] All = { "< 10 KB", "10-100 KB", "100 KB-1 MB", "1-10 MB", "> 10 MB" };

    internal static string For(long bytes) => bytes switch
    {
        < 10 * 1024 => All[0],
        < 100 * 1024 => All[1],
        < 1024 * 1024 => All[2],
        < 10 * 1024 * 1024 => All[3],
        _ => All[4]
    };
}
