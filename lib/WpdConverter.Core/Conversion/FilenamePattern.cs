using System.Globalization;
using System.Text.RegularExpressions;

namespace WpdConverter.Core.Conversion;

/// <summary>
/// Output file names from a pattern. Tokens (any letter case): {name} source name without extension,
/// {ext} source extension without its dot, {format} output extension without its dot, {date} yyyy-MM-dd,
/// {time} HH-mm-ss, {counter} the file's position in the run (001), {parent} the source's folder name.
/// </summary>
public static partial class FilenamePattern
{
    /// <summary>The output name (with extension) a sample source "Budget.qpw" in folder "Reports" would get.</summary>
    public static string Preview(string pattern, OutputFormat format) =>
        Apply(pattern, Path.Combine("Reports", "Budget.qpw"), format, 1, DateTime.Now) + format.GetFileExtension();

    /// <summary>
    /// The output name without extension. Characters a file name cannot hold become "_"; an empty
    /// pattern or result falls back to the source name.
    /// </summary>
    public static string Apply(string? pattern, string sourcePath, OutputFormat format, int counter, DateTime time)
    {
        var name = Path.GetFileNameWithoutExtension(sourcePath);
        if (string.IsNullOrWhiteSpace(pattern))
            return name;

        var result = TokenRegex().Replace(pattern, m => m.Groups[1].Value.ToLowerInvariant() switch
        {
            "name" => name,
            "ext" => Path.GetExtension(sourcePath).TrimStart('.'),
            "format" => format.GetFileExtension().TrimStart('.'),
            "date" => time.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            "time" => time.ToString("HH-mm-ss", CultureInfo.InvariantCulture),
            "counter" => counter.ToString("D3", CultureInfo.InvariantCulture),
            "parent" => Path.GetFileName(Path.GetDirectoryName(sourcePath)) ?? "",
            _ => m.Value
        });

        var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToHashSet();
        result = new string(result.Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim().TrimEnd('.');
        return result.Length == 0 ? name : result;
    }

    [GeneratedRegex(@"\{(name|ext|format|date|time|counter|parent)\}", RegexOptions.IgnoreCase)]
    private static partial Regex TokenRegex();
}
