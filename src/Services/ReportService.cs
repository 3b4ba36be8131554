using System.Globalization;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using QuattroProConverter.App.Localization;
using WpdConverter.Core.Conversion;

namespace QuattroProConverter.App.Services;

/// <summary>
/// Writes the PDF report of a finished run: summary, size statistics and the successful, failed and
/// skipped files, in the UI language. Free of WPF so the tests can compile it.
/// </summary>
public static class ReportService
{
    private const string FontFamily = "Arial";

    public static void GenerateConversionReport(string path, ConversionResult result, TimeSpan elapsed, string outputFolder, OutputFormat format)
    {
        // The Core build of PDFsharp needs a font source; on Windows its own resolver reads the
        // system fonts unless the host (a test) has set one.
        if (GlobalFontSettings.FontResolver == null && OperatingSystem.IsWindows() && !GlobalFontSettings.UseWindowsFontsUnderWindows)
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;

        using var document = new PdfDocument();
        document.Info.Title = Strings.Report_Title;
        var pdf = new Layout(document, Strings.Report_ConversionSummary);

        pdf.Text(Strings.Report_Title, pdf.TitleFont, XBrushes.Black);
        pdf.Text(string.Format(Strings.Report_GeneratedByFormat, Strings.About_ProductName, DateTime.Now.ToString("g", CultureInfo.CurrentCulture)),
            pdf.SmallFont, XBrushes.Gray);
        pdf.Gap(10);

        pdf.Heading(Strings.Report_ConversionSummary);
        var total = Math.Max(result.TotalCount, 1);
        pdf.Row(Strings.Report_TotalFiles, result.TotalCount.ToString(CultureInfo.CurrentCulture));
        pdf.Row(Strings.Report_Successful, string.Format(Strings.Report_SuccessRateFormat, result.SuccessCount, 100.0 * result.SuccessCount / total));
        pdf.Row(Strings.Report_Failed, string.Format(Strings.Report_FailedRateFormat, result.FailureCount, 100.0 * result.FailureCount / total));
        pdf.Row(Strings.Report_Skipped, string.Format(Strings.Report_SkippedRateFormat, result.SkippedCount, 100.0 * result.SkippedCount / total));
        pdf.Row(Strings.Report_OutputFormatLabel, format.ToString().ToUpperInvariant());
        pdf.Row(Strings.Report_OutputLocationLabel, string.IsNullOrWhiteSpace(outputFolder) ? Strings.Report_AlongsideOriginals : outputFolder);
        pdf.Row(Strings.Report_TotalTimeLabel, FormatDuration(elapsed));
        if (elapsed.TotalSeconds > 0 && result.SuccessCount > 0)
            pdf.Row(Strings.Report_SpeedLabel, string.Format(Strings.Report_SpeedFormat, result.SuccessCount / elapsed.TotalMinutes));
        pdf.Gap(10);

        pdf.Heading(Strings.Report_Statistics);
        pdf.Text(Strings.Report_SizeSummary, pdf.BoldFont, XBrushes.Black);
        pdf.Row(Strings.Report_TotalInputSize, WpdFileInfo.FormatSize(result.SuccessfulInputSize));
        pdf.Row(Strings.Report_TotalOutputSize, WpdFileInfo.FormatSize(result.TotalOutputSize));
        pdf.Row(Strings.Report_SizeChange, FormatChange(result.SuccessfulInputSize, result.TotalOutputSize));
        pdf.Gap(6);
        pdf.Text(Strings.Report_DetailNote, pdf.SmallFont, XBrushes.Gray);

        if (result.SuccessfulFiles.Count > 0)
        {
            pdf.Table(string.Format(Strings.Report_SuccessfulSectionFormat, result.SuccessfulFiles.Count),
                new[] { Strings.Report_SourceFile, Strings.Report_OutputFile, Strings.Report_Input, Strings.Report_Output, Strings.Report_Change },
                new[] { 0.32, 0.32, 0.12, 0.12, 0.12 },
                result.SuccessfulFiles.Select(f => new[]
                {
                    f.SourceFile.FileName, f.OutputFileName,
                    WpdFileInfo.FormatSize(f.SourceFile.FileSize), WpdFileInfo.FormatSize(f.OutputFileSize), FormatChange(f.SourceFile.FileSize, f.OutputFileSize),
                }));
        }
        if (result.FailedFiles.Count > 0)
        {
            pdf.Table(string.Format(Strings.Report_FailedSectionFormat, result.FailedFiles.Count),
                new[] { Strings.Report_File, Strings.Report_TargetPath, Strings.Report_Reason },
                new[] { 0.28, 0.32, 0.40 },
                result.FailedFiles.Select(f => new[] { f.source.FileName, f.outputPath, f.error }));
        }
        if (result.SkippedFiles.Count > 0)
        {
            pdf.Table(string.Format(Strings.Report_SkippedSectionFormat, result.SkippedFiles.Count),
                new[] { Strings.Report_File, Strings.Report_Reason },
                new[] { 0.45, 0.55 },
                result.SkippedFiles.Select(f => new[] { f.source.FileName, f.reason }));
        }

        pdf.Finish();
        document.Save(path);
    }

    internal static string FormatDuration(TimeSpan t) =>
        t.TotalHours >= 1 ? string.Format(Strings.Report_DurationHoursFormat, (int)t.TotalHours, t.Minutes, t.Seconds)
        : t.TotalMinutes >= 1 ? string.Format(Strings.Report_DurationMinutesFormat, t.Minutes, t.Seconds)
        : t.TotalSeconds >= 1 ? string.Format(Strings.Report_DurationSecondsFormat, t.TotalSeconds)
        : string.Format(Strings.Report_DurationMillisecondsFormat, (int)t.TotalMilliseconds);

