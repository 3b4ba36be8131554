namespace PmdConverter.Preview;

/// <summary>What one finished conversion batch produced; shown by the completion window and recorded as a recent library.</summary>
public sealed class ConversionCompleteSummary
{
    public int TotalCount { get; set; }
    public int SuccessCount { get; set; }
    public int FailureCount { get; set; }
    public int SkippedCount { get; set; }
    public TimeSpan Elapsed { get; set; }
    public long InputBytes { get; set; }
    public long OutputBytes { get; set; }

    /// <summary>Folder the batch wrote to; it becomes a recent library.</summary>
    public string OutputFolder { get; set; } = "";

    public IReadOnlyList<string> SuccessfulOutputPaths { get; set; } = Array.Empty<string>();
}
