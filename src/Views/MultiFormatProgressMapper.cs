/*
 * Merges the progress reports of a series of per-format conversion passes into one running total.
 * The caller calls BeginPass with the format index before each pass, sends each report from that
 * pass through Map, and calls EndPass with the pass's final report. Fields named prior hold what
 * earlier passes added up to: job counts, outcome counts, per-type and per-size completions, and
 * chart series shifted onto one timeline. Map adds those totals to the live pass values.
 * Per-format output byte sizes keep the largest value reported for each label.
 */
#nullable enable

using QuattroProConverter.App.Localization;
using WpdConverter.Core.Conversion;

namespace QuattroProConverter.App.Views;

/// <summary>
/// Maps per-pass parallel progress into one continuous overall progress for multi-format runs.
/// </summary>
internal sealed class MultiFormatProgressMapper
{
    private readonly int _fileCount;
    private readonly int _formatCount;
    private readonly long _totalSourceBytes;
    /// <summary>
    /// Largest output byte count seen per format label; labels match case-insensitively.
    /// </summary>
    private readonly Dictionary<string, long> _bytesByFormat = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Job count each format's pass contributes, indexed by format position; BeginPass sums the
    /// entries before the current index.
    /// </summary>
    private readonly int[] _compatibleJobsPerFormat;
    private readonly string[] _formatLabels;
    private int _formatIndex;
    /// <summary>
    /// Jobs credited to passes before the current one, taken from the compatible-job counts rather
    /// than from reported completions.
    /// </summary>
    private int _priorCompletedJobs;
    private int _priorSuccessJobs;
    private int _priorFailJobs;
    private int _priorSkipJobs;
    /// <summary>
    /// Null when no positive job total was supplied, so TotalJobs falls back to files times
    /// formats.
    /// </summary>
    private readonly int? _totalJobsOverride;
    private readonly Dictionary<string, int> _priorCompletedByType = new(StringComparer.Ordinal);
    private readonly Dictionary<string, int> _passCompletedByType = new(StringComparer.Ordinal);
    /// <summary>
    /// Completed counts per size bucket from finished passes; the pass dictionaries below hold the
    /// current pass's latest snapshot and are cleared when folded in.
    /// </summary>
    private readonly Dictionary<string, int> _priorSizeCompleted = new(StringComparer.Ordinal);
    private readonly Dictionary<string, int> _passSizeCompleted = new(StringComparer.Ordinal);
    private readonly Dictionary<string, int> _passSizeQueued = new(StringComparer.Ordinal);
    /// <summary>
    /// Sum of elapsed seconds of finished passes, used to shift later pass chart points so the
    /// series continue instead of restarting at zero.
    /// </summary>
    private double _priorElapsedSeconds;
    /// <summary>
    /// Total completions of finished passes, added to CompletedOverTime values so the cumulative
    /// curve does not drop when a new pass starts.
    /// </summary>
    private int _priorCompletionsForRate;
    private readonly List<ConversionChartPoint> _priorWindowRate = new();
    private readonly List<ConversionChartPoint> _priorCompletedOverTime = new();
    private readonly List<ConversionChartPoint> _priorRatePerMinute = new();
    private readonly List<ConversionChartPoint> _priorRateMovingAverage = new();

    public MultiFormatProgressMapper(
        int fileCount,
        IReadOnlyList<string> formatLabels,
        long totalSourceBytes,
        int? totalJobs = null,
        IReadOnlyList<int>? compatibleJobsPerFormat = null)
    {
        // Blank format labels are dropped, and the format count is at least 1, so the clamp in
        // BeginPass and the job products stay valid with an empty label list.
        _fileCount = Math.Max(0, fileCount);
        _formatLabels = formatLabels.Where(l => !string.IsNullOrWhiteSpace(l)).ToArray();
        _formatCount = Math.Max(1, _formatLabels.Length);
        _totalSourceBytes = Math.Max(0L, totalSourceBytes);
        _totalJobsOverride = totalJobs is > 0 ? totalJobs : null;
        // Without per-format counts, each format is assumed to cover every file; for example 10
        // files and 3 formats gives [10, 10, 10].
        _compatibleJobsPerFormat = compatibleJobsPerFormat is { Count: > 0 }
            ? compatibleJobsPerFormat.ToArray()
            : Enumerable.Repeat(_fileCount, _formatCount).ToArray();
        foreach (var label in _formatLabels)
        {
            _bytesByFormat[label] = 0L;
        }
    }

