namespace WpdConverter.Core.Conversion;

/// <summary>One output written by a conversion.</summary>
public sealed class ConversionFileResult
{
    public required WpdFileInfo SourceFile { get; init; }

    public required string OutputPath { get; init; }

    public string OutputFileName => Path.GetFileName(OutputPath);

    public long OutputFileSize { get; init; }
}

/// <summary>What a conversion run (or several runs added together) produced.</summary>
public sealed class ConversionResult
{
    public List<ConversionFileResult> SuccessfulFiles { get; } = new();

    /// <summary>Failed files with the output path they were meant for and the reason.</summary>
    public List<(WpdFileInfo source, string outputPath, string error)> FailedFiles { get; } = new();

    /// <summary>Files not converted on purpose (output exists, trial limit) with the reason.</summary>
    public List<(WpdFileInfo source, string reason)> SkippedFiles { get; } = new();

    /// <summary>A problem with the run as a whole, e.g. LibreOffice missing.</summary>
    public string? Error { get; set; }

    public int SuccessCount => SuccessfulFiles.Count;

    public int FailureCount => FailedFiles.Count;

    public int SkippedCount => SkippedFiles.Count;

    public int TotalCount => SuccessCount + FailureCount + SkippedCount;

    public long SuccessfulInputSize => SuccessfulFiles.Sum(f => f.SourceFile.FileSize);

    public long TotalInputSize =>
        SuccessfulInputSize + FailedFiles.Sum(f => f.source.FileSize) + SkippedFiles.Sum(f => f.source.FileSize);

    public long TotalOutputSize => SuccessfulFiles.Sum(f => f.OutputFileSize);
}
