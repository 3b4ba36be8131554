/*
 * Loads the saved conversion sessions when the window loads and shows them newest first, with
 * totals across all of them. The _sessions list is the shared state: ShowSessions renders it,
 * Clear empties both the store and the list, and the two export commands hand a CSV builder to
 * Export. Export asks for a path through SaveFileWindow, writes the CSV and offers to open the
 * file. The details export re-reads each session's log, keeping only lines that match LogLine and
 * fall within that session's time window.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using QuattroProConverter.App.Localization;
using QuattroProConverter.App.Models;
using QuattroProConverter.App.Services;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Services;

namespace QuattroProConverter.App.Views;

/// <summary>Past conversion runs with their totals; opens a run's log, clears the history and exports it as CSV.</summary>
public partial class HistoryWindow : Window
{
    // A log line: "[2025-01-31 14:02:07] OK XLSX C:\in\a.qpw -> C:\out\a.xlsx (1.2 s)".
    private static readonly Regex LogLine = new(@"^\[(?<time>[^\]]+)\] (?<status>\S+) (?<format>\S+) (?<source>.*?) -> (?<output>.*) \((?<detail>.*)\)$");

    /// <summary>
    /// The list is replaced as a whole after loading or clearing; it is never changed in place.
    /// </summary>
    private List<ConversionSession> _sessions = new();

    public HistoryWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);
        Loaded += async (_, _) =>
        {
            // The list stays empty until this awaited load finishes.
            _sessions = await ConversionHistory.GetSessionsAsync(App.Product);
            ShowSessions();
        };
    }

    private void ShowSessions()
    {
        // The newest-first order is for display only; _sessions keeps its stored order.
        var newestFirst = _sessions.OrderByDescending(s => s.Date).ToList();
        // Each session maps to a view model of preformatted strings, so the list only binds text.
        SessionList.ItemsSource = newestFirst.Select(s => new SessionViewModel
        {
            DateDisplay = s.Date.ToString(Strings.History_DateTimeFormat, CultureInfo.CurrentCulture),
            TimeDisplay = ReportService.FormatDuration(TimeSpan.FromSeconds(s.ElapsedSeconds)),
            FormatsDisplay = string.Join(", ", s.Formats.Select(f => f.ToUpperInvariant())),
            SuccessCount = s.SuccessCount,
            FailedCount = s.FailedCount,
            SkippedCount = s.SkippedCount,
            SizeDisplay = WpdFileInfo.FormatSize(s.TotalInputBytes) + " → " + WpdFileInfo.FormatSize(s.TotalOutputBytes),
            LogFilePath = s.LogFilePath,
        }).ToList();

        // The singular text is used only for exactly one session; zero uses the plural format.
        SessionCountText.Text = _sessions.Count == 1
            ? Strings.History_SessionCountOne
            : string.Format(Strings.History_SessionCountMany, _sessions.Count);
        FilesConvertedText.Text = _sessions.Sum(s => s.SuccessCount).ToString("N0", CultureInfo.CurrentCulture);
        TotalOutputText.Text = WpdFileInfo.FormatSize(_sessions.Sum(s => s.TotalOutputBytes));
        TotalTimeText.Text = ReportService.FormatDuration(TimeSpan.FromSeconds(_sessions.Sum(s => s.ElapsedSeconds)));
        // Runs per output format, most used first.
        FormatStatsText.Text = string.Join("  ·  ", _sessions.SelectMany(s => s.Formats)
            .GroupBy(f => f.ToUpperInvariant())
            .OrderByDescending(g => g.Count())
            .Select(g => string.Format(Strings.History_FormatStatsFormat, g.Key, g.Count())));

        EmptyText.Visibility = _sessions.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        ClearButton.IsEnabled = _sessions.Count > 0;
    }

    private void SessionList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // A double-click with nothing selected does nothing.
        if (SessionList.SelectedItem is not SessionViewModel session)
            return;
        if (string.IsNullOrEmpty(session.LogFilePath) || !File.Exists(session.LogFilePath))
        {
            StyledMessageBox.Show(Strings.Prod_No_log_file_available_for_this_session_Logs_are, Strings.History_NoLogTitle,
                MessageBoxButton.OK, MessageBoxImage.Information, this);
            return;
        }
        try
        {
            // UseShellExecute opens the log with the default program registered for its file type.
            Process.Start(new ProcessStartInfo(session.LogFilePath) { UseShellExecute = true });
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
            StyledMessageBox.Show(Strings.History_OpenLogFailed, Strings.History_NoLogTitle, MessageBoxButton.OK, MessageBoxImage.Warning, this);
        }
    }

    private void Clear_Click(object sender, RoutedEventArgs e)
    {
        if (StyledMessageBox.Show(Strings.History_ClearConfirm, Strings.History_ClearTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Warning, this) != MessageBoxResult.Yes)
            return;
        ConversionHistory.Clear(App.Product);
        // The list is replaced rather than reloaded, since the store was just cleared.
        _sessions = new List<ConversionSession>();
        ShowSessions();
    }

    private void ExportSessions_Click(object sender, RoutedEventArgs e) =>
        Export(Strings.History_ExportSessionsDialogTitle, Strings.History_ExportSessionsDialogDescription, "ConversionHistory", BuildSessionsCsv);

    private void ExportDetails_Click(object sender, RoutedEventArgs e) =>
        Export(Strings.History_ExportDetailsDialogTitle, Strings.History_ExportDetailsDialogDescription, "ConversionDetails", BuildDetailsCsv);

    private void Export(string title, string description, string baseName, Func<string> buildCsv)
    {
        // Both exports are refused before the save dialog opens when there are no sessions.
        if (_sessions.Count == 0)
        {
            StyledMessageBox.Show(Strings.History_NoExport, Strings.History_ExportTitle, MessageBoxButton.OK, MessageBoxImage.Information, this);
            return;
        }
        // The default name carries a local timestamp down to the second, so repeated exports get
        // distinct names.
        var save = new SaveFileWindow(title, description, $"{baseName}_{DateTime.Now:yyyy-MM-dd_HHmmss}.csv", ".csv", "CSV Files (*.csv)|*.csv")
        {
            Owner = this
        };
        // Cancel or a null path ends the export without a message.
        if (save.ShowDialog() != true || save.SelectedFilePath is not { } path)
            return;

        try
        {
            // buildCsv runs only after a path is chosen. Encoding.UTF8 writes a byte-order mark at
            // the start of the file.
            File.WriteAllText(path, buildCsv(), Encoding.UTF8);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            StyledMessageBox.Show(string.Format(Strings.History_ExportFailedFormat, ex.Message), Strings.History_ExportErrorTitle,
                MessageBoxButton.OK, MessageBoxImage.Error, this);
            return;
        }
        if (StyledMessageBox.Show(Strings.Completion_CsvSavedPrompt, Strings.History_ExportTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
        {
            // A failure to open the file is ignored, since the file has already been written.
            try { Process.Start(new ProcessStartInfo(path) { UseShellExecute = true }); }
            catch (System.ComponentModel.Win32Exception) { }
        }
    }

    /// <summary>One row per session, oldest first.</summary>
    private string BuildSessionsCsv()
    {
        // Rows end in CRLF. Only free-text fields go through Csv quoting; counts and stamps are
        // written bare.
        var csv = new StringBuilder("Date,Formats,Total Files,Converted,Failed,Skipped,Elapsed (s),Input Size (bytes),Output Size (bytes),Log File\r\n");
        // Formats are joined with spaces before quoting, so a multi-format session stays in one
        // column.
        foreach (var s in _sessions.OrderBy(s => s.Date))
            csv.Append(string.Join(",", Stamp(s.Date), Csv(string.Join(" ", s.Formats)), s.TotalFiles, s.SuccessCount, s.FailedCount,
                s.SkippedCount, s.ElapsedSeconds.ToString("0.0", CultureInfo.InvariantCulture), s.TotalInputBytes, s.TotalOutputBytes,
                Csv(s.LogFilePath))).Append("\r\n");
        return csv.ToString();
    }

    /// <summary>
    /// One row per file, read from each session's log copy. A copy can hold earlier runs too, so only
    /// lines written while that session ran (it is saved when it ends) are taken.
    /// </summary>
    private string BuildDetailsCsv()
    {
        var csv = new StringBuilder("Session,Time,Status,Format,Source Path,Output Path,Detail\r\n");
        foreach (var s in _sessions.OrderBy(s => s.Date))
        {
            if (string.IsNullOrEmpty(s.LogFilePath) || !File.Exists(s.LogFilePath))
                continue;
            // The window runs from the session's start (saved time minus elapsed seconds) to its
            // saved time, with 5 seconds of slack each side. For example, a session saved at
            // 14:10:00 after 60 s keeps lines from 14:08:55 to 14:10:05.
            var from = s.Date.AddSeconds(-s.ElapsedSeconds - 5);
            var to = s.Date.AddSeconds(5);
            foreach (var line in File.ReadLines(s.LogFilePath))
            {
                // Lines that do not match the pattern, or whose stamp is not exactly in this
                // format, are skipped instead of failing the export.
                var m = LogLine.Match(line);
                if (!m.Success || !DateTime.TryParseExact(m.Groups["time"].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
                    || time < from || time > to)
                    continue;
                // Status and format are written unquoted; paths and detail go through Csv.
                csv.Append(string.Join(",", Stamp(s.Date), Stamp(time), m.Groups["status"].Value, m.Groups["format"].Value,
                    Csv(m.Groups["source"].Value), Csv(m.Groups["output"].Value), Csv(m.Groups["detail"].Value))).Append("\r\n");
            }
        }
        return csv.ToString();
    }

    private static string Stamp(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    /// <summary>
    /// Null or empty gives an empty field. Anything else is wrapped in quotes with inner quotes
    /// doubled, so a"b becomes "a""b".
    /// </summary>
    private static string Csv(string? value) =>
        string.IsNullOrEmpty(value) ? "" : "\"" + value.Replace("\"", "\"\"") + "\"";
}
