/*
 * Rewrites the per-user Explorer context-menu labels for the app's spreadsheet extensions and for
 * folders in the language of a given culture. Apply reduces the culture to a two-letter language
 * code, builds both labels from the two phrase tables, writes each label to the registry, then
 * tells the shell that associations changed so Explorer picks up the new text. Languages the
 * tables do not list fall back to English.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace QuattroProConverter.App.Localization;

/// <summary>
/// Writes the product-name Explorer context-menu labels in the given language.
/// These strings are static HKCU registry values, so they are rewritten for the
/// active culture, e.g. Spanish shows "Convertir con Quattro Pro Converter".
/// </summary>
internal static class ExplorerMenu
{
    /// <summary>
    /// Each extension gets its own verb key under Software\Classes, so adding an extension here is
    /// enough to localize its menu entry.
    /// </summary>
    private static readonly string[] Extensions = { ".qpw", ".wq1", ".wq2", ".wb1", ".wb2", ".wb3" };
    /// <summary>
    /// Passed to SHChangeNotify with null items to broadcast a general association change rather
    /// than one for a specific file.
    /// </summary>
    private const int AssocChanged = 0x08000000; // SHCNE_ASSOCCHANGED

    [DllImport("shell32.dll")]
    private static extern void SHChangeNotify(int eventId, uint flags, nint item1, nint item2);

    /// <summary>
    /// Registry failures from access, IO or security errors are absorbed; any other exception type
    /// still propagates to the caller.
    /// </summary>
    public static void Apply(CultureInfo culture)
    {
        // For example, nn-NO becomes "nb" and fr-CA becomes "fr", so regional variants share one
        // phrase.
        var lang = Neutral(culture);
        try
        {
            var directory = ConvertWith(lang, "Quattro Pro Converter");
            var files = ConvertFilesWith(lang, "Quattro Pro", "Quattro Pro Converter");

            foreach (var ext in Extensions)
                Write(@"Software\Classes\" + ext + @"\shell\ConvertWithQuattroProConverter", directory);
            Write(@"Software\Classes\Directory\shell\ConvertQuattroProFiles", files);

            // The notification comes only after every key is written; if a write throws, labels
            // already written stay and no notification is sent.
            SHChangeNotify(AssocChanged, 0, nint.Zero, nint.Zero);
        }
        catch (Exception ex) when (ex is UnauthorizedAccessException or System.IO.IOException or System.Security.SecurityException)
        {
            // Best effort — a missing/locked HKCU hive just leaves the current labels.
        }
    }

    /// <summary>
    /// The text is stored both as the key's default value and as MUIVerb, so the label is the same
    /// whichever value the shell reads.
    /// </summary>
    private static void Write(string relativeKey, string text)
    {
        using var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(relativeKey);
        // A null key means the subkey could not be opened or created, and that label is silently
        // skipped.
        if (key is null) return;
        key.SetValue("", text);
        key.SetValue("MUIVerb", text);
    }

    private static string Neutral(CultureInfo culture)
    {
        // Both Norwegian codes are mapped to "nb" because the phrase tables only have an "nb" arm;
        // every other code is just lower-cased.
        var lang = culture.TwoLetterISOLanguageName;
        if (lang.Equals("no", StringComparison.OrdinalIgnoreCase) || lang.Equals("nn", StringComparison.OrdinalIgnoreCase))
            return "nb";
        return lang.ToLowerInvariant();
    }

    /// <summary>
    /// Word order differs per language, so the product name is placed at the front, middle or end
    /// rather than always appended, as in German "Mit … konvertieren".
    /// </summary>
    private static string ConvertWith(string lang, string product) => lang switch
    {
        "es" => "Convertir con " + product,
        "fr" => "Convertir avec " + product,
        "de" => "Mit " + product + " konvertieren",
        "da" => "Konvertér med " + product,
        "nb" => "Konverter med " + product,
        "sv" => "Konvertera med " + product,
        "fi" => "Muunna ohjelmalla " + product,
        "pt" => "Converter com " + product,
        "nl" => "Converteren met " + product,
        "it" => "Converti con " + product,
        "ja" => product + " で変換",
        "ko" => product + "로 변환",
        _ => "Convert with " + product,
    };

    /// <summary>
    /// Takes the file kind separately from the product so languages can join the kind to the noun,
    /// for example German yields "Quattro Pro-Dateien mit … konvertieren".
    /// </summary>
    private static string ConvertFilesWith(string lang, string kind, string product) => lang switch
    {
        "es" => "Convertir archivos " + kind + " con " + product,
        "fr" => "Convertir les fichiers " + kind + " avec " + product,
        "de" => kind + "-Dateien mit " + product + " konvertieren",
        "da" => "Konvertér " + kind + "-filer med " + product,
        "nb" => "Konverter " + kind + "-filer med " + product,
        "sv" => "Konvertera " + kind + "-filer med " + product,
        "fi" => "Muunna " + kind + "-tiedostot ohjelmalla " + product,
        "pt" => "Converter ficheiros " + kind + " com " + product,
        "nl" => kind + "-bestanden converteren met " + product,
        "it" => "Converti i file " + kind + " con " + product,
        "ja" => product + " で " + kind + " ファイルを変換",
        "ko" => product + "로 " + kind + " 파일 변환",
        _ => "Convert " + kind + " files with " + product,
    };
}
