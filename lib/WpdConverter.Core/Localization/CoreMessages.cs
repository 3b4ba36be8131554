using System.Globalization;

namespace WpdConverter.Core.Localization;

/// <summary>
/// The engine's own English texts: scan and conversion errors, and the progress phrases the
/// program's status line recognises ("Preparing", "Skipped", "Failed").
/// </summary>
public static class CoreMessages
{
    /// <summary>Scan progress prefix; the program strips it and shows its own wording.</summary>
    public const string ScanningPrefix = "Scanning: ";

    public const string ScanCancelled = "The scan was cancelled.";

    public const string OutputExists = "Skipped: the output file already exists.";

    public const string NoOutputWritten = "LibreOffice wrote no output for this file.";

    public const string FileNotFound = "File not found";

    public const string UnknownFormat = "Unknown";

    public static string FolderNotFound(string path) => F("Folder not found: {0}", path);

    public static string ScanFailed(string error) => F("The folder could not be scanned: {0}", error);

    public const string OutputFolderRequired = "An output folder is required when writing to a separate folder.";

    public const string LicenseKeyMalformed = "The key is not a licence key of this product.";

    public static string LicenseServerUnreachable(string error) => F("The licence server could not be reached: {0}", error);

    public static string LibreOfficeMissing(string sourceFormatLabel) => F(
        "LibreOffice was not found on this computer.\n\n" +
        "{0} files are read and converted by LibreOffice (free, https://www.libreoffice.org/download/). " +
        "Install it, then try again.",
        sourceFormatLabel);

    public static string UnsupportedFormat(string formatLabel, string sourceFormatLabel) => F(
        "{0} output is not available for {1} files. Choose XLSX, XLS, PDF, HTML, CSV or Markdown.",
        formatLabel, sourceFormatLabel);

    public static string ConverterFailed(string detail) => F("LibreOffice could not convert this file: {0}", detail);

    public static string Preparing(string formatLabel) => F("Preparing {0} conversion", formatLabel);

    public static string Converted(string fileName, string formatLabel) => F("Converted {0} to {1}", fileName, formatLabel);

    public static string FailedFile(string fileName, string error) => F("Failed: {0}: {1}", fileName, error);

    public static string SkippedFile(string fileName) => F("Skipped {0}: the output already exists", fileName);

    public static string FilesProcessed(int completed, int total, int percent) =>
        F("{0} of {1} files processed ({2}%)", completed, total, percent);

    private static string F(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
}