    public int FormatCount => _formatCount;

    /// <summary>
    /// With 10 files and 3 formats and no override this is 30; zero files gives 0, and Map then
    /// reports 0 percent.
    /// </summary>
    public int TotalJobs => _totalJobsOverride is { } total
        ? total
        : Math.Max(_fileCount * _formatCount, _fileCount);

    public void BeginPass(int formatIndex)
    {
        // Folds any per-type and per-size counts still held from the previous pass; if EndPass
        // already folded them, the pass dictionaries are empty and nothing is added twice.
        FoldPassChartsIntoPrior();
        _formatIndex = Math.Clamp(formatIndex, 0, _formatCount - 1);
        _priorCompletedJobs = 0;
        // For example, compatible counts [10, 8, 10] and BeginPass(2) give 18 prior jobs. The
        // extra bound guards against a shorter counts array.
        for (var i = 0; i < _formatIndex && i < _compatibleJobsPerFormat.Length; i++)
        {
            _priorCompletedJobs += _compatibleJobsPerFormat[i];
        }
    }

    /// <summary>
    /// Call once per pass, after the last Map for that pass. Outcome counts come from the final
    /// report, but the type and size counts folded here are those captured by the last Map call.
    /// </summary>
    public void EndPass(ParallelConversionProgress passProgress)
    {
        var charts = passProgress.Charts;
        _priorSuccessJobs += charts?.SuccessCount ?? 0;
        _priorFailJobs += charts?.FailCount ?? 0;
        _priorSkipJobs += charts?.SkipCount ?? 0;
        MergeFormatBytes(charts);
        FoldPassChartsIntoPrior();
        // Runs after the counts are folded so that the series use the elapsed offset and
        // completion total from before this pass; the method then adds this pass's values to both.
        FoldPassRateSeriesIntoPrior(charts);
    }

