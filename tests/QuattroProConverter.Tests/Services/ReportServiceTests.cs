/*
 * Tests the PDF conversion report. It must hold the counts and shares, every file name, the error
 * and skip reasons, the format and the output folder, and long lists must run onto further pages.
 * The text is checked by pulling out the literal strings drawn with Tj from each page's content
 * streams. A static constructor installs a font resolver that reads font files from disk, used
 * only when no resolver is set yet.
 */
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using QuattroProConverter.App.Localization;
using QuattroProConverter.App.Services;
using WpdConverter.Core.Conversion;
using Xunit;

namespace QuattroProConverter.Tests.Services;

public sealed class ReportServiceTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("QpcReport_").FullName;

    static ReportServiceTests()
    {
        // PDFsharp's Core build has no font source on Linux; the report's fonts come from the
        // DejaVu or Liberation files LibreOffice's packages bring.
        GlobalFontSettings.FontResolver ??= new FileFontResolver();
    }

    public void Dispose() => Directory.Delete(_dir, recursive: true);

    [Fact]
    public void Report_holds_the_counts_and_every_file_name()
    {
        var result = new ConversionResult();
        // Successes carry an output path and size. Failures are (source, output, error) tuples and
        // skips are (source, reason).
        result.SuccessfulFiles.Add(new ConversionFileResult { SourceFile = Input("budget.qpw", 4096), OutputPath = Path.Combine(_dir, "budget.xlsx"), OutputFileSize = 2048 });
        result.SuccessfulFiles.Add(new ConversionFileResult { SourceFile = Input("sales.wb1", 1000), OutputPath = Path.Combine(_dir, "sales.xlsx"), OutputFileSize = 1500 });
        result.FailedFiles.Add((Input("broken.wq1", 10), Path.Combine(_dir, "broken.xlsx"), "LibreOffice could not read the file"));
        result.SkippedFiles.Add((Input("later.wb3", 20), "Trial limit reached"));
        var path = Path.Combine(_dir, "report.pdf");

        // The report gets 75 seconds of duration, the temporary folder as output folder and XLSX
        // as format.
        ReportService.GenerateConversionReport(path, result, TimeSpan.FromSeconds(75), _dir, OutputFormat.Xlsx);

        var text = ReadText(path);
        foreach (var expected in new[] { "budget.qpw", "sales.wb1", "budget.xlsx", "broken.wq1", "later.wb3",
                     "LibreOffice could not read the file", "Trial limit reached", "XLSX", _dir })
            Assert.Contains(expected, text);
        // Label and value are drawn as separate strings, one line each here.
        Assert.Contains(Strings.Report_TotalFiles + Environment.NewLine + "4" + Environment.NewLine, text);
        // 2 successes out of 4 files is 50%.
        Assert.Contains("2 (50", text); // successful, with its share
        // The single failure and the single skip are each 25% of 4.
        Assert.Contains("1 (25", text);
    }

    [Fact]
    public void Long_file_lists_run_onto_more_pages()
    {
        var result = new ConversionResult();
        // 150 rows cannot fit on two pages, so at least three are needed. Finding the first and
        // last names shows no row is lost at a page break.
        for (var i = 0; i < 150; i++)
            result.SuccessfulFiles.Add(new ConversionFileResult { SourceFile = Input($"sheet{i:000}.wb2", 100), OutputPath = $"sheet{i:000}.pdf", OutputFileSize = 90 });
        var path = Path.Combine(_dir, "long.pdf");

        // An empty output folder must not stop the report from being written.
        ReportService.GenerateConversionReport(path, result, TimeSpan.FromMilliseconds(500), "", OutputFormat.Pdf);

        using var document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
        Assert.True(document.PageCount > 2);
        var text = ReadText(path);
        Assert.Contains("sheet000.wb2", text);
        Assert.Contains("sheet149.wb2", text);
    }

    /// <summary>
    /// The report needs only the name, path and size of each input.
    /// </summary>
    private static WpdFileInfo Input(string name, long size) =>
        new() { FileName = name, FullPath = Path.Combine("/data", name), FileSize = size };

    /// <summary>The text of every page's (...) Tj strings: the report's Latin text is written WinAnsi-encoded.</summary>
    private static string ReadText(string path)
    {
        using var document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
        var text = new StringBuilder();
        foreach (var page in document.Pages)
            for (var i = 0; i < page.Contents.Elements.Count; i++)
            {
                // UnfilteredValue is the decompressed stream. Latin-1 maps each byte to one
                // character, so the plain Latin text of the report reads back as written.
                var content = Encoding.Latin1.GetString(page.Contents.Elements.GetDictionary(i)!.Stream.UnfilteredValue);
                // Matches '(...)' followed by Tj, allowing escaped characters inside. Each
                // backslash escape is then reduced to the character after it, so '\(' becomes '('.
                foreach (Match m in Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)\s*Tj"))
                    text.AppendLine(Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"));
            }
        return text.ToString();
    }

    private sealed class FileFontResolver : IFontResolver
    {
        private static readonly string[] Regular = { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "/usr/share/fonts/truetype/liberation2/LiberationSans-Regular.ttf" };
        private static readonly string[] Bold = { "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf", "/usr/share/fonts/truetype/liberation2/LiberationSans-Bold.ttf" };

        /// <summary>
        /// Every family resolves to one of two face names by weight, and italic is ignored.
        /// </summary>
        public FontResolverInfo? ResolveTypeface(string familyName, bool bold, bool italic) => new(bold ? "bold" : "regular");

        public byte[]? GetFont(string faceName)
        {
            // A bold face tries the bold files first and then the regular ones. First throws if
            // none of the files exists.
            var candidates = faceName == "bold" ? Bold.Concat(Regular) : Regular;
            return File.ReadAllBytes(candidates.First(File.Exists));
        }
    }
}