    private static string FormatChange(long before, long after) =>
        before <= 0 ? "—" : ((after - before) * 100.0 / before).ToString("+0.#;-0.#;0", CultureInfo.CurrentCulture) + "%";

    /// <summary>
    /// Top-down page layout: keeps the drawing position, starts pages and draws each page's footer
    /// with the section the page starts in.
    /// </summary>
    private sealed class Layout
    {
        private const double Margin = 50;
        private const double LineHeight = 15;

        private readonly PdfDocument _document;
        private PdfPage _page = null!;
        private XGraphics? _gfx;
        private double _y;
        private int _pageNumber;
        private string _section;
        private string _pageSection = "";

        public readonly XFont TitleFont = new(FontFamily, 20, XFontStyleEx.Bold);
        public readonly XFont HeadingFont = new(FontFamily, 13, XFontStyleEx.Bold);
        public readonly XFont BoldFont = new(FontFamily, 9.5, XFontStyleEx.Bold);
        public readonly XFont BodyFont = new(FontFamily, 9.5, XFontStyleEx.Regular);
        public readonly XFont SmallFont = new(FontFamily, 8, XFontStyleEx.Regular);
        private readonly XBrush _accent = new XSolidBrush(XColor.FromArgb(37, 99, 235));
        private readonly XBrush _headerFill = new XSolidBrush(XColor.FromArgb(232, 238, 250));
        private readonly XBrush _stripeFill = new XSolidBrush(XColor.FromArgb(246, 247, 249));

        public Layout(PdfDocument document, string firstSection)
        {
            _document = document;
            _section = firstSection;
            NewPage();
        }

        private double Width => _page.Width.Point - 2 * Margin;
        private double Bottom => _page.Height.Point - Margin - 20;
        private XGraphics Gfx => _gfx!;

        public void Gap(double points) => _y += points;

        public void Text(string text, XFont font, XBrush brush)
        {
            var height = font.GetHeight() + 4;
            Ensure(height);
            Gfx.DrawString(Fit(text, font, Width), font, brush, new XRect(Margin, _y, Width, height), XStringFormats.TopLeft);
            _y += height;
        }

        public void Heading(string text)
        {
            Ensure(40);
            Text(text, HeadingFont, _accent);
            Gfx.DrawLine(new XPen(XColors.LightGray, 0.7), Margin, _y, Margin + Width, _y);
            _y += 6;
        }

        public void Row(string label, string value)
        {
            Ensure(LineHeight);
            Gfx.DrawString(Fit(label, BodyFont, Width * 0.38), BodyFont, XBrushes.DimGray, new XRect(Margin, _y, Width * 0.4, LineHeight), XStringFormats.TopLeft);
            Gfx.DrawString(Fit(value, BoldFont, Width * 0.6), BoldFont, XBrushes.Black, new XRect(Margin + Width * 0.4, _y, Width * 0.6, LineHeight), XStringFormats.TopLeft);
            _y += LineHeight;
        }

        /// <summary>A titled table; its header row is repeated on every page it runs onto.</summary>
        public void Table(string title, string[] headers, double[] widths, IEnumerable<string[]> rows)
        {
            _section = title;
            Gap(14);
            Heading(title);
            DrawRow(headers, widths, BoldFont, _headerFill);
            var stripe = false;
            foreach (var row in rows)
            {
                if (_y + LineHeight > Bottom)
                {
                    NewPage();
                    DrawRow(headers, widths, BoldFont, _headerFill);
                }
                DrawRow(row, widths, BodyFont, stripe ? _stripeFill : null);
                stripe = !stripe;
            }
        }

        private void DrawRow(string[] cells, double[] widths, XFont font, XBrush? fill)
        {
            Ensure(LineHeight);
            if (fill != null)
                Gfx.DrawRectangle(fill, Margin, _y, Width, LineHeight);
            var x = Margin;
            for (var i = 0; i < cells.Length; i++)
            {
                var w = Width * widths[i];
                Gfx.DrawString(Fit(cells[i], font, w - 6), font, XBrushes.Black, new XRect(x + 3, _y + 2, w - 6, LineHeight), XStringFormats.TopLeft);
                x += w;
            }
            _y += LineHeight;
        }

        public void Finish()
        {
            DrawFooter();
            _gfx?.Dispose();
        }

        private void Ensure(double height)
        {
            if (_y + height > Bottom)
                NewPage();
        }

        private void NewPage()
        {
            if (_gfx != null)
            {
                DrawFooter();
                _gfx.Dispose();
            }
            _page = _document.AddPage();
            _page.Size = PdfSharp.PageSize.A4;
            _gfx = XGraphics.FromPdfPage(_page);
            _pageNumber++;
            _pageSection = _section;
            _y = Margin;
        }

        private void DrawFooter() =>
            Gfx.DrawString(string.Format(Strings.Report_SectionPageFormat, _pageSection, _pageNumber), SmallFont, XBrushes.Gray,
                new XRect(Margin, _page.Height.Point - Margin, Width, 12), XStringFormats.TopRight);

        /// <summary>Shortens text with an ellipsis until it fits the width.</summary>
        private string Fit(string text, XFont font, double width)
        {
            if (Gfx.MeasureString(text, font).Width <= width)
                return text;
            var length = text.Length;
            while (length > 1 && Gfx.MeasureString(text[..length] + "…", font).Width > width)
                length--;
            return text[..length] + "…";
        }
    }
}