    public ParallelConversionProgress Map(ParallelConversionProgress pass)
    {
        // Byte totals and the type and size snapshots are refreshed on every report, so the
        // cumulative charts follow the live pass.
        MergeFormatBytes(pass.Charts);
        CapturePassChartSeries(pass.Charts);

        var clampedPassCompleted = Math.Max(0, pass.CompletedCount);
        // Capped at TotalJobs. For example, 18 prior jobs plus 5 done in this pass out of 30 gives
        // 23 jobs and (int)76.67 = 76 percent.
        var completedJobs = Math.Min(TotalJobs, _priorCompletedJobs + clampedPassCompleted);
        var percentComplete = TotalJobs > 0
            ? (int)(100.0 * completedJobs / TotalJobs)
            : 0;

        var successJobs = _priorSuccessJobs + (pass.Charts?.SuccessCount ?? 0);
        var failJobs = _priorFailJobs + (pass.Charts?.FailCount ?? 0);
        var skipJobs = _priorSkipJobs + (pass.Charts?.SkipCount ?? 0);
        var passSuccess = pass.Charts?.SuccessCount ?? 0;
        var passFail = pass.Charts?.FailCount ?? 0;
        var passSkip = pass.Charts?.SkipCount ?? 0;
        var passCompleted = pass.CompletedCount;
        var activeFormatsCompleted = pass.Charts?.ActiveFileFormatsCompleted ?? 0;
        var activeFormatsTotal = pass.Charts?.ActiveFileFormatsTotal ?? 0;
        // With no active-format total reported, progress is shown as 0 of 1 rather than 0 of 0.
        if (activeFormatsTotal <= 0)
        {
            activeFormatsTotal = 1;
            activeFormatsCompleted = 0;
        }

        // With a single format the pass's own message already describes the whole run, so it is
        // passed through unchanged.
        var statusMessage = _formatCount > 1
            ? string.Format(Strings.Progress_FileConversionsFormat, completedJobs, TotalJobs, percentComplete)
            : pass.StatusMessage;

        ConversionChartSnapshot? charts = null;
        var passCharts = pass.Charts;
        // Charts are built only when the pass supplies them; otherwise the result has no charts.
        if (passCharts is not null)
        {
            var elapsed = _priorElapsedSeconds + Math.Max(0, passCharts.ElapsedSeconds);
            charts = new ConversionChartSnapshot
            {
                RateFilesPerMinute = BuildCumulativeRateSeries(_priorRatePerMinute, passCharts.RateFilesPerMinute, offsetValue: false),
                RateMovingAverage = BuildCumulativeRateSeries(_priorRateMovingAverage, passCharts.RateMovingAverage, offsetValue: false),
                FilesCompletedPerWindow = BuildCumulativeRateSeries(_priorWindowRate, passCharts.FilesCompletedPerWindow, offsetValue: false),
                CompletedOverTime = BuildCumulativeRateSeries(_priorCompletedOverTime, passCharts.CompletedOverTime, offsetValue: true),
                ElapsedSeconds = elapsed,
                SizeBuckets = BuildCumulativeSizeBuckets(),
                CompletedByType = BuildCumulativeCompletedByType(),
                RemainingByType = passCharts.RemainingByType,
                TotalFiles = _fileCount > 0 ? _fileCount : passCharts.TotalFiles,
                CompletedCount = passCompleted,
                SuccessCount = passSuccess,
                FailCount = passFail,
                SkipCount = passSkip,
                TotalJobs = TotalJobs,
                CompletedJobs = completedJobs,
                SuccessJobs = successJobs,
                FailJobs = failJobs,
                SkipJobs = skipJobs,
                FormatCount = _formatCount,
                ActiveFileFormatsCompleted = activeFormatsCompleted,
                ActiveFileFormatsTotal = activeFormatsTotal,
                RemainingSourceBytes = passCharts.RemainingSourceBytes,
                CompletedSourceBytes = passCharts.CompletedSourceBytes,
                TotalSourceBytes = _totalSourceBytes > 0 ? _totalSourceBytes : passCharts.TotalSourceBytes,
                LatestBytesPerSecond = passCharts.LatestBytesPerSecond,
                FormatSizeTotals = BuildFormatSizeTotals()
            };
        }

        return new ParallelConversionProgress
        {
            CompletedCount = passCompleted,
            TotalFiles = _fileCount > 0 ? _fileCount : pass.TotalFiles,
            PercentComplete = percentComplete,
            CompletedJobs = completedJobs,
            TotalJobs = TotalJobs,
            FormatCount = _formatCount,
            ActiveFileFormatsCompleted = activeFormatsCompleted,
            ActiveFileFormatsTotal = activeFormatsTotal,
            ThreadStatuses = pass.ThreadStatuses,
            StatusMessage = statusMessage,
            ActivityMessage = pass.ActivityMessage,
            LastCompletedSourcePath = pass.LastCompletedSourcePath,
            Charts = charts
        };
    }

    /// <summary>
    /// Moves a finished pass's chart series into the prior lists, shifting times by the elapsed
    /// seconds accumulated so far, then adds this pass's elapsed time and completions.
    /// </summary>
    private void FoldPassRateSeriesIntoPrior(ConversionChartSnapshot? charts)
    {
        if (charts is null)
        {
            return;
        }

        var passElapsed = Math.Max(0, charts.ElapsedSeconds);
        AppendOffsetSeries(_priorWindowRate, charts.FilesCompletedPerWindow, _priorElapsedSeconds, offsetValue: false);
        AppendOffsetSeries(_priorCompletedOverTime, charts.CompletedOverTime, _priorElapsedSeconds, offsetValue: true, valueOffset: _priorCompletionsForRate);
        AppendOffsetSeries(_priorRatePerMinute, charts.RateFilesPerMinute, _priorElapsedSeconds, offsetValue: false);
        AppendOffsetSeries(_priorRateMovingAverage, charts.RateMovingAverage, _priorElapsedSeconds, offsetValue: false);

        _priorElapsedSeconds += passElapsed;
        // The completion count used for the value offset is success plus fail plus skip. When that
        // sum is zero, the pass's CompletedCount is used instead.
        var passCompletions = charts.SuccessCount + charts.FailCount + charts.SkipCount;
        if (passCompletions <= 0)
        {
            passCompletions = charts.CompletedCount;
        }

        _priorCompletionsForRate += Math.Max(0, passCompletions);
        TrimSeries(_priorWindowRate);
        TrimSeries(_priorCompletedOverTime);
        TrimSeries(_priorRatePerMinute);
        TrimSeries(_priorRateMovingAverage);
    }

