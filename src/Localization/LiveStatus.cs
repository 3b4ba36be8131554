/*
 * Turns conversion progress into localized status text for the UI, reading format strings from the
 * resource class and filling them with the current culture. ForPass normalizes the format name,
 * count and index, classifies the converter's free-text progress message by keyword, and adds a
 * pass counter only when more than one format is being produced. The other members return fixed or
 * count-based strings.
 */
using System;
using System.Globalization;

namespace QuattroProConverter.App.Localization;

/// <summary>
/// Localized conversion status strings shown to the user while files are converted.
/// </summary>
public static class LiveStatus
{
    public static string Starting(int formatCount)
    {
        // A count of zero or below is treated as one, so Starting(0) returns the plain
        // single-format string.
        var n = Math.Max(1, formatCount);
        return n <= 1
            ? Strings.Status_Starting
            : string.Format(CultureInfo.CurrentCulture, Strings.Status_StartingFormatsFormat, n);
    }

    /// <summary>
    /// Maps a converter's <paramref name="activityMessage"/> (its own progress text) to a
    /// localized status for the current format pass. Matching is substring-based on the
    /// converter's English phrases.
    /// </summary>
    public static string ForPass(
        string formatName,
        int formatIndex1Based,
        int formatCount,
        string activityMessage)
    {
        // A blank name falls back to "output" so the format placeholders are never empty.
        var name = string.IsNullOrWhiteSpace(formatName) ? "output" : formatName.Trim();
        var total = Math.Max(1, formatCount);
        // An out-of-range index is pulled into range, for example index 5 of 3 shows as 3 of 3 and
        // index 0 shows as 1.
        var current = Math.Clamp(formatIndex1Based, 1, total);
        var activity = DescribeActivity(activityMessage, name);
        // With one format (or a count of zero) only the activity is shown; with three formats pass
        // 2 becomes the pass format filled with activity, 2 and 3.
        return total <= 1
            ? activity
            : string.Format(CultureInfo.CurrentCulture, Strings.Status_ConvertingFormatPassFormat, activity, current, total);
    }

    public static string ExtractingMetadata() => Strings.Status_ExtractingMetadata;

    public static string Completed(int successCount)
        => string.Format(CultureInfo.CurrentCulture, Strings.Status_CompletedFormat, successCount);

    public static string Cancelled() => Strings.Status_Cancelled;

    public static string Failed() => Strings.Status_Failed;

    /// <summary>
    /// A null, empty or whitespace message is treated as plain converting.
    /// </summary>
    private static string DescribeActivity(string activityMessage, string formatName)
    {
        var a = activityMessage?.Trim() ?? "";
        if (a.Length == 0)
            return string.Format(CultureInfo.CurrentCulture, Strings.Status_ConvertingFormatNowFormat, formatName);

        // Checks run in a fixed order and the first match wins, so "Extraction failed" reports
        // metadata extraction, and "Preparing archive" reports preparing rather than packing.
        if (Contains(a, "extract") || Contains(a, "metadata"))
            return ExtractingMetadata();
        if (Contains(a, "prepar"))
            return string.Format(CultureInfo.CurrentCulture, Strings.Status_PreparingFormatNowFormat, formatName);
        if (Contains(a, "cancel"))
            return Strings.Status_Cancelling;
        if (Contains(a, "archiv") || Contains(a, "zip"))
            return Strings.Status_PackingArchives;
        if (Contains(a, "skip"))
            return string.Format(CultureInfo.CurrentCulture, Strings.Status_SkippingFormatFormat, formatName);
        if (Contains(a, "fail") || Contains(a, "error"))
            return Failed();
        // Any message matching none of the keywords is reported as converting the current format.
        return string.Format(CultureInfo.CurrentCulture, Strings.Status_ConvertingFormatNowFormat, formatName);
    }

    /// <summary>
    /// Case-insensitive ordinal match, so "ZIP" and "zip" both count.
    /// </summary>
    private static bool Contains(string haystack, string needle)
        => haystack.Contains(needle, StringComparison.OrdinalIgnoreCase);
}
