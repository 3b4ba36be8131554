/*
 * Converts one or more dropped paths, files or folders, into whichever output formats are ticked
 * on screen. The constructors collect de-duplicated absolute paths into _inputPaths, then fill the
 * header text, restore the format ticks and output folder from Settings, and show the license
 * state. Convert_Click drives a run: it saves the choices, checks the license, initializes the
 * conversion service, scans folders and gathers files, trims them to the trial allowance, then
 * runs one parallel pass per format with a progress bar spanning every pass. Results from all
 * passes are merged, saved to history and shown in a completion panel; Cancel_Click stops a run
 * through the shared _cts.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Licensing;
using WpdConverter.Core.Localization;
using WpdConverter.Core.Services;
using QuattroProConverter;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Views;

public partial class QuickConvertWindow : Window
{
    /// <summary>
    /// Absolute paths in the order they were added. Index 0 picks the default output folder and the
    /// starting root for relative output paths, so the list must be non-empty before
    /// InitializeOutputDir or Convert_Click read it.
    /// </summary>
    private readonly List<string> _inputPaths = new();
    /// <summary>
    /// Set once any added path is an existing folder and never cleared; PopulateFileInfo uses it to
    /// tell a single folder from a single file.
    /// </summary>
    private bool _hasDirectory;
    private readonly ConversionService _conversionService = new(App.Product);
    /// <summary>
    /// Created only once scanning in Convert_Click has finished, so it stays null until the first
    /// run reaches conversion, hence the null-conditional call in Cancel_Click.
    /// </summary>
    private CancellationTokenSource? _cts;
    /// <summary>
    /// Chosen output folder; Convert_Click compares it with the scan root to pick in-place or
    /// mirrored output.
    /// </summary>
    private string? _outputDir;
    /// <summary>
    /// Raised while code sets the format checkboxes itself, so Format_Changed ignores those
    /// changes.
    /// </summary>
    private bool _suppressFormatCheck;

    public QuickConvertWindow(string inputPath)
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        // Order matters: the path must be stored before PopulateFileInfo and InitializeOutputDir
        // read _inputPaths[0].
        AddPathInternal(inputPath);
        PopulateFileInfo();
        LoadSavedFormats();
        InitializeOutputDir();
        UpdateLicenseStatus();
    }

    /// <summary>
    /// The first path goes through the single-path constructor, and First() throws on an empty
    /// sequence. The rest are added here and the header is refreshed, while the output folder stays
    /// as chosen from the first path.
    /// </summary>
    public QuickConvertWindow(IEnumerable<string> inputPaths) : this(inputPaths.First())
    {
        foreach (var p in inputPaths.Skip(1))
            AddPathInternal(p);

        PopulateFileInfo();
    }

    private void AddPathInternal(string path)
    {
        // Normalizing to a full path lets a relative and an absolute spelling of the same file
        // match, and the check ignores case. A path that is neither a file nor a folder is still
        // added; only folders set _hasDirectory.
        var full = Path.GetFullPath(path);
        if (_inputPaths.Contains(full, StringComparer.OrdinalIgnoreCase))
            return;

        _inputPaths.Add(full);
        if (Directory.Exists(full))
            _hasDirectory = true;
    }

    /// <summary>
    /// Adds a path to an open window; unlike the list constructor it also re-runs
    /// InitializeOutputDir, which keeps a saved or still-existing folder.
    /// </summary>
    public void AddInputPath(string path)
    {
        AddPathInternal(path);
        PopulateFileInfo();
        InitializeOutputDir();
    }

    private void UpdateLicenseStatus()
    {
        // A trial shows the remaining count against the limit and turns to the warning colour at 5
        // or fewer. An expired trial disables Convert, and nothing here re-enables it. Any other
        // state throws.
        var status = App.LicenseManager.GetStatus();
        switch (status.State)
        {
            case LicenseState.Licensed:
                LicenseStatusText.Text = QuattroProConverter.App.Localization.Strings.Quick_Licensed;
                LicenseStatusText.Foreground = (Brush)FindResource("SuccessBrush");
                break;
            case LicenseState.Trial:
                LicenseStatusText.Text = string.Format(QuattroProConverter.App.Localization.Strings.Quick_TrialFormat,
                    status.TrialFilesRemaining, App.LicenseManager.TrialFileLimit);
                LicenseStatusText.Foreground = status.TrialFilesRemaining <= 5
                    ? (Brush)FindResource("WarningBrush")
                    : (Brush)FindResource("TextSecondaryBrush");
                break;
            case LicenseState.TrialExpired:
                LicenseStatusText.Text = QuattroProConverter.App.Localization.Strings.Quick_TrialExpiredStatus;
                LicenseStatusText.Foreground = (Brush)FindResource("ErrorBrush");
                ConvertButton.IsEnabled = false;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(status.State), status.State, null);
        }
    }

    private void PopulateFileInfo()
    {
        // There are three header layouts: one file shows its name and size; one folder shows its
        // name and the number of matching source files; several paths show an item count, file and
        // folder counts and the total file size.
        if (_inputPaths.Count == 1 && !_hasDirectory)
        {
            var first = new FileInfo(_inputPaths[0]);
            FileNameText.Text = first.Name;
            FileInfoText.Text = FormatSize(first.Length);
        }
        else if (_inputPaths.Count == 1 && _hasDirectory)
        {
            var dirInfo = new DirectoryInfo(_inputPaths[0]);
            FileNameText.Text = dirInfo.Name;
            try
            {
                int sourceCount = 0;
                // Counts the files matching each input extension across all subfolders. A zero
                // count switches to the text saying the folder will be scanned by content, and any
                // exception during enumeration falls back to a plain folder label.
                foreach (var ext in App.Product.InputExtensions)
                    sourceCount += dirInfo.GetFiles("*" + ext, SearchOption.AllDirectories).Length;
                FileInfoText.Text = sourceCount > 0
                    ? string.Format(sourceCount == 1 ? QuattroProConverter.App.Localization.Strings.Quick_FolderSourceFoundOneFormat : QuattroProConverter.App.Localization.Strings.Quick_FolderSourceFoundManyFormat, sourceCount, App.Product.SourceFormatLabel)
                    : string.Format(QuattroProConverter.App.Localization.Strings.Quick_FolderScanByContentFormat, App.Product.SourceFormatLabel);
            }
            catch
            {
                FileInfoText.Text = QuattroProConverter.App.Localization.Strings.Quick_Folder;
            }
        }
        else
        {
            // Paths that no longer exist fall in neither count, so fileCount plus folderCount can
            // be less than _inputPaths.Count.
            int fileCount = _inputPaths.Count(p => File.Exists(p));
            int folderCount = _inputPaths.Count(p => Directory.Exists(p));
            FileNameText.Text = string.Format(QuattroProConverter.App.Localization.Strings.Quick_ItemsSelectedFormat, _inputPaths.Count);

            var parts = new List<string>();
            if (fileCount > 0)
                parts.Add(string.Format(fileCount == 1 ? QuattroProConverter.App.Localization.Strings.FileBrowser_FileCountOne : QuattroProConverter.App.Localization.Strings.FileBrowser_FileCountMany, fileCount));
            if (folderCount > 0)
                parts.Add(string.Format(folderCount == 1 ? QuattroProConverter.App.Localization.Strings.Quick_FolderCountOneFormat : QuattroProConverter.App.Localization.Strings.Quick_FolderCountManyFormat, folderCount));

            // Only existing files add to the size. A total of zero, for example when only folders
            // are selected, leaves the size part out.
            long totalSize = _inputPaths.Where(File.Exists).Sum(p => new FileInfo(p).Length);
            if (totalSize > 0)
                parts.Add(FormatSize(totalSize));

            // The parts are joined with the localized Prod_Text_2 string between them; two files,
            // one folder and 3145728 bytes give three parts, the last being "3.0 MB".
            FileInfoText.Text = string.Join(QuattroProConverter.App.Localization.Strings.Prod_Text_2, parts);
        }
    }

    private void InitializeOutputDir()
    {
        // Prefer last used output folder if set and still exists
        var lastQuick = Settings.Default.LastQuickOutputDir;
        if (!string.IsNullOrEmpty(lastQuick) && Directory.Exists(lastQuick))
            _outputDir = lastQuick;
        else if (_outputDir == null || !Directory.Exists(_outputDir))
        {
            var first = _inputPaths[0];
            _outputDir = Directory.Exists(first)
                ? first
                : Path.GetDirectoryName(first) ?? first;
        }

        OutputDirText.Text = _outputDir;
    }

    private void BrowseOutput_Click(object sender, RoutedEventArgs e)
    {
        // Only a confirmed, non-empty choice replaces _outputDir. It is saved at once, so later
        // windows start there.
        var dialog = new FolderBrowserWindow(_outputDir) { Owner = this };
        dialog.ConfigureForOutputFolder();
        if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.SelectedPath))
        {
            _outputDir = dialog.SelectedPath;
            OutputDirText.Text = _outputDir;
            Settings.Default.LastQuickOutputDir = _outputDir;
            Settings.Default.Save();
        }
    }

    private void LoadSavedFormats()
    {
        // Stored as comma-separated OutputFormat names written by Convert_Click. Each entry is
        // lower-cased before matching, so "Xlsx" matches "xlsx"; unknown names are ignored.
        var lastFormats = Settings.Default.LastOutputFormats;
        if (string.IsNullOrEmpty(lastFormats)) return;

        // All boxes are cleared under the guard so the saved choices replace the XAML defaults
        // without Format_Changed reacting to each change.
        _suppressFormatCheck = true;
        FormatXlsx.IsChecked = false;
        FormatPdf.IsChecked = false;
        FormatHtml.IsChecked = false;
        FormatMarkdown.IsChecked = false;
        FormatCsv.IsChecked = false;
        FormatXls.IsChecked = false;

        foreach (var name in lastFormats.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            switch (name.ToLower())
            {
                case "xlsx": FormatXlsx.IsChecked = true; break;
                case "pdf": FormatPdf.IsChecked = true; break;
                case "html": FormatHtml.IsChecked = true; break;
                case "markdown": FormatMarkdown.IsChecked = true; break;
                case "csv": FormatCsv.IsChecked = true; break;
                case "xls": FormatXls.IsChecked = true; break;
            }
        }
        _suppressFormatCheck = false;

        // Ensure at least xlsx is checked as fallback
        if (GetSelectedFormats().Count == 0)
            FormatXlsx.IsChecked = true;
    }

    private List<OutputFormat> GetSelectedFormats()
    {
        var formats = new List<OutputFormat>();
        // The null-conditional checks let this run before every checkbox exists, treating a
        // missing one as unchecked. The order of these checks sets the order of the conversion
        // passes.
        if (FormatXlsx?.IsChecked == true) formats.Add(OutputFormat.Xlsx);
        if (FormatPdf?.IsChecked == true) formats.Add(OutputFormat.Pdf);
        if (FormatHtml?.IsChecked == true) formats.Add(OutputFormat.Html);
        if (FormatMarkdown?.IsChecked == true) formats.Add(OutputFormat.Markdown);
        if (FormatCsv?.IsChecked == true) formats.Add(OutputFormat.Csv);
        if (FormatXls?.IsChecked == true) formats.Add(OutputFormat.Xls);
        return formats;
    }

    private void Format_Changed(object sender, RoutedEventArgs e)
    {
        if (_suppressFormatCheck) return;

        // Prevent unchecking all formats
        if (sender is System.Windows.Controls.Primitives.ToggleButton tb && tb.IsChecked == false)
        {
            // When the last ticked box is unticked, it is ticked again under the guard, so the
            // handler's re-entry is ignored and at least one format always stays selected.
            if (GetSelectedFormats().Count == 0)
            {
                _suppressFormatCheck = true;
                tb.IsChecked = true;
                _suppressFormatCheck = false;
            }
        }
    }

    /// <summary>
    /// Because this is an async void handler, the UI stays live between awaits. Every early return
    /// restores the buttons, either inline or through ShowError.
    /// </summary>
    private async void Convert_Click(object sender, RoutedEventArgs e)
    {
        var formats = GetSelectedFormats();
        if (formats.Count == 0) return;

        // Names come from the enum's ToString, such as "Xlsx". They are reused for the saved
        // setting, the history record and the upper-cased summary.
        var formatNames = formats.Select(f => f.ToString()).ToList();

        // Save output folder and format selections for next convert
        Settings.Default.LastOutputFormats = string.Join(",", formatNames);
        if (!string.IsNullOrEmpty(_outputDir))
            Settings.Default.LastQuickOutputDir = _outputDir;
        Settings.Default.Save();

        // The status read here, at click time, is reused later for trimming and for recording
        // trial conversions.
        var status = App.LicenseManager.GetStatus();
        if (status.State == LicenseState.TrialExpired)
        {
            StyledMessageBox.Show(
                QuattroProConverter.App.Localization.Strings.Msg_TrialExpiredPurchase,
                QuattroProConverter.App.Localization.Strings.Msg_TrialExpiredTitle, MessageBoxButton.OK, MessageBoxImage.Warning, this);
            return;
        }

        // The UI is locked before the first await so the button cannot start a second run
        // meanwhile.
        ProgressPanel.Visibility = Visibility.Visible;
        ProgressText.Text = QuattroProConverter.App.Localization.Strings.Quick_Initializing;
        ConvertButton.IsEnabled = false;
        CancelButton.Visibility = Visibility.Visible;

        // If the service fails to initialize, the controls are reset and a dialog built by
        // ConversionService explains that the conversion engine is missing.
        if (!await _conversionService.InitializeAsync())
        {
            ProgressPanel.Visibility = Visibility.Collapsed;
            ConvertButton.IsEnabled = true;
            CancelButton.Visibility = Visibility.Collapsed;
            StyledMessageBox.Show(
                ConversionService.BuildLibreOfficeMissingDialogMessage(App.Product),
                QuattroProConverter.App.Localization.Strings.Msg_EngineMissingTitle, MessageBoxButton.OK, MessageBoxImage.Warning, this);
            return;
        }

        // Scan files from all input paths
        ProgressText.Text = QuattroProConverter.App.Localization.Strings.Quick_ScanningFiles;
        var scanner = new DirectoryScanner(App.Product);
        var files = new List<WpdFileInfo>();
        // The default root is the first path's parent. It changes only when a folder scan
        // succeeds, so a run of loose files keeps it.
        string rootPath = Path.GetDirectoryName(_inputPaths[0]) ?? _inputPaths[0];
        int foldersScanned = 0;

        foreach (var inputPath in _inputPaths)
        {
            if (Directory.Exists(inputPath))
            {
                // Scans use CancellationToken.None, so Cancel has no effect until the conversion
                // passes begin. A scan that fails or has no root folder adds nothing and leaves
                // the root unchanged.
                var scanResult = await scanner.ScanAsync(inputPath, includeSubdirectories: true, cancellationToken: CancellationToken.None);
                if (scanResult.Success && scanResult.RootFolder != null)
                {
                    files.AddRange(scanner.GetSelectedFiles(scanResult.RootFolder));
                    // A scanned folder replaces the root used for relative output paths. With
                    // several folders the root is the deepest folder that holds them all.
                    rootPath = foldersScanned++ == 0 ? inputPath : CommonFolder(rootPath, inputPath);
                }
            }
            else if (File.Exists(inputPath))
            {
                // A loose file is wrapped by hand, marked selected, with its RelativePath being
                // just its file name.
                var fi = new FileInfo(inputPath);
                files.Add(new WpdFileInfo
                {
                    FileName = fi.Name,
                    FullPath = fi.FullName,
                    RelativePath = fi.Name,
                    Directory = fi.DirectoryName ?? "",
                    FileSize = fi.Length,
                    IsSelected = true
                });
            }
        }

        // With no files an error is shown and the controls reset. The trial trim below keeps the
        // first files in scan order; for example, 30 files with 12 trial conversions left leaves
        // 12.
        if (files.Count == 0)
        {
            ShowError(QuattroProConverter.App.Localization.Strings.Status_NoWpdFound);
            return;
        }

        // Trial limit
        if (status.State == LicenseState.Trial && files.Count > status.TrialFilesRemaining)
            files = files.Take(status.TrialFilesRemaining).ToList();

        _cts = new CancellationTokenSource();
        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
        // Progress spans all passes. With 10 files and 3 formats, totalSteps is 30; in pass fi = 1
        // the offset is 10, so 4 done reports 14 of 30, which is 46 percent after truncation.
        int totalSteps = files.Count * formats.Count;

        // Aggregate results across all format passes
        var aggregated = new ConversionResult();

        ProgressText.Text = string.Format(QuattroProConverter.App.Localization.Strings.Quick_ConvertingFilesFormat, files.Count, formats.Count);

        try
        {
            for (int fi = 0; fi < formats.Count; fi++)
            {
                var fmt = formats[fi];
                int passOffset = fi * files.Count;

                // Progress<T> posts its callback to the UI context captured here, so controls can
                // be set directly. passOffset is a local of each iteration, so every callback
                // keeps its own pass's offset.
                var progress = new Progress<ParallelConversionProgress>(p =>
                {
                    int completed = passOffset + p.CompletedCount;
                    int pct = totalSteps > 0 ? (int)(completed * 100.0 / totalSteps) : 0;
                    ConvertProgress.Value = pct;
                    var activity = string.IsNullOrEmpty(p.ActivityMessage) ? p.StatusMessage : p.ActivityMessage;
                    ProgressText.Text = string.Format(QuattroProConverter.App.Localization.Strings.Quick_ProgressFormat, activity, completed, totalSteps, pct);
                });

                // If the target resolves to the root folder (ignoring case), outputs go beside the
                // sources and no output folder is passed. Otherwise the tree under rootPath is
                // mirrored into _outputDir.
                var effectiveOutDir = _outputDir ?? rootPath;
                bool isInPlace = string.Equals(Path.GetFullPath(effectiveOutDir), Path.GetFullPath(rootPath), StringComparison.OrdinalIgnoreCase);
                var outputMode = isInPlace
                    ? OutputMode.InPlaceAlongside
                    : OutputMode.MirrorStructure;
                string? outputDir = isInPlace ? null : _outputDir;
                var result = await _conversionService.ConvertParallelAsync(
                    files, fmt, outputMode, outputDir, rootPath, true,
                    progress: progress, cancellationToken: _cts.Token);

                // Accumulate
                foreach (var s in result.SuccessfulFiles) aggregated.SuccessfulFiles.Add(s);
                foreach (var f in result.FailedFiles) aggregated.FailedFiles.Add(f);
                foreach (var sk in result.SkippedFiles) aggregated.SkippedFiles.Add(sk);

                // Record conversions on first pass only (avoid double-counting)
                if (fi == 0 && status.State == LicenseState.Trial && result.SuccessCount > 0)
                    App.LicenseManager.RecordConversions(result.SuccessCount);
            }
        }
        catch (OperationCanceledException)
        {
            // Cancelling skips the history record and completion panel. Trial conversions already
            // recorded after the first pass stay counted.
            ShowError(QuattroProConverter.App.Localization.Strings.Quick_Cancelled);
            return;
        }

        stopwatch.Stop();
        // The header is refreshed because the trial allowance may have dropped.
        UpdateLicenseStatus();

        // Snapshot the translog before persisting session.
        var logPath = ConversionHistory.SnapshotLogFile(
            ConversionService.GetLogFilePath(App.Product), App.Product);
        // The save is started and discarded rather than awaited, so the completion panel appears
        // without waiting for it.
        _ = ConversionHistory.SaveSessionAsync(new ConversionSession
        {
            Date = DateTime.Now,
            Formats = formatNames,
            TotalFiles = aggregated.TotalCount,
            SuccessCount = aggregated.SuccessCount,
            FailedCount = aggregated.FailureCount,
            SkippedCount = aggregated.SkippedCount,
            ElapsedSeconds = stopwatch.Elapsed.TotalSeconds,
            TotalInputBytes = aggregated.TotalInputSize,
            TotalOutputBytes = aggregated.TotalOutputSize,
            LogFilePath = logPath
        }, App.Product);

        ConvertProgress.Value = 100;
        ProgressPanel.Visibility = Visibility.Collapsed;
        CancelButton.Visibility = Visibility.Collapsed;
        // Convert is hidden, not re-enabled, so after a finished run the window offers only Open
        // Folder and Close.
        ConvertButton.Visibility = Visibility.Collapsed;
        CompletionPanel.Visibility = Visibility.Visible;
        OpenFolderButton.Visibility = Visibility.Visible;
        CloseButton.Visibility = Visibility.Visible;

        if (aggregated.FailureCount == 0)
        {
            CompletionText.Text = QuattroProConverter.App.Localization.Strings.Quick_Complete;
            CompletionText.Foreground = (Brush)FindResource("SuccessBrush");
        }
        else
        {
            CompletionText.Text = QuattroProConverter.App.Localization.Strings.Quick_FinishedErrors;
            CompletionText.Foreground = (Brush)FindResource("WarningBrush");
        }

        // Format names are upper-cased for display, e.g. "XLSX, PDF".
        var formatsText = string.Join(", ", formatNames.Select(f => f.ToUpper()));
        CompletionDetails.Text = string.Format(QuattroProConverter.App.Localization.Strings.Status_ConversionSummary,
            aggregated.SuccessCount, aggregated.FailureCount, formatsText, stopwatch.Elapsed.TotalSeconds);

        // App picks the library root from the output folder and scan root, and it is passed with
        // the merged results to CompletionDialog.
        var libraryRoot = App.ResolveLibraryIndexRoot(_outputDir, rootPath);
        CompletionDialog.RememberResultAndRefreshRecents(this, aggregated, stopwatch.Elapsed, libraryRoot);
    }

    /// <summary>
    /// Restores the idle state that Convert_Click set before scanning.
    /// </summary>
    private void ShowError(string message)
    {
        ProgressPanel.Visibility = Visibility.Collapsed;
        ConvertButton.IsEnabled = true;
        CancelButton.Visibility = Visibility.Collapsed;
        StyledMessageBox.Show(message, QuattroProConverter.App.Localization.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error, this);
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        // Only the conversion passes observe this token, since the scans run with none.
        _cts?.Cancel();
    }

    private void OpenFolder_Click(object sender, RoutedEventArgs e)
    {
        // Opens the folder through the shell, and does nothing if the folder is unset or missing.
        if (!string.IsNullOrEmpty(_outputDir) && Directory.Exists(_outputDir))
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = _outputDir,
                UseShellExecute = true
            });
        }
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Uses 1024-based units with one decimal in the current culture: 1536 gives "1.5 KB", 1048576
    /// gives "1.0 MB", 1023 gives "1023 B".
    /// </summary>
    private static string FormatSize(long bytes) => bytes switch
    {
        >= 1_048_576 => $"{bytes / 1_048_576.0:F1} MB",
        >= 1024 => $"{bytes / 1024.0:F1} KB",
        _ => $"{bytes} B"
    };

    /// <summary>The deepest folder that holds both folders: C:\a for C:\a\b and C:\a\c.</summary>
    private static string CommonFolder(string a, string b)
    {
        string relative;
        // The loop climbs from a until b is reachable without "..". For C:\x\y\z and C:\x\w,
        // "..\..\w" climbs to C:\x\y, then "..\w" climbs to C:\x, where "w" ends the loop. A
        // rooted relative path means a different drive; climbing stops at a root with no parent
        // and returns that root.
        while ((relative = Path.GetRelativePath(a, b)).StartsWith("..", StringComparison.Ordinal) || Path.IsPathRooted(relative))
        {
            if (Path.GetDirectoryName(a) is not { } parent) break;
            a = parent;
        }
        return a;
    }
}