    /// <summary>
    /// Joins prior points with live pass points shifted by prior elapsed time. For example, a pass
    /// point at 12 s with 40 s prior becomes 52 s; with offsetValue, a value of 7 after 20 prior
    /// completions becomes 27.
    /// </summary>
    private IReadOnlyList<ConversionChartPoint> BuildCumulativeRateSeries(
        List<ConversionChartPoint> prior,
        IReadOnlyList<ConversionChartPoint>? pass,
        bool offsetValue)
    {
        if (prior.Count == 0 && (pass is null || pass.Count == 0))
        {
            // Returns an empty series when there is nothing to show, rather than allocating a
            // list.
            return Array.Empty<ConversionChartPoint>();
        }

        var merged = new List<ConversionChartPoint>(prior.Count + (pass?.Count ?? 0));
        merged.AddRange(prior);
        if (pass is not null)
        {
            var valueOffset = offsetValue ? _priorCompletionsForRate : 0;
            foreach (var point in pass)
            {
                merged.Add(new ConversionChartPoint(
                    point.ElapsedSeconds + _priorElapsedSeconds,
                    point.Value + valueOffset));
            }
        }

        TrimSeries(merged);
        return merged.ToArray();
    }

    /// <summary>
    /// Adds shifted copies of the source points to dest. The value offset is applied only when
    /// offsetValue is true.
    /// </summary>
    private static void AppendOffsetSeries(
        List<ConversionChartPoint> dest,
        IReadOnlyList<ConversionChartPoint>? source,
        double elapsedOffset,
        bool offsetValue,
        int valueOffset = 0)
    {
        if (source is null || source.Count == 0)
        {
            return;
        }

        foreach (var point in source)
        {
            dest.Add(new ConversionChartPoint(
                point.ElapsedSeconds + elapsedOffset,
                offsetValue ? point.Value + valueOffset : point.Value));
        }
    }

    /// <summary>
    /// Keeps only the newest 300 points by removing the oldest; for example, 350 points lose the
    /// first 50.
    /// </summary>
    private static void TrimSeries(List<ConversionChartPoint> series)
    {
        const int maxPoints = 300;
        var overflow = series.Count - maxPoints;
        if (overflow > 0)
        {
            series.RemoveRange(0, overflow);
        }
    }

    /// <summary>
    /// Adds the current pass's per-type and per-size completions to the prior totals and resets the
    /// pass dictionaries, including queued sizes.
    /// </summary>
    private void FoldPassChartsIntoPrior()
    {
        foreach (var kvp in _passCompletedByType)
        {
            _priorCompletedByType[kvp.Key] = _priorCompletedByType.GetValueOrDefault(kvp.Key) + kvp.Value;
        }

        _passCompletedByType.Clear();
        foreach (var kvp in _passSizeCompleted)
        {
            _priorSizeCompleted[kvp.Key] = _priorSizeCompleted.GetValueOrDefault(kvp.Key) + kvp.Value;
        }

        _passSizeCompleted.Clear();
        _passSizeQueued.Clear();
    }

    /// <summary>
    /// Replaces, rather than adds to, the pass dictionaries, because each report carries the pass's
    /// full counts so far. Blank types and non-positive counts are skipped.
    /// </summary>
    private void CapturePassChartSeries(ConversionChartSnapshot? charts)
    {
        if (charts is null)
        {
            return;
        }

        _passCompletedByType.Clear();
        foreach (var row in charts.CompletedByType)
        {
            if (!string.IsNullOrWhiteSpace(row.Type) && row.Count > 0)
            {
                _passCompletedByType[row.Type] = row.Count;
            }
        }

        _passSizeCompleted.Clear();
        _passSizeQueued.Clear();
        foreach (var bucket in charts.SizeBuckets)
        {
            if (!string.IsNullOrWhiteSpace(bucket.Label))
            {
                _passSizeCompleted[bucket.Label] = Math.Max(0, bucket.Completed);
                _passSizeQueued[bucket.Label] = Math.Max(0, bucket.Queued);
            }
        }
    }

