using System.Diagnostics;
using WpdConverter.Core.Localization;

namespace WpdConverter.Core.Conversion;

/// <summary>
/// Keeps the timings, sizes and outcomes of one conversion run and turns them into
/// <see cref="ParallelConversionProgress"/> reports with their chart snapshot.
/// </summary>
public sealed class ParallelProgressTracker
{
    private const double WindowSeconds = 10;
    private const int MovingAverageCompletions = 5;
    private const int MaxSeriesPoints = 300;

    private readonly object _gate = new();
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    private readonly IReadOnlyList<WpdFileInfo> _files;
    private readonly string _formatLabel;
    private readonly string[] _workerStatus;
    private readonly long _totalBytes;
    private readonly Dictionary<string, int> _queuedBySize = new();
    private readonly Dictionary<string, int> _doneBySize = new();
    private readonly Dictionary<string, int> _remainingByType = new(StringComparer.Ordinal);
    private readonly Dictionary<string, int> _doneByType = new(StringComparer.Ordinal);
    private readonly List<(double At, long Bytes)> _completions = new();
    private readonly List<int> _perWindow = new();
    private int _success, _fail, _skip;
    private long _completedBytes, _outputBytes;

    internal ParallelProgressTracker(IReadOnlyList<WpdFileInfo> files, OutputFormat format, int workerCount)
    {
        _files = files;
        _formatLabel = format.GetChartLabel();
        _workerStatus = Enumerable.Repeat("", workerCount).ToArray();
        _totalBytes = files.Sum(f => f.FileSize);
        foreach (var file in files)
        {
            Increment(_queuedBySize, ConversionSizeBuckets.For(file.FileSize), 1);
            Increment(_remainingByType, TypeOf(file.FullPath), 1);
        }
    }

    /// <summary>
    /// End of the rate chart's time axis: the projected end of the run (elapsed time scaled by the work
    /// left), at least one window past the last sampled one while work remains, rounded up to 10 s.
    /// </summary>
    public static double ProjectRateAxisMaxSeconds(int workTotal, int workCompleted, double elapsedSeconds, double lastWindowEnd)
    {
        var end = Math.Max(Math.Max(0, elapsedSeconds), lastWindowEnd);
        if (workCompleted < workTotal)
        {
            var projected = workCompleted > 0 && elapsedSeconds > 0
                ? elapsedSeconds * workTotal / workCompleted
                : end + WindowSeconds;
            end = Math.Max(projected, lastWindowEnd + WindowSeconds);
        }

        return Math.Max(WindowSeconds, Math.Ceiling(end / WindowSeconds) * WindowSeconds);
    }

    internal void SetWorkerStatus(int worker, string status)
    {
        lock (_gate)
            _workerStatus[worker] = status;
    }

    internal ParallelConversionProgress Start()
    {
        lock (_gate)
            return Build(CoreMessages.Preparing(_formatLabel), null);
    }

    /// <summary>Records file <paramref name="index"/> as converted, failed or skipped (null) and reports.</summary>
    internal void Complete(int index, bool? success, long outputBytes, string activity, IProgress<ParallelConversionProgress>? progress)
    {
        lock (_gate)
        {
            var file = _files[index];
            var at = _clock.Elapsed.TotalSeconds;
            _completions.Add((at, file.FileSize));
            var window = (int)(at / WindowSeconds);
            while (_perWindow.Count <= window)
                _perWindow.Add(0);
            _perWindow[window]++;
            Increment(_doneBySize, ConversionSizeBuckets.For(file.FileSize), 1);
            var type = TypeOf(file.FullPath);
            Increment(_remainingByType, type, -1);
            Increment(_doneByType, type, 1);
            _completedBytes += file.FileSize;
            _outputBytes += outputBytes;
            if (success == true) _success++;
            else if (success == false) _fail++;
            else _skip++;
            // Reported inside the lock so reports arrive in completion order.
            progress?.Report(Build(activity, file.FullPath));
        }
    }

