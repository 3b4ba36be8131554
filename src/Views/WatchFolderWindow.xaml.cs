/*
 * Watches one folder and converts each batch of detected files into every checked output format.
 * On Loaded, InitAsync starts the conversion engine and restarts the watch if it was on when
 * settings were last saved. Watch-service events are marshalled onto the Dispatcher before they
 * touch controls. FilesDetected starts ConvertDetectedFiles, which converts each file once per
 * format, records trial usage, indexes outputs and saves a history session. SaveSettings writes
 * back the path boxes, the format checkboxes and the on/off state whenever watching starts or
 * stops, or a format changes after initialization.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using QuattroProConverter.App.Localization;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Services;

namespace QuattroProConverter.App.Views;

public partial class WatchFolderWindow : Window
{
    /// <summary>
    /// True only after the engine initialized in InitAsync. It gates conversions and the saving of
    /// settings on checkbox changes.
    /// </summary>
    private bool _isInitialized;
    private readonly WatchFolderService _watchService = new(App.Product);
    private readonly ConversionService _conversionService = new(App.Product);
    /// <summary>
    /// Set while WatchFormat_CheckChanged re-checks a box itself, so the event that change raises
    /// returns at once instead of re-entering.
    /// </summary>
    private bool _suppressFormatCheck;

    public WatchFolderWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        // Engine start-up and the watch's auto-start wait for Loaded, after LoadSettings has
        // filled the path boxes in the constructor.
        Loaded += async (_, _) => await InitAsync();
        Closing += (_, _) => _watchService.Dispose();

        _watchService.StatusChanged += (_, _) =>
        {
            // The event can be raised off the UI thread, so the status text is only changed on the
            // Dispatcher thread; Invoke waits for that change.
            if (Dispatcher.CheckAccess())
            {
                ShowWatchState();
            }
            else
            {
                Dispatcher.Invoke(ShowWatchState);
            }
        };

        _watchService.FilesDetected += async (_, files) =>
        {
            // ConvertDetectedFiles is async void, so this InvokeAsync completes when the
            // conversion reaches its first await, not when all files are done.
            await Dispatcher.InvokeAsync(() =>
            {
                StatusText.Text = files.Count == 1
                    ? Strings.Watch_DetectedOne
                    : string.Format(Strings.Watch_DetectedManyFormat, files.Count);
                ConvertDetectedFiles(files);
            });
        };

        LoadSettings();
    }

    private async Task InitAsync()
    {
        // A false result leaves _isInitialized false, so ConvertDetectedFiles ignores detected
        // files even though the watch may still start below.
        _isInitialized = await _conversionService.InitializeAsync();
        if (!_isInitialized)
        {
            AppendLog(Strings.Watch_LogEngineMissing);
        }
        else
        {
            AppendLog(Strings.Watch_LogReady);
        }

        // Auto-start uses the flag that SaveSettings copies from IsWatching, so a window closed
        // while watching resumes watching the next time it opens.
        if (Settings.Default.WatchFolderEnabled && !string.IsNullOrEmpty(WatchPathBox.Text))
        {
            StartWatching();
        }
    }

    private void LoadSettings()
    {
        WatchPathBox.Text = Settings.Default.WatchFolderPath;
        OutputPathBox.Text = Settings.Default.WatchFolderOutputDir;

        // A null setting falls back to Xlsx. Entries are trimmed and compared case-sensitively, so
        // "Xlsx, pdf" checks only Xlsx. An empty string checks nothing until
        // EnsureAtLeastOneFormatSelected checks Xlsx.
        var formats = (Settings.Default.LastOutputFormats ?? "Xlsx")
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        WatchXlsx.IsChecked = formats.Contains("Xlsx");
        WatchPdf.IsChecked = formats.Contains("Pdf");
        WatchHtml.IsChecked = formats.Contains("Html");
        WatchMd.IsChecked = formats.Contains("Markdown");
        WatchCsv.IsChecked = formats.Contains("Csv");
        WatchXls.IsChecked = formats.Contains("Xls");
        EnsureAtLeastOneFormatSelected();
        UpdateWatchFormatLabel();
    }

    private void SaveSettings()
    {
        Settings.Default.WatchFolderPath = WatchPathBox.Text;
        Settings.Default.WatchFolderOutputDir = OutputPathBox.Text;
        Settings.Default.WatchFolderEnabled = _watchService.IsWatching;
        // Stored as enum names joined by commas, such as "Xlsx,Pdf", which are the names
        // LoadSettings looks for. GetSelectedFormats never yields an empty list here.
        Settings.Default.LastOutputFormats = string.Join(",",
            GetSelectedFormats().Select(f => f.ToString()));
        Settings.Default.Save();
    }

    /// <summary>
    /// Reads the six checkboxes in a fixed order. The null-conditional checks count a checkbox
    /// field that is not yet assigned as unchecked.
    /// </summary>
    private List<OutputFormat> GetCheckedFormats()
    {
        var list = new List<OutputFormat>();
        if (WatchXlsx?.IsChecked == true)
        {
            list.Add(OutputFormat.Xlsx);
        }

        if (WatchPdf?.IsChecked == true)
        {
            list.Add(OutputFormat.Pdf);
        }

        if (WatchHtml?.IsChecked == true)
        {
            list.Add(OutputFormat.Html);
        }

        if (WatchMd?.IsChecked == true)
        {
            list.Add(OutputFormat.Markdown);
        }

        if (WatchCsv?.IsChecked == true)
        {
            list.Add(OutputFormat.Csv);
        }

        if (WatchXls?.IsChecked == true)
        {
            list.Add(OutputFormat.Xls);
        }

        return list;
    }

    /// <summary>
    /// Same as GetCheckedFormats, but falls back to Xlsx alone when nothing is checked, so
    /// conversions and saved settings always have a format.
    /// </summary>
    private List<OutputFormat> GetSelectedFormats()
    {
        var selected = GetCheckedFormats();
        if (selected.Count == 0)
        {
            selected.Add(OutputFormat.Xlsx);
        }

        return selected;
    }

    private void EnsureAtLeastOneFormatSelected()
    {
        if (GetCheckedFormats().Count == 0)
        {
            WatchXlsx.IsChecked = true;
        }
    }

    private void UpdateWatchFormatLabel()
    {
        if (WatchFormatLabel == null)
        {
            return;
        }

        var validCount = GetCheckedFormats().Count;
        // Example: three boxes checked gives Watch_OutputFormatsSelectedFormat with 3. All six
        // uses the all-selected text, and zero falls to the default branch.
        WatchFormatLabel.Text = validCount switch
        {
            1 => Strings.Prod_Output_format_s_1_selected,
            6 => string.Format(Strings.Watch_OutputFormatsAllSelectedFormat, validCount),
            _ => string.Format(Strings.Watch_OutputFormatsSelectedFormat, validCount)
        };
    }

    private void WatchFormat_CheckChanged(object sender, RoutedEventArgs e)
    {
        if (_suppressFormatCheck)
        {
            return;
        }

        if (sender is System.Windows.Controls.Primitives.ToggleButton checkBox)
        {
            // Refuses to leave zero formats. Unchecking the last box re-checks it under
            // _suppressFormatCheck and returns without relabelling or saving.
            if (checkBox.IsChecked == false && GetCheckedFormats().Count == 0)
            {
                _suppressFormatCheck = true;
                checkBox.IsChecked = true;
                _suppressFormatCheck = false;
                return;
            }
        }

        UpdateWatchFormatLabel();

        if (_isInitialized)
        {
            SaveSettings();
        }
    }

    private void StartWatching()
    {
        var path = WatchPathBox.Text.Trim();
        if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
        {
            StyledMessageBox.Show(Strings.Watch_InvalidPath, Strings.Watch_InvalidPathTitle, MessageBoxButton.OK, MessageBoxImage.Warning, this);
            return;
        }

        try
        {
            _watchService.Start(path, false, false);
            StartStopButton.Content = Strings.Watch_StopWatching;
            AppendLog(string.Format(Strings.Watch_LogStartedFormat, path));
            SaveSettings();
        }
        catch (Exception ex)
        {
            AppendLog(string.Format(Strings.Watch_LogErrorFormat, ex.Message));
        }
    }

    private void StopWatching()
    {
        _watchService.Stop();
        StartStopButton.Content = Strings.Watch_Start;
        AppendLog(Strings.Watch_LogStopped);
        SaveSettings();
    }

    private void ShowWatchState()
    {
        StatusText.Text = _watchService.IsWatching && _watchService.WatchPath is { } watchPath
            ? string.Format(Strings.Watch_WatchingFormat, watchPath)
            : Strings.Watch_StoppedStatus;
    }

    /// <summary>
    /// async void because it is invoked as a fire-and-forget from the dispatcher. Exceptions per
    /// format are caught inside the loop; a file renamed, moved or deleted since it was detected
    /// is skipped.
    /// </summary>
    private async void ConvertDetectedFiles(List<string> filePaths)
    {
        if (!_isInitialized)
        {
            return;
        }

        // License status is read once, so its state applies to the whole batch. An expired trial
        // converts nothing and refreshes the owner's banner.
        var licenseStatus = App.LicenseManager.GetStatus();
        if (licenseStatus.State == WpdConverter.Core.Licensing.LicenseState.TrialExpired)
        {
            AppendLog(Strings.Watch_LogTrialExpired);
            UpdateOwnerTrialBanner();
            return;
        }

        var formats = GetSelectedFormats();
        var outputDir = string.IsNullOrWhiteSpace(OutputPathBox.Text)
            ? null
            : OutputPathBox.Text.Trim();
        // With an output folder, outputs mirror the structure under that folder; with a blank box,
        // they go alongside each source.
        var mode = outputDir != null
            ? OutputMode.MirrorStructure
            : OutputMode.InPlaceAlongside;

        var sw = System.Diagnostics.Stopwatch.StartNew();
        var aggregated = new ConversionResult();
        var completedFormats = new List<string>();

        foreach (var filePath in filePaths)
        {
            var info = new FileInfo(filePath);
            if (!info.Exists) continue;

            var file = new WpdFileInfo
            {
                FullPath = filePath,
                FileName = Path.GetFileName(filePath),
                RelativePath = Path.GetFileName(filePath),
                Directory = Path.GetDirectoryName(filePath) ?? string.Empty,
                FileSize = info.Length,
                IsSelected = true,
            };

            var isFirstFormat = true;
            foreach (var format in formats)
            {
                try
                {
                    AppendLog(string.Format(Strings.Watch_LogConvertingFormat, file.FileName, format));

                    // Each file and format pair is a separate single-file call, so two files in
                    // Xlsx and Pdf make four calls. Existing outputs are overwritten.
                    var batchResult = await _conversionService.ConvertParallelAsync(
                        new[] { file },
                        format,
                        mode,
                        selectedOutputFolder: outputDir,
                        sourceSelectionRoot: file.Directory,
                        maintainFolderStructure: true,
                        conflictResolution: ConflictResolution.Overwrite,
                        onFileSuccess: converted =>
                        {
                            App.TryEnqueueLibraryIndex(converted.OutputPath, App.ResolveLibraryIndexRoot(outputDir, file.Directory));
                        });

                    foreach (var ok in batchResult.SuccessfulFiles)
                    {
                        aggregated.SuccessfulFiles.Add(ok);
                    }

                    foreach (var fail in batchResult.FailedFiles)
                    {
                        aggregated.FailedFiles.Add(fail);
                    }

                    // A format is listed for the session once any call for it returns, even if
                    // that file failed.
                    if (!completedFormats.Contains(format.ToString()))
                    {
                        completedFormats.Add(format.ToString());
                    }

                    if (batchResult.SuccessCount > 0)
                    {
                        AppendLog("  " + string.Format(Strings.Watch_LogConvertedFormat, file.FileName, format));
                        // Trial usage is counted at most once per file, and only when the file's
                        // first selected format succeeds; a file that fails Xlsx but passes Pdf is
                        // not counted.
                        if (isFirstFormat && licenseStatus.State == WpdConverter.Core.Licensing.LicenseState.Trial)
                        {
                            App.LicenseManager.RecordConversions(1);
                            UpdateOwnerTrialBanner();
                        }
                    }
                    else
                    {
                        var failure = batchResult.FailedFiles.FirstOrDefault().error ?? Strings.Watch_UnknownError;
                        AppendLog("  " + string.Format(Strings.Watch_LogFailedFormat, file.FileName, failure));
                    }
                }
                catch (Exception ex)
                {
                    AppendLog("  " + string.Format(Strings.Watch_LogExceptionFormat, ex.Message));
                }

                // Cleared even after an exception, so the later formats of the same file never
                // record trial usage.
                isFirstFormat = false;
            }
        }

        sw.Stop();

        // Queued index entries from onFileSuccess are flushed once after all files. The root is
        // resolved from the output folder and the current watch path text.
        App.TryFlushLibraryIndexInBackground(
            folderHint: null,
            libraryIndexRoot: App.ResolveLibraryIndexRoot(outputDir, WatchPathBox.Text.Trim()));

        // A history session is written only when at least one conversion succeeded or failed. A
        // batch where every file was missing or every call threw writes none.
        if (aggregated.SuccessCount > 0 || aggregated.FailureCount > 0)
        {
            try
            {
                var snapped = ConversionHistory.SnapshotLogFile(ConversionService.GetLogFilePath(App.Product), App.Product);
                var session = new ConversionSession
                {
                    Date = System.DateTime.Now,
                    Formats = completedFormats,
                    TotalFiles = aggregated.TotalCount,
                    SuccessCount = aggregated.SuccessCount,
                    FailedCount = aggregated.FailureCount,
                    SkippedCount = aggregated.SkippedCount,
                    ElapsedSeconds = sw.Elapsed.TotalSeconds,
                    TotalInputBytes = aggregated.TotalInputSize,
                    TotalOutputBytes = aggregated.TotalOutputSize,
                    LogFilePath = snapped,
                };
                // The save is not awaited, so this catch does not see its errors; the catch covers
                // only the snapshot and the session setup.
                _ = ConversionHistory.SaveSessionAsync(session, App.Product);
            }
            catch
            {
                // ignore; best-effort
            }
        }

        // The recents refresh is rooted from the first detected file's non-blank folder, unlike
        // the flush above, which uses the watch path box.
        var folderForLibraryRefresh = filePaths.Select(Path.GetDirectoryName).FirstOrDefault(d => !string.IsNullOrWhiteSpace(d));
        var libraryIndexRoot = App.ResolveLibraryIndexRoot(outputDir, folderForLibraryRefresh);
        CompletionDialog.RememberResultAndRefreshRecents(
            this,
            aggregated,
            sw.Elapsed,
            libraryIndexRoot);
    }

    private void AppendLog(string message)
    {
        // Each message becomes a timestamped line appended to the whole log text, and the view
        // then scrolls to the newest line. It must run on the UI thread.
        var ts = DateTime.Now.ToString("HH:mm:ss");
        LogText.Text += $"[{ts}] {message}\n";
        LogScrollViewer?.ScrollToEnd();
    }

    private void UpdateOwnerTrialBanner()
    {
        // Only a MainWindow owner has a trial banner. Errors from refreshing it are swallowed so
        // they cannot stop a conversion batch.
        if (Owner is MainWindow owner)
        {
            try
            {
                owner.UpdateTrialBanner();
            }
            catch
            {
            }
        }
    }

    private void StartStop_Click(object sender, RoutedEventArgs e)
    {
        if (_watchService.IsWatching)
        {
            StopWatching();
        }
        else
        {
            StartWatching();
        }
    }

    private void BrowseWatch_Click(object sender, RoutedEventArgs e)
    {
        var dlg = new FolderBrowserWindow(WatchPathBox.Text)
        {
            Owner = this
        };
        dlg.ConfigureForWatchFolder();
        // A cancelled or empty choice leaves the box unchanged. A new path takes effect only when
        // watching is next started, because StartWatching reads the box.
        if (dlg.ShowDialog() == true && !string.IsNullOrEmpty(dlg.SelectedPath))
        {
            WatchPathBox.Text = dlg.SelectedPath;
        }
    }

    private void BrowseOutput_Click(object sender, RoutedEventArgs e)
    {
        var dlg = new FolderBrowserWindow(OutputPathBox.Text)
        {
            Owner = this
        };
        dlg.ConfigureForOutputFolder();
        if (dlg.ShowDialog() == true && !string.IsNullOrEmpty(dlg.SelectedPath))
        {
            OutputPathBox.Text = dlg.SelectedPath;
        }
    }

    private void Close_Click(object sender, RoutedEventArgs e) => Close();
}