    private IReadOnlyList<ConversionTypeCount> BuildCumulativeCompletedByType()
    {
        var merged = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (var kvp in _priorCompletedByType)
        {
            merged[kvp.Key] = kvp.Value;
        }

        foreach (var kvp in _passCompletedByType)
        {
            merged[kvp.Key] = merged.GetValueOrDefault(kvp.Key) + kvp.Value;
        }

        return merged
            .Where(kv => kv.Value > 0)
            .OrderByDescending(kv => kv.Value)
            .ThenBy(kv => kv.Key, StringComparer.Ordinal)
            .Select(kv => new ConversionTypeCount(kv.Key, kv.Value))
            .ToArray();
    }

    /// <summary>
    /// Emits the standard buckets in their fixed order, followed by any other labels the pass
    /// reported. A bucket appears only if something is queued or completed.
    /// </summary>
    private IReadOnlyList<ConversionSizeBucketCount> BuildCumulativeSizeBuckets()
    {
        var canonical = ConversionSizeBuckets.All;
        var rows = new List<ConversionSizeBucketCount>(canonical.Length);
        foreach (var label in canonical)
        {
            var priorDone = _priorSizeCompleted.GetValueOrDefault(label);
            var passDone = _passSizeCompleted.GetValueOrDefault(label);
            var passQueued = _passSizeQueued.GetValueOrDefault(label);
            var cumulativeCompleted = priorDone + passDone;
            // Files of earlier passes count as both queued and done. For example, 4 prior done, 2
            // pass done and 6 pass queued gives a row of 10 queued and 6 completed.
            var cumulativeQueued = priorDone + passQueued;
            if (cumulativeQueued > 0 || cumulativeCompleted > 0)
            {
                rows.Add(new ConversionSizeBucketCount(label, cumulativeQueued, cumulativeCompleted));
            }
        }

        // Labels outside the standard set come only from the current pass's queued entries, added
        // after the standard rows.
        foreach (var kvp in _passSizeQueued)
        {
            if (canonical.Contains(kvp.Key, StringComparer.Ordinal))
            {
                continue;
            }

            var priorDone = _priorSizeCompleted.GetValueOrDefault(kvp.Key);
            var passDone = _passSizeCompleted.GetValueOrDefault(kvp.Key);
            rows.Add(new ConversionSizeBucketCount(
                kvp.Key,
                priorDone + kvp.Value,
                priorDone + passDone));
        }

        return rows;
    }

    private void MergeFormatBytes(ConversionChartSnapshot? charts)
    {
        if (charts?.FormatSizeTotals is null)
        {
            return;
        }

        foreach (var row in charts.FormatSizeTotals)
        {
            // The Original row is skipped because BuildFormatSizeTotals always supplies its own
            // Original row from the total source bytes.
            if (string.Equals(row.Label, "Original", StringComparison.OrdinalIgnoreCase)
                || row.Bytes <= 0)
            {
                continue;
            }

            // Stores the value under the configured label's casing when one matches. A label with
            // no match is kept under its own spelling but is not output by BuildFormatSizeTotals.
            var key = _formatLabels.FirstOrDefault(l => string.Equals(l, row.Label, StringComparison.OrdinalIgnoreCase)) ?? row.Label;
            var current = _bytesByFormat.GetValueOrDefault(key);
            // Keeps the maximum, so a later report with a smaller size for the same format does
            // not lower the shown total.
            if (row.Bytes > current)
            {
                _bytesByFormat[key] = row.Bytes;
            }
        }
    }

    private IReadOnlyList<ConversionFormatSizeTotal> BuildFormatSizeTotals()
    {
        // Output order is Original first, then each configured format in constructor order; a
        // format with no reported bytes shows 0.
        var rows = new List<ConversionFormatSizeTotal>(_formatLabels.Length + 1)
        {
            new("Original", _totalSourceBytes)
        };

        foreach (var label in _formatLabels)
        {
            rows.Add(new ConversionFormatSizeTotal(label, _bytesByFormat.GetValueOrDefault(label)));
        }

        return rows;
    }
}