    private ParallelConversionProgress Build(string activity, string? lastSource)
    {
        var elapsed = _clock.Elapsed.TotalSeconds;
        var total = _files.Count;
        var completed = _completions.Count;
        var percent = total > 0 ? completed * 100 / total : 100;
        // The newest completions are enough for the charts, which plot at most this many points.
        var first = Math.Max(0, completed - MaxSeriesPoints);
        var recent = Enumerable.Range(first, completed - first).ToList();

        var charts = new ConversionChartSnapshot
        {
            RateFilesPerMinute = recent.Select(i => new ConversionChartPoint(_completions[i].At, _completions[i].At > 0 ? (i + 1) * 60 / _completions[i].At : 0)).ToArray(),
            RateMovingAverage = recent.Select(i => new ConversionChartPoint(_completions[i].At, MovingRate(i))).ToArray(),
            FilesCompletedPerWindow = Windows(elapsed, completed == total),
            CompletedOverTime = recent.Select(i => new ConversionChartPoint(_completions[i].At, i + 1)).ToArray(),
            ElapsedSeconds = elapsed,
            SizeBuckets = ConversionSizeBuckets.All
                .Where(_queuedBySize.ContainsKey)
                .Select(label => new ConversionSizeBucketCount(label, _queuedBySize[label], _doneBySize.GetValueOrDefault(label)))
                .ToArray(),
            CompletedByType = Sorted(_doneByType),
            RemainingByType = Sorted(_remainingByType),
            TotalFiles = total,
            TotalJobs = total,
            CompletedCount = completed,
            SuccessCount = _success,
            FailCount = _fail,
            SkipCount = _skip,
            CompletedJobs = completed,
            SuccessJobs = _success,
            FailJobs = _fail,
            SkipJobs = _skip,
            ActiveFileFormatsCompleted = lastSource is null ? 0 : 1,
            ActiveFileFormatsTotal = 1,
            RemainingSourceBytes = _totalBytes - _completedBytes,
            CompletedSourceBytes = _completedBytes,
            TotalSourceBytes = _totalBytes,
            LatestBytesPerSecond = RecentBytesPerSecond(elapsed),
            FormatSizeTotals = new ConversionFormatSizeTotal[] { new("Original", _totalBytes), new(_formatLabel, _outputBytes) }
        };

        return new ParallelConversionProgress
        {
            CompletedCount = completed,
            TotalFiles = total,
            PercentComplete = percent,
            CompletedJobs = completed,
            TotalJobs = total,
            ActiveFileFormatsCompleted = charts.ActiveFileFormatsCompleted,
            ActiveFileFormatsTotal = 1,
            ThreadStatuses = _workerStatus.ToArray(),
            StatusMessage = CoreMessages.FilesProcessed(completed, total, percent),
            ActivityMessage = activity,
            LastCompletedSourcePath = lastSource,
            Charts = charts
        };
    }

    private double MovingRate(int i)
    {
        var back = Math.Min(MovingAverageCompletions, i + 1);
        var from = i + 1 - back == 0 ? 0 : _completions[i - back].At;
        var span = _completions[i].At - from;
        return span > 0 ? back * 60 / span : 0;
    }

    /// <summary>Closed 10-second windows; the last, partial one too once every file is done.</summary>
    private ConversionChartPoint[] Windows(double elapsed, bool finished)
    {
        var closed = (int)(elapsed / WindowSeconds);
        var count = finished && elapsed > closed * WindowSeconds ? closed + 1 : closed;
        return Enumerable.Range(Math.Max(0, count - MaxSeriesPoints), Math.Min(count, MaxSeriesPoints))
            .Select(w => new ConversionChartPoint(Math.Min((w + 1) * WindowSeconds, elapsed), w < _perWindow.Count ? _perWindow[w] : 0))
            .ToArray();
    }

    private double? RecentBytesPerSecond(double elapsed)
    {
        var span = Math.Min(WindowSeconds, elapsed);
        long bytes = 0;
        for (var i = _completions.Count - 1; i >= 0 && _completions[i].At > elapsed - WindowSeconds; i--)
            bytes += _completions[i].Bytes;
        return span > 0 && bytes > 0 ? bytes / span : null;
    }

    private static ConversionTypeCount[] Sorted(Dictionary<string, int> counts) => counts
        .Where(kv => kv.Value > 0)
        .Select(kv => new ConversionTypeCount(kv.Key, kv.Value))
        .OrderByDescending(t => t.Count).ThenBy(t => t.Type, StringComparer.Ordinal)
        .ToArray();

    private static void Increment(Dictionary<string, int> counts, string key, int by) =>
        counts[key] = counts.GetValueOrDefault(key) + by;

    private static string TypeOf(string path)
    {
        var ext = Path.GetExtension(path).TrimStart('.').ToUpperInvariant();
        return ext.Length == 0 ? "(none)" : ext;
    }
}
