namespace WpdConverter.Core.Conversion;

/// <summary>
/// Output formats. Xlsx, Xls, Pdf, Html and Csv come from LibreOffice, Markdown is written from its CSV;
/// Docx, Rtf, Txt and Odt exist because the main window names them, and fail per file.
/// </summary>
public enum OutputFormat
{
    Xlsx,
    Pdf,
    Html,
    Markdown,
    Csv,
    Xls,
    Docx,
    Rtf,
    Txt,
    Odt
}

/// <summary>Where outputs go: beside the source, beside it replacing it, or under a separate folder.</summary>
public enum OutputMode
{
    InPlaceAlongside,
    InPlaceReplace,
    MirrorStructure
}

/// <summary>What to do when the output file already exists.</summary>
public enum ConflictResolution
{
    Overwrite,
    Skip,
    AutoRename
}

/// <summary>Labels, extensions and LibreOffice filters of the output formats.</summary>
public static class OutputFormatExtensions
{
    /// <summary>Short label used on the progress charts ("XLSX", "Markdown").</summary>
    public static string GetChartLabel(this OutputFormat format) =>
        format == OutputFormat.Markdown ? "Markdown" : format.ToString().ToUpperInvariant();

    /// <summary>File extension with its dot (".md" for Markdown).</summary>
    public static string GetFileExtension(this OutputFormat format) =>
        format == OutputFormat.Markdown ? ".md" : "." + format.ToString().ToLowerInvariant();

    /// <summary>
    /// LibreOffice's --convert-to argument; Markdown is converted from CSV. Null when LibreOffice
    /// is not used for the format.
    /// </summary>
    internal static string? GetLibreOfficeTarget(this OutputFormat format) => format switch
    {
        OutputFormat.Xlsx => "xlsx:Calc MS Excel 2007 XML",
        OutputFormat.Xls => "xls:MS Excel 97",
        OutputFormat.Pdf => "pdf:calc_pdf_Export",
        OutputFormat.Html => "html:HTML (StarCalc)",
        // Comma, double quote, UTF-8, from row 1, quote only where needed, cells as shown.
        OutputFormat.Csv or OutputFormat.Markdown => "csv:Text - txt - csv (StarCalc):44,34,76,1,,0,false,true,true",
        _ => null
    };
}
