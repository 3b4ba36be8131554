/*
 * Drives the converter's main window: it builds a tree of source files from folder scans, picked
 * files and drag-and-drop, keeps output options in step with saved settings and presets, and runs
 * conversions through ConversionService one format pass at a time while updating progress bars and
 * charts. _rootFolder holds the shared selection; loaders replace it or merge into it, then
 * RefreshFileSelectionSummary and PopulateTreeView redraw from it. LoadSavedSettings runs once
 * from Loaded and sets _settingsLoaded, after which format changes are written straight to
 * Settings.Default. License state picks the purchase buttons and banners and caps how many files a
 * trial run converts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Licensing;
using WpdConverter.Core.Metadata;
using WpdConverter.Core.Services;
using WpdConverter.Core.Models;
using PmdConverter.Purchasing;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Views
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Scans folders into WpdFolderInfo trees for App.Product. Convert_Click also uses it to
        /// flatten the tree into the files the user left checked.
        /// </summary>
        private readonly DirectoryScanner _scanner;
        /// <summary>
        /// Runs the conversions. InitializeAsync is awaited on load and again before a run starts,
        /// and a false result is treated as the conversion engine being unavailable.
        /// </summary>
        private readonly ConversionService _conversionService;
        /// <summary>
        /// Current selection tree; null means nothing is loaded. The Convert button, previews,
        /// stacked collapse and search all read it, and the add paths either append to it or wrap
        /// it in a virtual root.
        /// </summary>
        private WpdFolderInfo? _rootFolder;
        /// <summary>
        /// Source for the running conversion: created just before the work starts, cancelled by
        /// Cancel_Click, and disposed and cleared in Convert_Click's finally block.
        /// </summary>
        private CancellationTokenSource? _cancellationTokenSource;
        /// <summary>
        /// Source for the scan currently shown in the overlay. ShowScanningIndicator cancels and
        /// replaces it, and HideScanningIndicator compares tokens so a superseded scan cannot tear
        /// down the newer scan's overlay.
        /// </summary>
        private CancellationTokenSource? _scanCancellationTokenSource;
        /// <summary>
        /// Set only when the update check reports a newer version; UpdateDownload_Click does
        /// nothing while it is null or empty.
        /// </summary>
        private string? _updateDownloadUrl;
        /// <summary>
        /// Set while code changes several format boxes in a row, so Format_CheckChanged neither
        /// re-checks a box nor persists a half-applied set between the individual changes.
        /// </summary>
        private bool _suppressFormatCheck;

        /// <summary>
        /// Scanner progress messages that start with this exact text (ordinal comparison) are
        /// rewritten by LocalizeScanProgress into the localized format; any other message is shown
        /// unchanged.
        /// </summary>
        private const string CoreScanProgressPrefix = "Scanning: ";

        /// <summary>
        /// At most one tour is kept; ShowOnboardingTour disposes the previous one before creating a
        /// new one.
        /// </summary>
        private ConverterUiTour? _uiTour;
        /// <summary>
        /// Stays false until LoadSavedSettings finishes, so the format handlers do not write
        /// LastOutputFormats back while the saved formats are being restored.
        /// </summary>
        private bool _settingsLoaded;

        /// <summary>
        /// The three source/output arrangements, each with its own set of slot controls.
        /// ApplyLayout stores the member name in Settings.LayoutMode and LoadSavedSettings matches
        /// it against the literals "Columns" and "Split", so renaming a member changes which saved
        /// layouts are recognised.
        /// </summary>
        private enum LayoutKind
        {
            Stacked,
            Columns,
            Split
        }

        /// <summary>
        /// Layout currently mounted; it starts as Stacked and is overwritten from settings before
        /// the first ApplyLayout.
        /// </summary>
        private LayoutKind _layoutMode = LayoutKind.Stacked;
        /// <summary>
        /// In Stacked layout with files loaded, the source card collapses to a slim bar unless this
        /// is true, meaning the user expanded it.
        /// </summary>
        private bool _sourceExpanded;

        /// <summary>
        /// Last chart data reported during a run, replayed into ProgressCharts when the charts are
        /// expanded mid-run; cleared at the start and end of each conversion.
        /// </summary>
        private ConversionChartSnapshot? _latestChartSnapshot;
        /// <summary>
        /// True while a conversion runs. It blocks a second run, the purchase and license actions,
        /// and SetIdleStatus, so idle messages cannot replace live progress text.
        /// </summary>
        private bool _isConversionRunning;
        /// <summary>
        /// Lifetime success count read when a run starts; the live footer total is this value plus
        /// the run's successful jobs so far.
        /// </summary>
        private long _lifetimeTotalAtConversionStart;
        /// <summary>
        /// Whether the library recents card was visible before the progress dashboard hid it, so
        /// ExitProgressDashboardLayout knows to bring it back.
        /// </summary>
        private bool _libraryRecentsWasVisible;

        /// <summary>
        /// Rows built by RefreshLibraryRecents; ApplyLibraryRecentsLayout shows a width-dependent
        /// prefix of this list.
        /// </summary>
        private List<RecentLibraryRow> _libraryRecentRows = new List<RecentLibraryRow>();
        /// <summary>
        /// Column count and visible-row count last applied to the recents list. -1 makes the next
        /// ApplyLibraryRecentsLayout rebuild the list even if the computed values happen to match.
        /// </summary>
        private int _libraryRecentColumns = -1;
        private int _libraryRecentVisible = -1;

        /// <summary>
        /// Path handed in before the window loads. On Loaded it is scanned as a folder or loaded as
        /// a single file, but only when the conversion engine was found; otherwise onboarding is
        /// tried instead.
        /// </summary>
        public string? StartupPath { get; set; }

        /// <summary>
        /// Wires window placement and title-bar theming straight after InitializeComponent, creates
        /// the scanner and conversion service for App.Product, and leaves the asynchronous start-up
        /// work to MainWindow_Loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            AttachWindowPlacement();
            App.HookTitleBarTheme(this);

            _scanner = new DirectoryScanner(App.Product);
            _conversionService = new ConversionService(App.Product);

            Loaded += MainWindow_Loaded;

            // The conflict panel depends on two controls, so checking or unchecking either of them
            // re-evaluates its visibility.
            ModeMirror.Checked += (_, __) => UpdateConflictResolutionVisibility();
            ModeMirror.Unchecked += (_, __) => UpdateConflictResolutionVisibility();
            KeepFolderStructureCheckBox.Checked += (_, __) => UpdateConflictResolutionVisibility();
            KeepFolderStructureCheckBox.Unchecked += (_, __) => UpdateConflictResolutionVisibility();
        }

        /// <summary>
        /// Restores saved bounds through WindowPlacement.TryLoad and, when WindowPlacement hands
        /// back a new placement, writes each field to settings and saves. The window state is
        /// stored as the string "Maximized" or "Normal".
        /// </summary>
        private void AttachWindowPlacement()
        {
            WindowPlacement.Attach(this,
                () => WindowPlacement.TryLoad(
                    Settings.Default.WindowLeft,
                    Settings.Default.WindowTop,
                    Settings.Default.WindowWidth,
                    Settings.Default.WindowHeight,
                    Settings.Default.WindowState),
                placement =>
                {
                    Settings.Default.WindowLeft = placement.Left;
                    Settings.Default.WindowTop = placement.Top;
                    Settings.Default.WindowWidth = placement.Width;
                    Settings.Default.WindowHeight = placement.Height;
                    Settings.Default.WindowState = placement.Maximized ? "Maximized" : "Normal";
                    Settings.Default.Save();
                });
        }

        /// <summary>
        /// The panel shows only when Mirror mode is checked and KeepFolderStructure is explicitly
        /// unchecked; an indeterminate (null) checkbox does not equal false, so it keeps the panel
        /// hidden.
        /// </summary>
        private void UpdateConflictResolutionVisibility()
        {
            var show = ModeMirror.IsChecked == true && KeepFolderStructureCheckBox.IsChecked == false;
            ConflictResolutionPanel.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Re-parents a section into a slot. A WPF element can have only one logical parent, so it
        /// is first detached from whatever holds it: a content control, a panel, or a border or
        /// other decorator (Border matches its own case first; both clear Child). A parent of any
        /// other type is left as is. Nothing happens when either argument is null or the section
        /// already sits in the target.
        /// </summary>
        private static void MoveSection(FrameworkElement section, ContentControl target)
        {
            if (section == null || target == null || ReferenceEquals(target.Content, section))
                return;

            switch (section.Parent)
            {
                case ContentControl slot:
                    slot.Content = null;
                    break;
                case Panel panel:
                    panel.Children.Remove(section);
                    break;
                case Border border:
                    border.Child = null;
                    break;
                case Decorator decorator:
                    decorator.Child = null;
                    break;
            }

            target.Content = section;
        }

        /// <summary>
        /// Uses the source section alone as the marker: a layout counts as mounted when its source
        /// slot holds SecSource. Any other value reports false.
        /// </summary>
        private bool IsLayoutMounted(LayoutKind mode) => mode switch
        {
            LayoutKind.Stacked => ReferenceEquals(SlotStkSource?.Content, SecSource),
            LayoutKind.Columns => ReferenceEquals(SlotColSource?.Content, SecSource),
            LayoutKind.Split => ReferenceEquals(SlotSplSource?.Content, SecSource),
            _ => false
        };

        /// <summary>
        /// Switches layouts by re-parenting the four shared sections into the chosen layout's
        /// slots. Nothing happens while SectionStash is null. Re-applying a mode that is already
        /// mounted only refreshes button styling and the stacked collapse, without rewriting
        /// settings.
        /// </summary>
        private void ApplyLayout(LayoutKind mode)
        {
            if (SectionStash == null) return;

            if (_layoutMode == mode && IsLayoutMounted(mode))
            {
                UpdateLayoutButtons();
                UpdateStackedCollapse();
                return;
            }

            _layoutMode = mode;

            LayoutStacked.Visibility = mode == LayoutKind.Stacked ? Visibility.Visible : Visibility.Collapsed;
            LayoutColumns.Visibility = mode == LayoutKind.Columns ? Visibility.Visible : Visibility.Collapsed;
            LayoutSplit.Visibility = mode == LayoutKind.Split ? Visibility.Visible : Visibility.Collapsed;

            // The file tree is collapsed while sections move, and its previous visibility is put
            // back in the finally block, so it is restored even when a move throws.
            var treeVisibility = FileTreeView.Visibility;
            FileTreeView.Visibility = Visibility.Collapsed;

            try
            {
                // Each section goes to its own slot and MoveSection detaches it first, so the four
                // moves in a case do not depend on one another; Columns just lists Output before
                // Summary.
                switch (mode)
                {
                    case LayoutKind.Stacked:
                        MoveSection(SecSource, SlotStkSource);
                        MoveSection(DropZone, SlotStkSummary);
                        MoveSection(SecFiles, SlotStkFiles);
                        MoveSection(SecOutput, SlotStkOutput);
                        break;
                    case LayoutKind.Columns:
                        MoveSection(SecSource, SlotColSource);
                        MoveSection(SecOutput, SlotColOutput);
                        MoveSection(DropZone, SlotColSummary);
                        MoveSection(SecFiles, SlotColFiles);
                        break;
                    case LayoutKind.Split:
                        MoveSection(SecSource, SlotSplSource);
                        MoveSection(DropZone, SlotSplSummary);
                        MoveSection(SecFiles, SlotSplFiles);
                        MoveSection(SecOutput, SlotSplOutput);
                        break;
                    default:
                        // Reachable only through a cast of an undefined value; the three named
                        // members are handled above.
                        throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
                }
            }
            finally
            {
                FileTreeView.Visibility = treeVisibility;
            }

            UpdateLayoutButtons();
            UpdateStackedCollapse();
            // Reached only when the layout actually changed; the member name is stored here and
            // parsed back by LoadSavedSettings.
            Settings.Default.LayoutMode = mode.ToString();
            Settings.Default.Save();
        }

        /// <summary>
        /// Highlights the active layout button with AccentBrush (SteelBlue when that resource is
        /// absent) and white text; inactive buttons get a transparent background and
        /// TextSecondaryBrush. The brushes are looked up on each call, so calling it again after a
        /// theme switch picks up the new colours.
        /// </summary>
        private void UpdateLayoutButtons()
        {
            var accentBrush = TryFindResource("AccentBrush") as Brush;
            var mutedBrush = TryFindResource("TextSecondaryBrush") as Brush;
            static void Style(Button? button, bool active, Brush? accent, Brush? muted)
            {
                if (button == null) return;
                button.Background = active ? accent ?? Brushes.SteelBlue : Brushes.Transparent;
                button.Foreground = active ? Brushes.White : muted;
            }
            Style(BtnLayoutStacked, _layoutMode == LayoutKind.Stacked, accentBrush, mutedBrush);
            Style(BtnLayoutColumns, _layoutMode == LayoutKind.Columns, accentBrush, mutedBrush);
            Style(BtnLayoutSplit, _layoutMode == LayoutKind.Split, accentBrush, mutedBrush);
        }

        /// <summary>
        /// Chooses between the slim summary bar and the full source card in Stacked layout. The bar
        /// shows when files are loaded and the card is not expanded; the collapse link shows only
        /// in the expanded state. Example: Stacked, 12 files, not expanded gives the bar with the
        /// selected-files text filled with 12 and the card hidden; any other layout shows the card.
        /// </summary>
        private void UpdateStackedCollapse()
        {
            var hasFiles = _rootFolder != null && CountFilesInFolder(_rootFolder) > 0;
            var show = _layoutMode == LayoutKind.Stacked && hasFiles && !_sourceExpanded;

            // Returns before changing anything when these elements are not available; the file
            // count computed above has no side effects.
            if (StackedSlimBar == null || StackedSourceCard == null) return;

            StackedSlimBar.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            StackedSourceCard.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
            if (StackedCollapseLink != null)
                StackedCollapseLink.Visibility = _layoutMode == LayoutKind.Stacked && hasFiles && _sourceExpanded
                    ? Visibility.Visible
                    : Visibility.Collapsed;

            if (show && _rootFolder != null)
                StackedSlimText.Text = string.Format(Strings.Main_FilesSelectedFormat, CountFilesInFolder(_rootFolder));
        }

        /// <summary>
        /// Expanding from the slim bar keeps the full card visible until the collapse link is
        /// clicked or a conversion starts.
        /// </summary>
        private void StackedSlimBar_Click(object sender, MouseButtonEventArgs e)
        {
            _sourceExpanded = true;
            UpdateStackedCollapse();
        }

        private void StackedCollapseLink_Click(object sender, MouseButtonEventArgs e)
        {
            _sourceExpanded = false;
            UpdateStackedCollapse();
        }

        /// <summary>
        /// With nothing loaded the expanded flag is reset, so the next load in Stacked layout
        /// starts collapsed to the slim bar.
        /// </summary>
        private void LayoutStacked_Click(object sender, RoutedEventArgs e)
        {
            if (_rootFolder == null || CountFilesInFolder(_rootFolder) == 0)
                _sourceExpanded = false;

            ApplyLayout(LayoutKind.Stacked);
        }

        private void LayoutColumns_Click(object sender, RoutedEventArgs e) => ApplyLayout(LayoutKind.Columns);

        private void LayoutSplit_Click(object sender, RoutedEventArgs e) => ApplyLayout(LayoutKind.Split);

        /// <summary>
        /// Start-up sequence. Purchase UI, banners, recents, lifetime total and theme text are set
        /// first; then the engine is initialised and the status reflects whether it was found.
        /// Saved settings are applied next, the update check runs in the background, and finally
        /// the startup path is opened or onboarding offered.
        /// </summary>
        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // ConfigureAwait(true) keeps the rest of the handler on the UI thread, which all the
            // following control updates need.
            await PurchaseFlow.ApplyPurchaseUiAsync(BuyLicenseButton, EnterLicenseKeyButton).ConfigureAwait(true);
            if (BuyPlusLicenseButton != null)
                BuyPlusLicenseButton.Content = PurchaseFlow.PlusUpgradeButtonTextForEntitlement(App.HasStandardEntitlement);
            UpdateTrialBanner();
            RefreshLibraryRecents();
            RefreshLifetimeTotalDisplay();
            UpdateThemeButton();

            // False means the conversion engine is unavailable; the status says so, and the
            // startup path below is then not opened.
            var libreOfficeFound = await _conversionService.InitializeAsync();
            if (!libreOfficeFound)
                SetIdleStatus(Strings.Msg_EngineMissing);
            else
                SetIdleStatus(Strings.Main_Ready);

            LoadSavedSettings();

            // Fire-and-forget: the task is discarded and CheckForUpdatesAsync swallows its own
            // exceptions.
            if (Settings.Default.CheckForUpdates)
                _ = CheckForUpdatesAsync();

            // Handle startup path
            if (!string.IsNullOrEmpty(StartupPath) && libreOfficeFound)
            {
                // A path that is neither an existing folder nor an existing file is ignored, and
                // no onboarding is shown in that case.
                if (Directory.Exists(StartupPath))
                    ScanDirectory(StartupPath);
                else if (File.Exists(StartupPath))
                    LoadSingleFile(StartupPath);
            }
            else
            {
                // Reached when there is no startup path, and also when the engine is missing even
                // though a startup path was given.
                await TryShowOnboardingAsync();
            }
        }

        /// <summary>
        /// Decides whether first-run onboarding is due. A user who already has any saved source,
        /// output, quick-output, preset or watch folder setting is treated as returning: the
        /// completed flag is written and saved, so later checks stop at the first test. Example:
        /// only LastOutputDirectory set gives false and stores OnboardingCompleted = true.
        /// </summary>
        private static bool ShouldShowOnboarding()
        {
            if (Settings.Default.OnboardingCompleted)
                return false;

            var hasSavedStep =
                !string.IsNullOrWhiteSpace(Settings.Default.LastSourceDirectory) ||
                !string.IsNullOrWhiteSpace(Settings.Default.LastOutputDirectory) ||
                !string.IsNullOrWhiteSpace(Settings.Default.LastQuickOutputDir) ||
                !string.IsNullOrWhiteSpace(Settings.Default.LastPresetName) ||
                !string.IsNullOrWhiteSpace(Settings.Default.WatchFolderPath);

            if (hasSavedStep)
            {
                Settings.Default.OnboardingCompleted = true;
                Settings.Default.Save();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the first-run check; the About window's restart request calls
        /// ShowOnboardingAsync directly and bypasses it.
        /// </summary>
        private async Task TryShowOnboardingAsync()
        {
            if (!ShouldShowOnboarding())
                return;

            await ShowOnboardingAsync();
        }

        /// <summary>
        /// Task-returning wrapper around the synchronous tour start; it returns an already
        /// completed task.
        /// </summary>
        private Task ShowOnboardingAsync()
        {
            ShowOnboardingTour();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the tour's localized button and label text and six steps, each pointing at the
        /// controls it highlights, then starts it. The onFinish callback is where
        /// OnboardingCompleted gets stored.
        /// </summary>
        private void ShowOnboardingTour()
        {
            _uiTour?.Dispose();
            var chrome = new ConverterUiTour.ChromeText(
                StepFormat: Strings.Onboarding_StepFormat,
                Skip: Strings.Skip,
                Back: Strings.Back,
                Next: Strings.Next,
                Done: Strings.Done,
                LabelKeepBoth: Strings.Tour_GraphicKeepBoth,
                LabelReplace: Strings.Tour_GraphicReplace,
                LabelKeepFolders: Strings.Tour_GraphicKeepFolders);
            _uiTour = new ConverterUiTour(this, chrome, new[]
            {
                new ConverterUiTour.Step(Strings.Tour_WelcomeTitle, Strings.Tour_WelcomeBody),
                new ConverterUiTour.Step(Strings.Tour_DropTitle, Strings.Tour_DropBody, BrowseSourceButtons, DropZone),
                new ConverterUiTour.Step(Strings.Tour_FilesTitle, Strings.Tour_FilesBody, SecFiles) { PlaceAbove = true },
                new ConverterUiTour.Step(Strings.Tour_FormatsTitle, Strings.Tour_FormatsBody, FormatPanel),
                new ConverterUiTour.Step(Strings.Tour_DestinationTitle, Strings.Tour_DestinationBody, ModeAlongside, ModeReplace, ModeMirror)
                {
                    ShowDestinationGraphic = true,
                    PlaceAbove = true
                },
                new ConverterUiTour.Step(Strings.Tour_ConvertTitle, Strings.Tour_ConvertBody, ConvertButtonRing) { PlaceAbove = true }
            }, onFinish: () =>
            {
                Settings.Default.OnboardingCompleted = true;
                Settings.Default.Save();
            });
            _uiTour.Start();
        }

        /// <summary>
        /// Queries the configured update URL with a fixed client name. When a newer version exists
        /// the download URL is kept and the banner shows the latest and current versions; any
        /// failure leaves the window unchanged.
        /// </summary>
        private async Task CheckForUpdatesAsync()
        {
            try
            {
                var info = await UpdateChecker.CheckForUpdateAsync(
                    Settings.Default.UpdateCheckUrl,
                    "QuattroProConverter-UpdateCheck");

                if (info.IsUpdateAvailable)
                {
                    _updateDownloadUrl = info.DownloadUrl;
                    UpdateBannerText.Text = string.Format(Strings.Main_UpdateBannerFormat,
                        info.LatestVersion, info.CurrentVersion);
                    UpdateBanner.Visibility = Visibility.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the download URL through the shell so the default handler is used; a failure to
        /// launch is ignored.
        /// </summary>
        private void UpdateDownload_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(_updateDownloadUrl))
            {
                try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = _updateDownloadUrl, UseShellExecute = true }); }
                catch { }
            }
        }

        private void DismissUpdate_Click(object sender, RoutedEventArgs e)
        {
            UpdateBanner.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Pushes saved settings into the controls. It runs once from Loaded and ends by setting
        /// _settingsLoaded.
        /// </summary>
        private void LoadSavedSettings()
        {
            if (!string.IsNullOrEmpty(Settings.Default.LastOutputDirectory))
                OutputPathTextBox.Text = Settings.Default.LastOutputDirectory;

            var savedFormats = Settings.Default.LastOutputFormats;
            if (!string.IsNullOrEmpty(savedFormats))
            {
                // Formats are stored as comma-separated OutputFormat names. Entries are trimmed
                // and compared case-sensitively, so "Pdf, Csv" checks PDF and CSV, while "pdf"
                // matches no checkbox.
                var formats = savedFormats.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                FormatXlsx.IsChecked = formats.Contains("Xlsx");
                FormatPdf.IsChecked = formats.Contains("Pdf");
                FormatHtml.IsChecked = formats.Contains("Html");
                FormatMarkdown.IsChecked = formats.Contains("Markdown");
                FormatCsv.IsChecked = formats.Contains("Csv");
                FormatXls.IsChecked = formats.Contains("Xls");
                // True only when every entry is empty after trimming, for example ",,".
                if (!formats.Any())
                    FormatXlsx.IsChecked = true;
            }
            else
            {
                FormatXlsx.IsChecked = true;
            }
            // Guarantees at least one checked format whatever the saved string held.
            EnsureAtLeastOneFormatSelected();
            UpdateFormatLabel();

            // Mode and conflict strings are the OutputMode and ConflictResolution member names
            // written by SaveCurrentSettings; an unrecognised or empty value falls back to
            // Alongside and AutoRename respectively.
            var savedMode = Settings.Default.LastOutputMode;
            switch (savedMode)
            {
                case "InPlaceAlongside": ModeAlongside.IsChecked = true; break;
                case "InPlaceReplace": ModeReplace.IsChecked = true; break;
                case "MirrorStructure": ModeMirror.IsChecked = true; break;
                default: ModeAlongside.IsChecked = true; break;
            }

            var savedConflict = Settings.Default.LastConflictResolution;
            switch (savedConflict)
            {
                case "Overwrite": ConflictOverwrite.IsChecked = true; break;
                case "Skip": ConflictSkip.IsChecked = true; break;
                case "AutoRename": ConflictAutoRename.IsChecked = true; break;
                default: ConflictAutoRename.IsChecked = true; break;
            }

            KeepFolderStructureCheckBox.IsChecked = Settings.Default.KeepFolderStructure;
            IncludeSubfoldersCheckBox.IsChecked = Settings.Default.IncludeSubfolders;
            DetectByContentCheckBox.IsChecked = Settings.Default.DetectWpdByContent;
            CheckUpdatesToggle.IsChecked = Settings.Default.CheckForUpdates;

            // "{name}" is the stored default, so it is left out of the box; an empty box and the
            // default mean the same, mirroring SaveCurrentSettings.
            var savedPattern = Settings.Default.FilenamePattern;
            if (!string.IsNullOrEmpty(savedPattern) && savedPattern != "{name}")
                FilenamePatternBox.Text = savedPattern;

            // Metadata settings
            PreserveMetadataCheckBox.IsChecked = Settings.Default.PreserveMetadata;
            ExtractMetadataCheckBox.IsChecked = Settings.Default.ExtractMetadata;
            MetadataOnlyCheckBox.IsChecked = Settings.Default.MetadataOnly;

            // The preset list and the conflict panel are refreshed after the controls they read
            // have their saved values.
            RefreshPresetDropdown();
            UpdateConflictResolutionVisibility();

            var savedLayout = Settings.Default.LayoutMode;
            // Anything other than "Columns" or "Split", including empty, gives Stacked.
            // ApplyLayout checks the mounted slot as well as _layoutMode, so it still mounts the
            // sections although the field is set first.
            _layoutMode = savedLayout switch
            {
                "Columns" => LayoutKind.Columns,
                "Split" => LayoutKind.Split,
                _ => LayoutKind.Stacked
            };
            ApplyLayout(_layoutMode);

            _settingsLoaded = true;
        }

        /// <summary>
        /// Writes the current form to Settings.Default; Convert_Click calls it once the license and
        /// trial checks pass. The output directory is only overwritten with a non-empty value, and
        /// an empty filename pattern is stored as "{name}" to match LoadSavedSettings.
        /// </summary>
        private void SaveCurrentSettings()
        {
            var formats = GetSelectedFormats();
            Settings.Default.LastOutputFormats = string.Join(",", formats.Select(f => f.ToString()));
            Settings.Default.LastOutputMode = GetSelectedOutputMode().ToString();
            Settings.Default.LastConflictResolution = GetSelectedConflictResolution().ToString();
            Settings.Default.KeepFolderStructure = KeepFolderStructureCheckBox.IsChecked == true;
            Settings.Default.IncludeSubfolders = IncludeSubfoldersCheckBox.IsChecked == true;
            Settings.Default.DetectWpdByContent = DetectByContentCheckBox.IsChecked == true;

            if (!string.IsNullOrEmpty(OutputPathTextBox.Text))
                Settings.Default.LastOutputDirectory = OutputPathTextBox.Text;

            var pattern = FilenamePatternBox.Text?.Trim();
            Settings.Default.FilenamePattern = string.IsNullOrEmpty(pattern) ? "{name}" : pattern;

            // Metadata settings
            Settings.Default.PreserveMetadata = PreserveMetadataCheckBox.IsChecked == true;
            Settings.Default.ExtractMetadata = ExtractMetadataCheckBox.IsChecked == true;
            Settings.Default.MetadataOnly = MetadataOnlyCheckBox.IsChecked == true;

            Settings.Default.Save();
        }

        /// <summary>
        /// Refreshes pricing, then sets banner text and purchase buttons from the license state.
        /// The pricing refresh is waited on synchronously and any failure is ignored. Licensed with
        /// Plus hides all marketing; Licensed without Plus shows the standard banner and a Plus
        /// upgrade button; Trial shows remaining and total trial files; TrialExpired shows the
        /// expired banner. Any other state throws.
        /// </summary>
        internal void UpdateTrialBanner()
        {
            try
            {
                PurchaseBootstrap.RefreshPricingAsync(forceRefresh: true).GetAwaiter().GetResult();
            }
            catch
            {
                // Pricing is optional; list price stays available.
            }

            var status = App.LicenseManager.GetStatus();
            var hasPlusEntitlement = App.HasPlusEntitlement;
            switch (status.State)
            {
                case LicenseState.Licensed:
                    if (hasPlusEntitlement)
                    {
                        HidePurchaseMarketingChrome();
                    }
                    else
                    {
                        if (TrialBannerText != null)
                        {
                            TrialBannerText.Text = Strings.Main_StandardLicensedBanner;
                            TrialBannerText.ToolTip = Strings.Msg_LibraryBlurb;
                        }

                        if (BuyLicenseButton != null)
                            BuyLicenseButton.Visibility = Visibility.Collapsed;
                        if (BuyPlusLicenseButton != null)
                        {
                            BuyPlusLicenseButton.Visibility = Visibility.Visible;
                            BuyPlusLicenseButton.Content = PurchaseFlow.PlusUpgradeButtonTextForEntitlement(hasPlusEntitlement: true);
                        }

                        if (EnterLicenseKeyButton != null)
                        {
                            EnterLicenseKeyButton.Visibility = PurchaseFlow.ShowEnterLicenseKey
                                ? Visibility.Visible
                                : Visibility.Collapsed;
                            EnterLicenseKeyButton.Content = Strings.Main_EnterPlusKey;
                        }

                        ApplyPurchaseChromeLayout(showMarketing: true);
                    }
                    break;

                case LicenseState.Trial:
                    // Example: 7 files left of a 10-file limit fill the trial format with 7 and
                    // 10.
                    if (TrialBannerText != null)
                        TrialBannerText.Text = string.Format(
                            Strings.Main_TrialBannerFormat,
                            status.TrialFilesRemaining, App.LicenseManager.TrialFileLimit);
                    ApplyUnlicensedPurchaseButtons();
                    ApplyPurchaseChromeLayout(showMarketing: true);
                    break;

                case LicenseState.TrialExpired:
                    if (TrialBannerText != null)
                        TrialBannerText.Text = Strings.Main_TrialExpiredBanner;
                    ApplyUnlicensedPurchaseButtons();
                    ApplyPurchaseChromeLayout(showMarketing: true);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(status.State), status.State, null);
            }
        }

        /// <summary>
        /// Shows the standard purchase button with its price text, the Plus button with its
        /// unentitled wording, and the enter-key button, whose final state is left to
        /// PurchaseFlow.ApplyPurchaseUi.
        /// </summary>
        private void ApplyUnlicensedPurchaseButtons()
        {
            if (BuyLicenseButton != null)
            {
                BuyLicenseButton.Content = PurchaseFlow.UpgradeButtonTextWithPrice;
                BuyLicenseButton.Visibility = Visibility.Visible;
            }

            if (BuyPlusLicenseButton != null)
            {
                BuyPlusLicenseButton.Visibility = Visibility.Visible;
                BuyPlusLicenseButton.Content = PurchaseFlow.PlusUpgradeButtonTextForEntitlement(hasPlusEntitlement: false);
            }

            if (EnterLicenseKeyButton != null)
            {
                EnterLicenseKeyButton.Content = Strings.Main_EnterKey;
                PurchaseFlow.ApplyPurchaseUi(null, EnterLicenseKeyButton);
            }
        }

        /// <summary>
        /// Collapses the banner and all three marketing buttons; used for Plus licensees and when
        /// marketing is collapsed.
        /// </summary>
        private void HidePurchaseMarketingChrome()
        {
            TrialBanner.Visibility = Visibility.Collapsed;
            ShowPurchaseChromeButton.Visibility = Visibility.Collapsed;
            HidePurchaseChromeButton.Visibility = Visibility.Collapsed;
            LearnAboutPlusButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// When the user has collapsed marketing, only the button that shows it again is visible.
        /// Otherwise the banner and the Learn button show, and the hide button appears only if
        /// PurchaseChromeSettings allows collapsing.
        /// </summary>
        private void ApplyPurchaseChromeLayout(bool showMarketing)
        {
            if (!showMarketing)
            {
                HidePurchaseMarketingChrome();
                return;
            }

            var collapsed = QuattroProConverter.App.Purchasing.PurchaseChromeSettings.ShouldHideUnentitledMarketing;
            ShowPurchaseChromeButton.Visibility = collapsed ? Visibility.Visible : Visibility.Collapsed;
            LearnAboutPlusButton.Visibility = collapsed ? Visibility.Collapsed : Visibility.Visible;

            if (collapsed)
            {
                TrialBanner.Visibility = Visibility.Collapsed;
                HidePurchaseChromeButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                TrialBanner.Visibility = Visibility.Visible;
                HidePurchaseChromeButton.Visibility = QuattroProConverter.App.Purchasing.PurchaseChromeSettings.CanCollapse
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Ignored while converting. Opens the marketing page through the shell; if that fails, a
        /// message shows the URL together with the error text.
        /// </summary>
        private void LearnAboutPlus_Click(object sender, RoutedEventArgs e)
        {
            if (_isConversionRunning)
                return;

            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = PlusUpsellWindow.MarketingUrl,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                StyledMessageBox.Show(
                    string.Format(Strings.Msg_OpenBrowserFormat, PlusUpsellWindow.MarketingUrl, ex.Message),
                    Strings.Msg_OpenBrowserTitle, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        /// <summary>
        /// Collapsing is refused when PurchaseChromeSettings does not allow it; UpdateTrialBanner
        /// then re-applies the layout from the stored flag.
        /// </summary>
        private void HidePurchaseChrome_Click(object sender, RoutedEventArgs e)
        {
            if (!QuattroProConverter.App.Purchasing.PurchaseChromeSettings.CanCollapse)
                return;

            QuattroProConverter.App.Purchasing.PurchaseChromeSettings.IsCollapsed = true;
            UpdateTrialBanner();
        }

        /// <summary>
        /// Showing the marketing again needs no permission check; the banner is rebuilt from the
        /// new flag.
        /// </summary>
        private void ShowPurchaseChrome_Click(object sender, RoutedEventArgs e)
        {
            QuattroProConverter.App.Purchasing.PurchaseChromeSettings.IsCollapsed = false;
            UpdateTrialBanner();
        }

        /// <summary>
        /// Disabled for the length of a conversion; the click handlers also check
        /// _isConversionRunning themselves.
        /// </summary>
        private void SetPurchaseCtasEnabled(bool enabled)
        {
            BuyLicenseButton.IsEnabled = enabled;
            BuyPlusLicenseButton.IsEnabled = enabled;
            LearnAboutPlusButton.IsEnabled = enabled;
            EnterLicenseKeyButton.IsEnabled = enabled;
            ShowPurchaseChromeButton.IsEnabled = enabled;
        }

        /// <summary>
        /// Ignored while converting. After the upgrade flow finishes the banner is refreshed from
        /// the license manager; any exception is shown in a message box instead of escaping this
        /// async void handler.
        /// </summary>
        private async void BuyLicense_Click(object sender, RoutedEventArgs e)
        {
            if (_isConversionRunning)
                return;

            try
            {
                await PurchaseFlow.StartUpgradeAsync(this, QuattroProConverter.App.Purchasing.AppPurchaseSetup.RunStorePurchaseAsync);
                UpdateTrialBanner();
            }
            catch (Exception ex)
            {
                StyledMessageBox.Show(string.Format(Strings.Msg_CheckoutErrorFormat, ex.Message), Strings.Purchase,
                    MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        /// <summary>
        /// Same pattern as BuyLicense_Click, with the preview host configured before the Plus
        /// checkout opens.
        /// </summary>
        private async void BuyPlusLicense_Click(object sender, RoutedEventArgs e)
        {
            if (_isConversionRunning)
                return;

            try
            {
                App.EnsurePreviewConfigured();
                await OpenPlusCheckoutAsync(this).ConfigureAwait(true);
                UpdateTrialBanner();
            }
            catch (Exception ex)
            {
                StyledMessageBox.Show(string.Format(Strings.Msg_PlusCheckoutErrorFormat, ex.Message), Strings.Purchase,
                    MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        /// <summary>
        /// The Plus product offered depends on whether a standard license is already held.
        /// </summary>
        internal static Task OpenPlusCheckoutAsync(Window owner)
        {
            var product = PurchaseFlow.PlusProductForEntitlement(App.HasStandardEntitlement);
            return PurchaseFlow.StartPlusPurchaseAsync(owner, product);
        }

        /// <summary>
        /// Opens the folder picker at the last source folder with the current subfolder setting.
        /// The chosen folder becomes the new last source folder; it is merged into the selection
        /// only when Add-to-existing is ticked and something is already loaded, otherwise a fresh
        /// scan replaces the selection.
        /// </summary>
        private void BrowseSource_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserWindow(Settings.Default.LastSourceDirectory)
            {
                Owner = this,
                IncludeSubfolders = IncludeSubfoldersCheckBox.IsChecked == true
            };

            if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.SelectedPath))
            {
                Settings.Default.LastSourceDirectory = dialog.SelectedPath;
                Settings.Default.Save();

                if (AddToExistingCheckBox.IsChecked == true && _rootFolder != null)
                {
                    // Add folder to existing selection
                    AddFolderToExistingSelection(dialog.SelectedPath);
                }
                else
                {
                    // Replace current selection
                    ScanDirectory(dialog.SelectedPath);
                }
            }
        }

        /// <summary>
        /// The last source folder is taken from the first chosen file. Replacing loads one file
        /// through LoadSingleFile and several through LoadMultipleFiles, which groups them by
        /// directory.
        /// </summary>
        private void BrowseFile_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new FileBrowserWindow(Settings.Default.LastSourceDirectory,
                DetectByContentCheckBox.IsChecked == true)
            {
                Owner = this
            };

            if (dialog.ShowDialog() == true && dialog.SelectedFiles.Count > 0)
            {
                var files = dialog.SelectedFiles;
                var firstFile = files[0];
                var dir = Path.GetDirectoryName(firstFile) ?? "";
                Settings.Default.LastSourceDirectory = dir;
                Settings.Default.Save();

                if (AddToExistingCheckBox.IsChecked == true && _rootFolder != null)
                {
                    // Add files to existing selection
                    AddFilesToExistingSelection(files);
                }
                else
                {
                    // Replace current selection
                    if (files.Count == 1)
                    {
                        LoadSingleFile(files[0]);
                    }
                    else
                    {
                        LoadMultipleFiles(files);
                    }
                }
            }
        }

        /// <summary>
        /// Async void wrapper so the synchronous click path can start the merge; the caller does
        /// not wait for it to finish.
        /// </summary>
        private async void AddFolderToExistingSelection(string folderPath)
        {
            await AddToExistingSelectionAsync(new List<string>(), new List<string> { folderPath });
        }

        /// <summary>
        /// Files-only counterpart of AddFolderToExistingSelection, with the same fire-and-forget
        /// behaviour.
        /// </summary>
        private async void AddFilesToExistingSelection(List<string> filePaths)
        {
            await AddToExistingSelectionAsync(filePaths, new List<string>());
        }

        /// <summary>
        /// Builds the selection from picked files without scanning. Files are grouped by directory
        /// and each directory becomes a folder node whose files start selected. A single directory
        /// becomes the root itself; several go under a virtual root named Status_SelectedFiles, the
        /// name AddToExistingSelectionAsync checks before appending. Example: a\x, a\y and b\z give
        /// two nodes under a virtual root.
        /// </summary>
        private void LoadMultipleFiles(List<string> filePaths)
        {
            SetIdleStatus(Strings.Status_LoadingFiles);
            ConvertButton.IsEnabled = false;
            FileTreeView.Items.Clear();

            // Group files by their directory
            var filesByDir = filePaths
                .GroupBy(f => Path.GetDirectoryName(f) ?? "")
                .ToDictionary(g => g.Key, g => g.ToList());

            // Create folder structure
            var folderInfos = new List<WpdFolderInfo>();
            foreach (var kvp in filesByDir)
            {
                var folderPath = kvp.Key;
                var filesInFolder = kvp.Value;

                var folderInfo = new WpdFolderInfo
                {
                    FolderName = Path.GetFileName(folderPath),
                    FullPath = folderPath,
                    RelativePath = "",
                    IsExpanded = true,
                    Files = filesInFolder.Select(f => new WpdFileInfo
                    {
                        FileName = Path.GetFileName(f),
                        FullPath = f,
                        RelativePath = Path.GetFileName(f),
                        Directory = folderPath,
                        FileSize = new FileInfo(f).Length,
                        IsSelected = true
                    }).ToList(),
                    SubFolders = new List<WpdFolderInfo>()
                };
                folderInfos.Add(folderInfo);
            }

            // Create root folder
            if (folderInfos.Count == 1)
            {
                _rootFolder = folderInfos[0];
            }
            else
            {
                _rootFolder = new WpdFolderInfo
                {
                    FolderName = Strings.Status_SelectedFiles,
                    FullPath = folderInfos[0].FullPath,
                    RelativePath = "",
                    IsExpanded = true,
                    Files = new List<WpdFileInfo>(),
                    SubFolders = folderInfos
                };
            }

            var totalFiles = CountFilesInFolder(_rootFolder);

            // RefreshFileSelectionSummary already enables Convert from the selected count; the
            // total used below gives the same answer here because all files start selected.
            RefreshFileSelectionSummary();
            PopulateTreeView(_rootFolder);
            ConvertButton.IsEnabled = totalFiles > 0;
            SetIdleStatus(Strings.Main_Ready);
        }

        /// <summary>
        /// Wraps one file in a folder node for its directory, selected. If the file does not exist
        /// the tree is cleared and the file count says it was not found.
        /// </summary>
        private void LoadSingleFile(string filePath)
        {
            SetIdleStatus(Strings.Status_LoadingFile);
            ConvertButton.IsEnabled = false;
            FileTreeView.Items.Clear();

            var fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                UpdateSourceFileCount(0);
                FileCountText.Text = Strings.Status_FileNotFound;
                SetIdleStatus(Strings.Main_Ready);
                return;
            }

            var dir = fileInfo.DirectoryName ?? "";
            var fileNode = new WpdFileInfo
            {
                FileName = fileInfo.Name,
                FullPath = filePath,
                RelativePath = fileInfo.Name,
                Directory = dir,
                FileSize = fileInfo.Length,
                IsSelected = true
            };
            _rootFolder = new WpdFolderInfo
            {
                FolderName = Path.GetFileName(dir),
                FullPath = dir,
                RelativePath = "",
                IsExpanded = true,
                Files = new List<WpdFileInfo> { fileNode },
                SubFolders = new List<WpdFolderInfo>()
            };

            RefreshFileSelectionSummary();
            PopulateTreeView(_rootFolder);
            ConvertButton.IsEnabled = true;
            SetIdleStatus(Strings.Main_Ready);
        }

        /// <summary>
        /// Starts a new scan session: the previous scan's source is cancelled and disposed so that
        /// scan stops, and a fresh source is created. The overlay shows the message (the generic
        /// scanning text when none is given), and the returned token must be handed to
        /// HideScanningIndicator afterwards.
        /// </summary>
        private CancellationToken ShowScanningIndicator(string message = null)
        {
            message ??= Strings.Status_ScanningForFiles;
            _scanCancellationTokenSource?.Cancel();
            _scanCancellationTokenSource?.Dispose();
            _scanCancellationTokenSource = new CancellationTokenSource();

            ScanningStatusText.Text = message;
            ScanningDetailText.Text = "";
            StopScanButton.IsEnabled = true;
            ScanningOverlay.Visibility = Visibility.Visible;

            return _scanCancellationTokenSource.Token;
        }

        /// <summary>
        /// The source is disposed without being cancelled, so this must only run after the awaited
        /// scan has returned. A scan that a newer one replaced leaves the indicator and the newer
        /// source alone, and gets false.
        /// </summary>
        private bool HideScanningIndicator(CancellationToken scan)
        {
            // CancellationToken equality compares the underlying source, so a token from a
            // replaced source never matches the current one.
            if (_scanCancellationTokenSource == null || scan != _scanCancellationTokenSource.Token) return false;
            ScanningOverlay.Visibility = Visibility.Collapsed;
            _scanCancellationTokenSource.Dispose();
            _scanCancellationTokenSource = null;
            return true;
        }

        /// <summary>
        /// Only requests cancellation; the overlay stays up with the stopping text until the scan
        /// returns and HideScanningIndicator removes it.
        /// </summary>
        private void StopScan_Click(object sender, RoutedEventArgs e)
        {
            _scanCancellationTokenSource?.Cancel();
            StopScanButton.IsEnabled = false;
            ScanningStatusText.Text = Strings.Status_Stopping;
        }

        /// <summary>
        /// Replaces the selection with a folder scan. The tree is cleared up front, the overlay
        /// shows for the scan, and progress text goes to both the footer and the overlay detail;
        /// the Progress instance created here on the UI thread posts its callbacks back to that
        /// thread.
        /// </summary>
        private async void ScanDirectory(string path)
        {
            SetIdleStatus(Strings.Status_Scanning);
            ConvertButton.IsEnabled = false;
            FileTreeView.Items.Clear();

            var includeSubfolders = IncludeSubfoldersCheckBox.IsChecked == true;
            var ct = includeSubfolders
                ? ShowScanningIndicator(Strings.Main_ScanningSubfolders)
                : ShowScanningIndicator(Strings.Status_ScanningFolder);
            var progress = new Progress<string>(msg =>
            {
                var localized = LocalizeScanProgress(msg);
                SetIdleStatus(localized);
                ScanningDetailText.Text = localized;
            });

            // The subfolder and detect-by-content choices are read when the scan starts; changing
            // the boxes mid-scan does not affect it.
            var result = await _scanner.ScanAsync(path, includeSubfolders, progress, ct,
                DetectByContentCheckBox.IsChecked == true);

            // A scan that a newer one replaced leaves the selection to that scan.
            if (!HideScanningIndicator(ct)) return;

            if (result.Success && result.RootFolder != null && result.TotalFiles > 0)
            {
                _rootFolder = result.RootFolder;
                RefreshFileSelectionSummary();
                PopulateTreeView(result.RootFolder);
                ConvertButton.IsEnabled = true;
                SetIdleStatus(Strings.Main_Ready);
            }
            else
            {
                _rootFolder = null;
                UpdateSourceFileCount(0);
                // Traced: a successful scan that found nothing gives Status_NoWpdInFolder; a
                // failed scan that was not cancelled gives its error or Main_NoFilesFound; only a
                // failed scan whose token was cancelled gives Status_ScanStopped. A successful
                // scan whose token was cancelled still takes the success wording.
                FileCountText.Text = result.Success || !ct.IsCancellationRequested
                    ? !result.Success
                        ? result.Error ?? Strings.Main_NoFilesFound
                        : Strings.Status_NoWpdInFolder
                    : Strings.Status_ScanStopped;
                SetIdleStatus(Strings.Main_Ready);
            }
        }

        /// <summary>
        /// Example: "Scanning: D:\Sheets" becomes Status_ScanningPathFormat filled with
        /// "D:\Sheets".
        /// </summary>
        private static string LocalizeScanProgress(string message)
        {
            if (!message.StartsWith(CoreScanProgressPrefix, StringComparison.Ordinal))
                return message;

            var path = message[CoreScanProgressPrefix.Length..];
            return string.Format(Strings.Status_ScanningPathFormat, path);
        }

        /// <summary>
        /// Adds the whole model as a single root item; callers clear the tree first.
        /// </summary>
        private void PopulateTreeView(WpdFolderInfo folder)
        {
            var treeItem = CreateFolderTreeItem(folder);
            FileTreeView.Items.Add(treeItem);
            treeItem.IsExpanded = true;
        }

        /// <summary>
        /// Builds a tree item per folder and file, with the model object in Tag. Files come before
        /// subfolders, and subfolders holding no files at any depth are left out. A folder with no
        /// name, such as a drive root for which Path.GetFileName returns an empty string, shows its
        /// full path.
        /// </summary>
        private TreeViewItem CreateFolderTreeItem(WpdFolderInfo folder)
        {
            var folderName = string.IsNullOrEmpty(folder.FolderName) ? folder.FullPath : folder.FolderName;
            var treeItem = new TreeViewItem
            {
                Header = CreateFolderHeader(folderName),
                IsExpanded = folder.IsExpanded,
                Tag = folder
            };

            foreach (var file in folder.Files)
            {
                var fileItem = new TreeViewItem
                {
                    Header = CreateFileHeader(file),
                    Tag = file
                };
                treeItem.Items.Add(fileItem);
            }

            foreach (var subfolder in folder.SubFolders)
            {
                if (CountFilesInFolder(subfolder) > 0)
                    treeItem.Items.Add(CreateFolderTreeItem(subfolder));
            }

            return treeItem;
        }

        /// <summary>
        /// Header is an icon path plus the folder name; the icon takes TextPrimaryBrush at the
        /// moment it is built.
        /// </summary>
        private object CreateFolderHeader(string folderName)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };

            var icon = new System.Windows.Shapes.Path
            {
                Data = Geometry.Parse("M10,4H4C2.89,4 2,4.89 2,6V18A2,2 0 0,0 4,20H20A2,2 0 0,0 22,18V8C22,6.89 21.1,6 20,6H12L10,4Z"),
                Fill = (Brush)FindResource("TextPrimaryBrush"),
                Width = 16,
                Height = 16,
                Stretch = Stretch.Uniform,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 0, 6, 0)
            };

            var text = new TextBlock
            {
                Text = folderName,
                VerticalAlignment = VerticalAlignment.Center
            };

            panel.Children.Add(icon);
            panel.Children.Add(text);
            return panel;
        }

        /// <summary>
        /// The checkbox is not bound: its initial state is copied from the model, and its events
        /// write IsSelected back and refresh the summary. Changes made to the model elsewhere only
        /// show after the tree is rebuilt, as SetAllFilesSelected does.
        /// </summary>
        private object CreateFileHeader(WpdFileInfo file)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };

            var checkbox = new CheckBox
            {
                IsChecked = file.IsSelected,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 0, 8, 0)
            };
            checkbox.Checked += (_, _) => { file.IsSelected = true; RefreshFileSelectionSummary(); };
            checkbox.Unchecked += (_, _) => { file.IsSelected = false; RefreshFileSelectionSummary(); };

            var name = new TextBlock { Text = file.FileName, VerticalAlignment = VerticalAlignment.Center };
            var size = new TextBlock
            {
                Text = "  (" + file.FileSizeFormatted + ")",
                VerticalAlignment = VerticalAlignment.Center,
                Opacity = 0.6
            };

            panel.Children.Add(checkbox);
            panel.Children.Add(name);
            panel.Children.Add(size);
            return panel;
        }

        /// <summary>
        /// Output picker in its output-folder configuration; a chosen folder goes into the text box
        /// and is saved at once.
        /// </summary>
        private void BrowseOutput_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserWindow(Settings.Default.LastOutputDirectory)
            {
                Owner = this
            };
            dialog.ConfigureForOutputFolder();

            if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.SelectedPath))
            {
                OutputPathTextBox.Text = dialog.SelectedPath;
                Settings.Default.LastOutputDirectory = dialog.SelectedPath;
                Settings.Default.Save();
            }
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e) => SetAllFilesSelected(true);
        private void DeselectAll_Click(object sender, RoutedEventArgs e) => SetAllFilesSelected(false);
        /// <summary>
        /// Drops the whole selection and resets the summary, the Convert button and the stacked
        /// collapse.
        /// </summary>
        private void ClearFiles_Click(object sender, RoutedEventArgs e)
        {
            _rootFolder = null;
            FileTreeView.Items.Clear();
            UpdateSourceFileCount(0);
            FileCountText.Text = Strings.Main_NoFilesFound;
            ConvertButton.IsEnabled = false;
            SetIdleStatus(Strings.Main_Ready);
            UpdateStackedCollapse();
        }

        /// <summary>
        /// Sets the flag on all files in the tree, then rebuilds the tree because the checkboxes
        /// read the model only when they are created.
        /// </summary>
        private void SetAllFilesSelected(bool selected)
        {
            if (_rootFolder == null) return;
            SetFolderFilesSelected(_rootFolder, selected);
            FileTreeView.Items.Clear();
            PopulateTreeView(_rootFolder);
            RefreshFileSelectionSummary();
        }

        private void SetFolderFilesSelected(WpdFolderInfo folder, bool selected)
        {
            foreach (var file in folder.Files)
                file.IsSelected = selected;

            foreach (var subfolder in folder.SubFolders)
                SetFolderFilesSelected(subfolder, selected);
        }

        /// <summary>
        /// Keeps at least one format checked: if this uncheck would leave none, the box is
        /// re-checked under suppression and the label stays as it was. Otherwise the label updates
        /// and, once settings have loaded, the new set is saved.
        /// </summary>
        private void Format_CheckChanged(object sender, RoutedEventArgs e)
        {
            if (_suppressFormatCheck) return;
            if (sender is System.Windows.Controls.Primitives.ToggleButton cb && cb.IsChecked == false && GetCheckedFormats().Count == 0)
            {
                _suppressFormatCheck = true;
                cb.IsChecked = true;
                _suppressFormatCheck = false;
                return;
            }
            UpdateFormatLabel();
            if (_settingsLoaded) PersistOutputFormats();
        }

        /// <summary>
        /// Checks all six formats under suppression, then updates the label and saves once.
        /// </summary>
        private void SelectAllFormats_Click(object sender, MouseButtonEventArgs e)
        {
            _suppressFormatCheck = true;
            FormatXlsx.IsChecked = true;
            FormatPdf.IsChecked = true;
            FormatHtml.IsChecked = true;
            FormatMarkdown.IsChecked = true;
            FormatCsv.IsChecked = true;
            FormatXls.IsChecked = true;
            _suppressFormatCheck = false;
            UpdateFormatLabel();
            if (_settingsLoaded) PersistOutputFormats();
        }

        /// <summary>
        /// Clears every format except Xlsx, which is set last so the set is not empty when
        /// suppression ends.
        /// </summary>
        private void ClearAllFormats_Click(object sender, MouseButtonEventArgs e)
        {
            _suppressFormatCheck = true;
            FormatPdf.IsChecked = false;
            FormatHtml.IsChecked = false;
            FormatMarkdown.IsChecked = false;
            FormatCsv.IsChecked = false;
            FormatXls.IsChecked = false;
            FormatXlsx.IsChecked = true;
            _suppressFormatCheck = false;
            UpdateFormatLabel();
            if (_settingsLoaded) PersistOutputFormats();
        }

        /// <summary>
        /// Saves just the format list, in GetSelectedFormats order, without touching the other
        /// settings.
        /// </summary>
        private void PersistOutputFormats()
        {
            var formats = GetSelectedFormats();
            Settings.Default.LastOutputFormats = string.Join(",", formats.Select(f => f.ToString()));
            Settings.Default.Save();
        }

        /// <summary>
        /// Example: 3 checked gives Main_FormatNSelected filled with 3; 6 is all six checkboxes and
        /// uses the all-selected text; 1 has its own text.
        /// </summary>
        private void UpdateFormatLabel()
        {
            if (FormatLabel == null) return;
            var count = GetCheckedFormats().Count;
            FormatLabel.Text = count switch
            {
                1 => Strings.Main_FormatOneSelected,
                6 => string.Format(Strings.Main_FormatAllSelectedFormat, count),
                _ => string.Format(Strings.Main_FormatNSelected, count)
            };
        }

        private void EnsureAtLeastOneFormatSelected()
        {
            if (GetCheckedFormats().Count == 0)
                FormatXlsx.IsChecked = true;
        }

        /// <summary>
        /// This order (Xlsx, Pdf, Html, Markdown, Csv, Xls) is the order of conversion passes, of
        /// the stored list, and decides the first format given to the completion dialog.
        /// Null-conditional access lets it run before the checkboxes exist, returning an empty
        /// list.
        /// </summary>
        private List<OutputFormat> GetCheckedFormats()
        {
            var formats = new List<OutputFormat>();
            if (FormatXlsx?.IsChecked == true) formats.Add(OutputFormat.Xlsx);
            if (FormatPdf?.IsChecked == true) formats.Add(OutputFormat.Pdf);
            if (FormatHtml?.IsChecked == true) formats.Add(OutputFormat.Html);
            if (FormatMarkdown?.IsChecked == true) formats.Add(OutputFormat.Markdown);
            if (FormatCsv?.IsChecked == true) formats.Add(OutputFormat.Csv);
            if (FormatXls?.IsChecked == true) formats.Add(OutputFormat.Xls);
            return formats;
        }

        /// <summary>
        /// Never empty: Xlsx stands in when no box is checked.
        /// </summary>
        private List<OutputFormat> GetSelectedFormats()
        {
            var formats = GetCheckedFormats();
            if (formats.Count == 0)
                formats.Add(OutputFormat.Xlsx);
            return formats;
        }

        private OutputFormat GetSelectedFormat() => GetSelectedFormats().First();

        /// <summary>
        /// Checks the radio buttons in order; with none checked the result is InPlaceAlongside.
        /// </summary>
        private OutputMode GetSelectedOutputMode()
        {
            if (ModeAlongside.IsChecked == true) return OutputMode.InPlaceAlongside;
            if (ModeReplace.IsChecked == true) return OutputMode.InPlaceReplace;
            if (ModeMirror.IsChecked == true) return OutputMode.MirrorStructure;
            return OutputMode.InPlaceAlongside;
        }

        /// <summary>
        /// Anything other than Overwrite or Skip, including nothing checked, resolves to
        /// AutoRename.
        /// </summary>
        private ConflictResolution GetSelectedConflictResolution()
        {
            if (ConflictOverwrite.IsChecked == true) return ConflictResolution.Overwrite;
            if (ConflictSkip.IsChecked == true) return ConflictResolution.Skip;
            return ConflictResolution.AutoRename;
        }

        /// <summary>
        /// Runs one conversion session. It validates the selection, engine and license, then either
        /// exports metadata only or runs one pass per selected format, aggregating results,
        /// recording trial use and lifetime totals, indexing outputs and showing the completion
        /// dialog. The finally block at the end restores the controls disabled for the run,
        /// whatever the outcome.
        /// </summary>
        private async void Convert_Click(object sender, RoutedEventArgs e)
        {
            // A conversion that is already running is not started a second time.
            if (_rootFolder == null || _isConversionRunning) return;
            // The run keeps the root it started with, so a source cleared or replaced while it
            // runs does not move it.
            var sourceRoot = _rootFolder.FullPath;

            // Only files whose IsSelected flag is set are returned, materialised once into a list
            // for the whole run.
            var selectedFiles = _scanner.GetSelectedFiles(_rootFolder).ToList();
            if (selectedFiles.Count == 0)
            {
                StyledMessageBox.Show(Strings.Msg_NoFilesSelected,
                    Strings.Msg_NoFilesTitle, MessageBoxButton.OK, MessageBoxImage.Information, this);
                return;
            }

            // The stacked source card is collapsed as soon as a run is about to start.
            _sourceExpanded = false;
            UpdateStackedCollapse();

            var formats = GetSelectedFormats();
            if (formats.Count == 0)
            {
                StyledMessageBox.Show(Strings.Msg_NoFormat,
                    Strings.Msg_NoFormatTitle, MessageBoxButton.OK, MessageBoxImage.Warning, this);
                return;
            }

            // The engine is checked again here so a run cannot start without it; the dialog text
            // comes from ConversionService.
            if (!await _conversionService.InitializeAsync())
            {
                SetIdleStatus(Strings.Msg_EngineMissing);
                StyledMessageBox.Show(
                    ConversionService.BuildLibreOfficeMissingDialogMessage(App.Product),
                    Strings.Msg_EngineMissingTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    this);
                return;
            }

            // An expired trial opens the license window and returns; the conversion is not started
            // even if a key is entered, and Convert has to be pressed again.
            var licenseStatus = App.LicenseManager.GetStatus();
            if (licenseStatus.State == LicenseState.TrialExpired)
            {
                StyledMessageBox.Show(Strings.Msg_TrialExpired,
                    Strings.Msg_TrialExpiredTitle, MessageBoxButton.OK, MessageBoxImage.Warning, this);
                var lw = new LicenseWindow { Owner = this };
                lw.ShowDialog();
                UpdateTrialBanner();
                return;
            }

            List<WpdFileInfo>? trialSkippedFiles = null;
            // Trial cap example: 10 files selected with 3 remaining asks for confirmation; on Yes
            // the first 3 are converted and the other 7 are added to the skipped list later with
            // the trial-limit reason. Any other answer returns without converting.
            if (licenseStatus.State == LicenseState.Trial && selectedFiles.Count > licenseStatus.TrialFilesRemaining)
            {
                var result = StyledMessageBox.Show(
                    string.Format(Strings.Msg_TrialLimitFormat, selectedFiles.Count, licenseStatus.TrialFilesRemaining),
                    Strings.Msg_TrialLimitTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning, this);
                if (result != MessageBoxResult.Yes) return;

                trialSkippedFiles = selectedFiles.Skip(licenseStatus.TrialFilesRemaining).ToList();
                selectedFiles = selectedFiles.Take(licenseStatus.TrialFilesRemaining).ToList();
            }

            // Settings are saved before the Mirror output check, so options chosen here persist
            // even if the run is refused below.
            SaveCurrentSettings();

            var mode = GetSelectedOutputMode();
            // Only Mirror mode uses the output folder; other modes pass null, which also puts the
            // metadata CSV in the source root.
            var outputDir = mode == OutputMode.MirrorStructure ? OutputPathTextBox.Text : null;

            if (mode == OutputMode.MirrorStructure && string.IsNullOrWhiteSpace(outputDir))
            {
                StyledMessageBox.Show(Strings.Msg_OutputRequired,
                    Strings.Msg_OutputRequiredTitle, MessageBoxButton.OK, MessageBoxImage.Warning, this);
                return;
            }

            // Confirm in-place replace
            if (mode == OutputMode.InPlaceReplace)
            {
                // Replace deletes sources later, so the user confirms with the file count first.
                var result = StyledMessageBox.Show(
                    string.Format(Strings.Msg_ConfirmDeleteFormat, selectedFiles.Count), Strings.Msg_ConfirmDeleteTitle,
                    MessageBoxButton.YesNo, MessageBoxImage.Warning, this);
                if (result != MessageBoxResult.Yes) return;
            }

            // Marks the run active; further Convert clicks and purchase actions are blocked until
            // Convert_Click's finally block clears it.
            _isConversionRunning = true;
            SetPurchaseCtasEnabled(false);

            ProgressPanel.Visibility = Visibility.Visible;
            // Each conversion gets a fresh dashboard — clear last session's success/failure tiles.
            _latestChartSnapshot = null;
            // Charts start empty and expanded for this run without overwriting the saved expanded
            // preference.
            ProgressCharts.Reset();
            ApplyProgressChartsExpanded(true, persist: false);
            try
            {
                // Baseline for the live total; if reading the stored total fails, the live display
                // counts up from 0.
                _lifetimeTotalAtConversionStart = ConversionLifetimeStats.GetSuccessfulFormatJobs(App.Product);
            }
            catch
            {
                _lifetimeTotalAtConversionStart = 0;
            }
            RefreshLifetimeTotalDisplay();
            // The footer switches to bold live text, and the Convert ring is swapped for the
            // Cancel button.
            SetFooterStatus(LiveStatus.Starting(formats.Count), live: true);
            SetConversionFooter(running: true);

            // Formats and destination are locked so the panels cannot change while the passes run
            // with the options read below.
            FormatPanel.IsEnabled = false;
            DestinationPanel.IsEnabled = false;
            _cancellationTokenSource = new CancellationTokenSource();
            var isTrial = licenseStatus.State == LicenseState.Trial;

            // These options are read once here and used for all passes.
            var keepFolderStructure = KeepFolderStructureCheckBox.IsChecked == true;
            var conflictResolution = GetSelectedConflictResolution();
            var filenamePattern = FilenamePatternBox.Text?.Trim();

            // Metadata options
            var preserveMetadata = PreserveMetadataCheckBox.IsChecked == true;
            var extractMetadata = ExtractMetadataCheckBox.IsChecked == true;
            var metadataOnly = MetadataOnlyCheckBox.IsChecked == true;

            // Measures the whole session, including every pass and the optional metadata CSV, for
            // the completion dialog and history.
            var totalStopwatch = System.Diagnostics.Stopwatch.StartNew();
            // Collects per-file results from all passes; with several formats a source file
            // appears once per format.
            var aggregatedResult = new ConversionResult();
            var completedFormats = new List<string>();

            try
            {
                // Initialize debug log
                var logPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "WpdConverter", "debug_log.txt");
                // Pass start and end lines are appended to this log file under the local
                // application data folder; its folder is created when missing.
                var logDir = Path.GetDirectoryName(logPath);
                if (!string.IsNullOrEmpty(logDir) && !Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);
                // Metadata-only export ignores output format / mode and writes a CSV manifest instead.
                if (metadataOnly)
                {
                    // Metadata-only export: one CSV for the selected files, named with a
                    // yyyyMMdd_HHmmss timestamp, written to the output folder in Mirror mode or
                    // else the source root. It skips the history, lifetime and library steps that
                    // follow a conversion.
                    ProgressFileText.Text = Strings.Status_ExtractingMetadata;
                    SetFooterStatus(LiveStatus.ExtractingMetadata(), live: true);
                    var csvPath = Path.Combine(outputDir ?? sourceRoot,
                        $"wpd_metadata_{DateTime.Now:yyyyMMdd_HHmmss}.csv");
                    var metaProgress = new Progress<(int Current, int Total)>(p =>
                    {
                        // Example: 5 of 20 files sets the bar to 25.
                        ConversionProgressBar.Value = (int)((double)p.Current / p.Total * 100);
                        ProgressCountText.Text = string.Format(Strings.Status_FilesOfFormat, p.Current, p.Total);
                    });
                    await WpdMetadataExtractor.ExtractToCsvAsync(
                        selectedFiles.Select(f => f.FullPath), csvPath, metaProgress, _cancellationTokenSource.Token);
                    totalStopwatch.Stop();
                    StyledMessageBox.Show(string.Format(Strings.Msg_MetadataExportedFormat, selectedFiles.Count, csvPath),
                        Strings.Msg_MetadataExportedTitle, MessageBoxButton.OK, MessageBoxImage.Information, this);
                }
                else
                {
                // Loop through each selected format
                long totalInputBytes = 0;
                // Input sizes feed the progress mapper; files that no longer exist or cannot be
                // read add nothing.
                foreach (var f in selectedFiles)
                {
                    try { if (File.Exists(f.FullPath)) totalInputBytes += new FileInfo(f.FullPath).Length; } catch { }
                }

                var formatLabels = formats.Select(f => f.GetChartLabel()).ToList();
                // Maps each pass's own progress onto session-wide progress across all passes and
                // formats.
                var progressMapper = new MultiFormatProgressMapper(
                    selectedFiles.Count,
                    formatLabels,
                    totalInputBytes);
                ConversionProgressBar.IsIndeterminate = false;
                // With more than one format the single bar is replaced by one segment per format.
                if (formats.Count > 1)
                {
                    ConversionProgressBar.Visibility = Visibility.Collapsed;
                    EnsureFormatSegmentStrip(formats.Count);
                }

                // Each pass converts all selected files to one format; its results and trial
                // accounting are handled before the next pass begins.
                for (var pass = 0; pass < formats.Count; pass++)
                {
                    var currentFormat = formats[pass];
                    var formatName = GetFormatDisplayName(currentFormat);
                    var isFirstPass = pass == 0;
                    // Example: the second of 3 formats gets Main_FormatPassSuffixFormat filled
                    // with 2 and 3; a single format gets no suffix.
                    var passLabel = formats.Count > 1
                        ? string.Format(Strings.Main_FormatPassSuffixFormat, pass + 1, formats.Count)
                        : "";

                    // BeginPass and EndPass bracket each pass for the mapper; EndPass below
                    // receives this pass's last report.
                    progressMapper.BeginPass(pass);
                    ParallelConversionProgress? lastPassProgress = null;

                    var fallbackActivity = string.Format(Strings.Status_ConvertingToFormat, formatName);
                    SetFooterStatus(LiveStatus.ForPass(formatName, pass + 1, formats.Count, fallbackActivity), live: true);
                    // Runs on the UI thread per report: remembers the report for EndPass, updates
                    // bars, counts and activity text, and keeps the latest chart snapshot even
                    // while the charts are collapsed so expanding later can show it.
                    var progress = new Progress<ParallelConversionProgress>(p =>
                    {
                        lastPassProgress = p;
                        var overall = progressMapper.Map(p);
                        ApplyConversionProgressBars(overall);
                        ProgressCountText.Text = overall.StatusMessage + passLabel;
                        var activity = string.IsNullOrEmpty(overall.ActivityMessage)
                            ? fallbackActivity
                            : overall.ActivityMessage;
                        ProgressFileText.Text = activity;
                        SetFooterStatus(LiveStatus.ForPass(formatName, pass + 1, formats.Count, activity), live: true);
                        if (overall.Charts != null)
                        {
                            _latestChartSnapshot = overall.Charts;
                            if (ProgressChartsHost.Visibility == Visibility.Visible)
                                ProgressCharts.ApplySnapshot(overall.Charts);
                        }
                        RefreshLifetimeTotalDuringRun(overall);
                    });

                    File.AppendAllText(logPath,
                        $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] UI: Starting conversion pass {pass + 1}/{formats.Count} — format: {currentFormat}\n");

                    // The root folder's full path is the base for mirrored relative paths. Each
                    // successful file is queued for library indexing as soon as it is written, not
                    // at the end of the batch.
                    // Replace writes every format alongside; the sources go after the last pass (below).
                    var passResult = await _conversionService.ConvertParallelAsync(
                        selectedFiles,
                        currentFormat,
                        mode == OutputMode.InPlaceReplace ? OutputMode.InPlaceAlongside : mode,
                        outputDir,
                        sourceRoot,
                        keepFolderStructure,
                        conflictResolution,
                        progress,
                        _cancellationTokenSource.Token,
                        filenamePattern,
                        preserveMetadata,
                        onFileSuccess: file =>
                            App.TryEnqueueLibraryIndex(file.OutputPath, App.ResolveLibraryIndexRoot(outputDir, sourceRoot)));

                    // Pass-level: one user file either landed in the output library or was skipped before writing.
                    // Per-format jobs belong in ConversionHistory, not the trial quota.
                    TryEnqueuePassBackfill(outputDir, passResult.SuccessfulFiles, sourceRoot);

                    // How many files count against the trial comes from TrialPassAccounting, given
                    // the trial state, whether this is the first pass and this pass's success
                    // count; nothing is recorded when it returns 0 or less.
                    var filesToRecord = TrialPassAccounting.FilesToRecord(
                        isTrial: isTrial,
                        isFirstPass: isFirstPass,
                        successCount: passResult.SuccessCount);
                    if (filesToRecord > 0)
                        App.LicenseManager.RecordConversions(filesToRecord);

                    // Aggregate this pass's per-file results into the batch-level result for the
                    // completion dialog.
                    foreach (var s in passResult.SuccessfulFiles) aggregatedResult.SuccessfulFiles.Add(s);
                    foreach (var f in passResult.FailedFiles) aggregatedResult.FailedFiles.Add(f);
                    foreach (var s in passResult.SkippedFiles) aggregatedResult.SkippedFiles.Add(s);
                    // Pass errors are concatenated, each followed by "; ", giving "A; B; " after
                    // two failing passes.
                    if (!string.IsNullOrEmpty(passResult.Error))
                        aggregatedResult.Error = (aggregatedResult.Error ?? "") + passResult.Error + "; ";

                    // A pass that reported no progress closes with an empty report.
                    progressMapper.EndPass(lastPassProgress ?? new ParallelConversionProgress());
                    completedFormats.Add(formatName);

                    File.AppendAllText(logPath,
                        $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] UI: Pass {pass + 1} complete — Success: {passResult.SuccessCount}, Failed: {passResult.FailureCount}\n");
                }

                // Handle Extract Metadata (CSV alongside conversion)
                if (extractMetadata && aggregatedResult.SuccessCount > 0)
                {
                    // Metadata CSV alongside a conversion: written only when at least one
                    // conversion succeeded, without progress or cancellation, and any failure is
                    // ignored.
                    try
                    {
                        var csvPath = Path.Combine(outputDir ?? sourceRoot,
                            $"wpd_metadata_{DateTime.Now:yyyyMMdd_HHmmss}.csv");
                        await WpdMetadataExtractor.ExtractToCsvAsync(
                            selectedFiles.Select(f => f.FullPath), csvPath);
                    }
                    catch { /* non-critical */ }
                }

                // Replace: a source is deleted only once every format has been written for it and the
                // metadata CSV has read it. A source that cannot be deleted stays.
                if (mode == OutputMode.InPlaceReplace)
                    foreach (var source in aggregatedResult.SuccessfulFiles.GroupBy(s => s.SourceFile.FullPath).Where(g => g.Count() == formats.Count))
                        try { File.Delete(source.Key); } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { }
                } // end metadataOnly / else

                // Stop on an already stopped watch has no effect, so the metadata-only branch
                // stopping it earlier does not matter.
                totalStopwatch.Stop();

                if (!metadataOnly)
                {
                // Trial-skipped files are added after all passes so they count as skipped, with
                // the trial-limit reason, in the dialog and the history entry.
                if (trialSkippedFiles != null)
                {
                    foreach (var file in trialSkippedFiles)
                        aggregatedResult.SkippedFiles.Add((file, Strings.Status_TrialLimitReached));
                }

                // The service log is copied as a snapshot for this session; the history save is
                // fire-and-forget.
                var snapshotLogPath = ConversionHistory.SnapshotLogFile(
                    ConversionService.GetLogFilePath(App.Product),
                    App.Product);
                _ = ConversionHistory.SaveSessionAsync(new ConversionSession
                {
                    Date = DateTime.Now,
                    Formats = completedFormats,
                    TotalFiles = aggregatedResult.TotalCount,
                    SuccessCount = aggregatedResult.SuccessCount,
                    FailedCount = aggregatedResult.FailureCount,
                    SkippedCount = aggregatedResult.SkippedCount,
                    ElapsedSeconds = totalStopwatch.Elapsed.TotalSeconds,
                    TotalInputBytes = aggregatedResult.TotalInputSize,
                    TotalOutputBytes = aggregatedResult.TotalOutputSize,
                    LogFilePath = snapshotLogPath
                }, App.Product);

                // The aggregated success count already covers all passes, so it is added to the
                // lifetime total of successful format jobs in one step.
                RecordLifetimeSuccessfulFormatJobs(aggregatedResult.SuccessCount);

                var trialSkippedCount = trialSkippedFiles?.Count ?? 0;
                // All successes are queued for library backfill again after the per-pass calls;
                // TryEnqueuePassBackfill removes duplicates only within a single call.
                TryEnqueuePassBackfill(outputDir, aggregatedResult.SuccessfulFiles, sourceRoot);
                App.TryFlushLibraryIndexInBackground(null, App.ResolveLibraryIndexRoot(outputDir, sourceRoot));
                // The completion dialog receives only the first selected format.
                ShowCompletionDialog(aggregatedResult, totalStopwatch.Elapsed, outputDir, formats.First(), trialSkippedCount, snapshotLogPath);
                } // end if (!metadataOnly)
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the run quietly: footer text only, with no dialog and no
                // history entry.
                SetFooterStatus(LiveStatus.Cancelled(), live: false);
            }
            catch (Exception ex)
            {
                // Any other failure is reported in a message box with its text.
                SetFooterStatus(LiveStatus.Failed(), live: false);
                StyledMessageBox.Show(string.Format(Strings.Msg_ConversionErrorFormat, ex.Message), Strings.Error,
                    MessageBoxButton.OK, MessageBoxImage.Error, this);
            }
            finally
            {
                // Restores the UI in a fixed order: run flag and purchase buttons, form layout,
                // charts, progress bar and segment strip, footer, and the locked panels; then it
                // refreshes the lifetime total and disposes the run's cancellation source.
                _isConversionRunning = false;
                SetPurchaseCtasEnabled(true);

                RestoreConvertFormAfterProgress();
                ProgressChartsHost.Visibility = Visibility.Collapsed;
                _latestChartSnapshot = null;
                ConversionProgressBar.IsIndeterminate = false;
                ConversionProgressBar.Visibility = Visibility.Visible;
                ResetMultiFormatProgressChrome();
                ProgressPanel.Visibility = Visibility.Collapsed;
                FooterAuxiliaryPanel.Visibility = Visibility.Visible;
                SetConversionFooter(running: false);
                ConvertButton.IsEnabled = true;
                FormatPanel.IsEnabled = true;
                DestinationPanel.IsEnabled = true;

                RefreshLifetimeTotalDisplay();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Running hides the auxiliary footer and convert ring, shows Cancel and disables Convert.
        /// Not running only swaps visibility back; re-enabling Convert is left to the caller.
        /// </summary>
        private void SetConversionFooter(bool running)
        {
            FooterAuxiliaryPanel.Visibility = running ? Visibility.Collapsed : Visibility.Visible;
            CancelButton.Visibility = running ? Visibility.Visible : Visibility.Collapsed;
            ConvertButtonRing.Visibility = running ? Visibility.Collapsed : Visibility.Visible;
            if (running) ConvertButton.IsEnabled = false;
        }

        /// <summary>
        /// Live text is semibold with TextPrimaryBrush, idle text normal weight with
        /// TextSecondaryBrush. If the brush resource cannot be found the current colour stays.
        /// </summary>
        private void SetFooterStatus(string text, bool live)
        {
            StatusText.Text = text;
            StatusText.FontWeight = live ? FontWeights.SemiBold : FontWeights.Normal;
            try
            {
                StatusText.Foreground = (Brush)FindResource(live ? "TextPrimaryBrush" : "TextSecondaryBrush");
            }
            catch
            {
                // Keep the default footer color if theme resources are unavailable.
            }
        }

        /// <summary>
        /// Idle messages from scans, loads or the engine check are dropped while a conversion runs,
        /// so they cannot overwrite live progress.
        /// </summary>
        private void SetIdleStatus(string text)
        {
            if (_isConversionRunning) return;
            SetFooterStatus(text, live: false);
        }

        /// <summary>
        /// Toggles the charts relative to their current visibility and saves the choice.
        /// </summary>
        private void ProgressExpandButton_Click(object sender, RoutedEventArgs e)
        {
            var expanded = ProgressChartsHost.Visibility != Visibility.Visible;
            ApplyProgressChartsExpanded(expanded, persist: true);
        }

        /// <summary>
        /// Keeps the footer lifetime total in sync. During a run an overlay total is passed in
        /// so the bottom total ticks up live without waiting for the whole batch to finish.
        /// </summary>
        private void RefreshLifetimeTotalDisplay(long? overlayTotal = null)
        {
            // Without an overlay the stored total is read afresh; any failure keeps the text
            // already shown.
            try
            {
                var total = overlayTotal ?? ConversionLifetimeStats.GetSuccessfulFormatJobs(App.Product);
                var label = FormatLifetimeTotalLabel(total);
                if (LifetimeTotalText != null)
                    LifetimeTotalText.Text = label;
                ProgressCharts?.SetLifetimeTotal(total);
            }
            catch
            {
                // Non-critical; footer still shows last known text
            }
        }

        /// <summary>
        /// Example: 12345 gives the total format filled with "12,345" using the current culture's
        /// grouping; 0 or below uses the zero text.
        /// </summary>
        private static string FormatLifetimeTotalLabel(long total) =>
            total > 0
                ? string.Format(Strings.Main_TotalConversionsFormat, total.ToString("N0"))
                : Strings.Main_TotalConversionsZero;

        /// <summary>
        /// Live total during a run: the start baseline plus this run's successful jobs from the
        /// chart data, or plus 0 when the report carries no charts.
        /// </summary>
        private void RefreshLifetimeTotalDuringRun(ParallelConversionProgress p)
        {
            var sessionSuccess = p.Charts?.SuccessJobs ?? 0;
            RefreshLifetimeTotalDisplay(_lifetimeTotalAtConversionStart + sessionSuccess);
        }

        /// <summary>
        /// Adds a positive count to the stored lifetime total, best-effort, then re-reads it for
        /// display; zero or negative counts change nothing.
        /// </summary>
        private void RecordLifetimeSuccessfulFormatJobs(int successCount)
        {
            if (successCount <= 0)
                return;

            try
            {
                ConversionLifetimeStats.AddSuccessfulFormatJobs(App.Product, successCount);
            }
            catch
            {
                // Best-effort only
            }

            RefreshLifetimeTotalDisplay();
        }

        /// <summary>
        /// Empties and hides the per-format strip so the next run builds a fresh set of segments.
        /// </summary>
        private void ResetMultiFormatProgressChrome()
        {
            if (FormatSegmentStrip != null)
            {
                FormatSegmentStrip.Children.Clear();
                FormatSegmentStrip.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>One thin bar per selected format; each segment fills as that format's files finish.</summary>
        private void EnsureFormatSegmentStrip(int formatCount)
        {
            // One or fewer formats keep the ordinary bar, so nothing is done here.
            if (FormatSegmentStrip == null || formatCount <= 1)
                return;

            FormatSegmentStrip.Visibility = Visibility.Visible;
            FormatSegmentStrip.Columns = formatCount;

            // Bars are added or removed until the count matches; the first bar has no left margin
            // and later ones get 3.
            while (FormatSegmentStrip.Children.Count < formatCount)
            {
                var bar = new ProgressBar
                {
                    Style = (Style)FindResource("ModernProgressBar"),
                    Height = 8,
                    Margin = new Thickness(FormatSegmentStrip.Children.Count == 0 ? 0 : 3, 0, 0, 0),
                    Maximum = 100,
                    Value = 0
                };
                FormatSegmentStrip.Children.Add(bar);
            }

            while (FormatSegmentStrip.Children.Count > formatCount)
                FormatSegmentStrip.Children.RemoveAt(FormatSegmentStrip.Children.Count - 1);
        }

        /// <summary>
        /// Splits overall job progress evenly across format segments. Example: 2 formats with 30 of
        /// 40 jobs done gives 0.75; segment 0 spans 0 to 0.5 and is full, segment 1 spans 0.5 to 1
        /// and shows (0.75 - 0.5) / 0.5 = 50 percent. With one format the plain bar shows
        /// PercentComplete instead.
        /// </summary>
        private void ApplyConversionProgressBars(ParallelConversionProgress p)
        {
            // A report with a format count of 0 is treated as one format.
            var formatCount = Math.Max(1, p.FormatCount);

            if (formatCount <= 1)
            {
                ConversionProgressBar.Visibility = Visibility.Visible;
                ConversionProgressBar.Value = p.PercentComplete;
                if (FormatSegmentStrip != null)
                    FormatSegmentStrip.Visibility = Visibility.Collapsed;
                return;
            }

            ConversionProgressBar.Visibility = Visibility.Collapsed;
            EnsureFormatSegmentStrip(formatCount);

            // No jobs yet gives 0 rather than dividing by zero.
            var overallFraction = p.TotalJobs > 0
                ? (double)p.CompletedJobs / p.TotalJobs
                : 0.0;

            for (var i = 0; i < FormatSegmentStrip.Children.Count; i++)
            {
                if (FormatSegmentStrip.Children[i] is not ProgressBar seg)
                    continue;

                var segStart = (double)i / formatCount;
                var segEnd = (double)(i + 1) / formatCount;
                double segFill;

                if (segEnd <= segStart)
                    segFill = 0;
                else
                    segFill = Math.Clamp((overallFraction - segStart) / (segEnd - segStart), 0, 1);

                seg.Value = segFill * 100;
            }
        }

        /// <summary>
        /// Sets chart visibility and button text; during a run it also switches between the full
        /// dashboard layout and the normal one. A stored snapshot is replayed when expanding, and
        /// the preference is saved only when persist is true.
        /// </summary>
        private void ApplyProgressChartsExpanded(bool expanded, bool persist)
        {
            ProgressChartsHost.Visibility = expanded ? Visibility.Visible : Visibility.Collapsed;
            ProgressExpandButton.Content = expanded ? Strings.Main_Charts : Strings.Main_ChartsCollapsed;
            ProgressExpandButton.ToolTip = expanded ? Strings.Status_HideCharts : Strings.Status_ShowCharts;

            // Full dashboard only during an active conversion; expand/collapse only that session's charts.
            if (_isConversionRunning)
            {
                if (expanded)
                    EnterProgressDashboardLayout();
                else
                    ExitProgressDashboardLayout();
            }

            if (expanded && _latestChartSnapshot != null)
                ProgressCharts.ApplySnapshot(_latestChartSnapshot);

            if (persist)
            {
                Settings.Default.ProgressChartsMaximized = expanded;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Hides the recents card and convert form by zeroing their rows, remembering whether
        /// recents were visible, and lets the progress panel take the remaining height.
        /// </summary>
        private void EnterProgressDashboardLayout()
        {
            _libraryRecentsWasVisible = LibraryRecentsCard.Visibility == Visibility.Visible;
            LibraryRecentsCard.Visibility = Visibility.Collapsed;
            LibraryRecentsRow.Height = new GridLength(0);
            LibraryRecentsRow.MinHeight = 0;

            ConvertFormHost.Visibility = Visibility.Collapsed;
            ConvertFormRow.Height = new GridLength(0);
            ConvertFormRow.MinHeight = 0;

            MainContentGrid.ClipToBounds = true;
            ProgressPanel.ClipToBounds = true;
            ProgressPanel.VerticalAlignment = VerticalAlignment.Stretch;
            ProgressPanel.Margin = new Thickness(0, 8, 0, 0);
            ProgressPanelRow.MinHeight = 0;
            ProgressPanelRow.Height = new GridLength(1, GridUnitType.Star);
        }

        /// <summary>
        /// Undoes the dashboard layout; recents are refreshed if they were visible before or the
        /// user holds Plus.
        /// </summary>
        private void ExitProgressDashboardLayout()
        {
            ConvertFormHost.Visibility = Visibility.Visible;
            ConvertFormRow.Height = new GridLength(1, GridUnitType.Star);

            LibraryRecentsRow.Height = GridLength.Auto;
            ProgressPanelRow.Height = GridLength.Auto;
            ProgressPanel.Margin = new Thickness(0, 16, 0, 0);
            ProgressPanel.VerticalAlignment = VerticalAlignment.Stretch;

            if (_libraryRecentsWasVisible || App.HasPlusEntitlement)
                RefreshLibraryRecents();
        }

        /// <summary>
        /// End-of-run restore: the same rows as ExitProgressDashboardLayout, but recents are
        /// refreshed unconditionally, which also sets their visibility from the Plus entitlement.
        /// </summary>
        private void RestoreConvertFormAfterProgress()
        {
            ConvertFormHost.Visibility = Visibility.Visible;
            ConvertFormRow.Height = new GridLength(1, GridUnitType.Star);
            LibraryRecentsRow.Height = GridLength.Auto;
            ProgressPanelRow.Height = GridLength.Auto;
            ProgressPanel.Margin = new Thickness(0, 16, 0, 0);
            ProgressPanel.VerticalAlignment = VerticalAlignment.Stretch;
            RefreshLibraryRecents();
        }

        /// <summary>
        /// Names used in progress and status texts; members without an entry are upper-cased, so
        /// Xlsx becomes "XLSX".
        /// </summary>
        private static string GetFormatDisplayName(OutputFormat format) => format switch
        {
            OutputFormat.Docx => "DOCX",
            OutputFormat.Pdf => "PDF",
            OutputFormat.Rtf => "RTF",
            OutputFormat.Txt => "TXT",
            OutputFormat.Odt => "ODT",
            OutputFormat.Html => "HTML",
            OutputFormat.Markdown => "Markdown",
            _ => format.ToString().ToUpperInvariant()
        };

        /// <summary>
        /// Only requests cancellation; Convert_Click's catch for OperationCanceledException handles
        /// the outcome if the work throws it.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// The banner is refreshed first so trial counts reflect this run before the dialog opens;
        /// recents and the footer status are updated after the dialog call.
        /// </summary>
        private void ShowCompletionDialog(ConversionResult result, TimeSpan elapsed, string? outputFolder, OutputFormat format, int trialSkippedCount = 0, string? sessionLogPath = null)
        {
            UpdateTrialBanner();
            CompletionDialog.Show(this, result, elapsed, outputFolder, format, trialSkippedCount);
            RefreshLibraryRecents();
            SetFooterStatus(LiveStatus.Completed(result.SuccessCount), live: false);
        }

        /// <summary>
        /// Blocked during a run; the banner refreshes only when the license window returns true.
        /// </summary>
        private void OpenLicenseWindow_Click(object sender, RoutedEventArgs e)
        {
            if (_isConversionRunning)
                return;

            var lw = new LicenseWindow { Owner = this };
            if (lw.ShowDialog() == true)
                UpdateTrialBanner();
        }

        /// <summary>
        /// About can request the tour again; this goes straight to ShowOnboardingAsync, skipping
        /// the first-run check.
        /// </summary>
        private async void OpenAbout_Click(object sender, RoutedEventArgs e)
        {
            var about = new AboutWindow { Owner = this };
            about.ShowDialog();
            if (about.RestartOnboardingRequested)
                await ShowOnboardingAsync();
        }

        private void OpenConversionLibrary_Click(object sender, RoutedEventArgs e) =>
            App.OpenConversionLibrary(this, null);

        /// <summary>
        /// The clicked element's Tag carries the library folder path; anything else is ignored.
        /// </summary>
        private void OpenRecentLibrary_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not FrameworkElement fe || fe.Tag is not string path || string.IsNullOrWhiteSpace(path))
                return;
            App.OpenConversionLibrary(this, path);
        }

        /// <summary>
        /// Finds the library path from the context menu's target element, through its Tag or its
        /// RecentLibraryRow data context, and otherwise from the menu item's own data context.
        /// Nothing happens when no path is found.
        /// </summary>
        private void RemoveRecentLibrary_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not MenuItem mi)
                return;

            string? path = null;
            if (mi.Parent is ContextMenu cm && cm.PlacementTarget is FrameworkElement owner)
            {
                path = owner.Tag as string ?? (owner.DataContext as RecentLibraryRow)?.FolderPath;
            }

            path ??= (mi.DataContext as RecentLibraryRow)?.FolderPath;
            if (string.IsNullOrWhiteSpace(path))
                return;

            App.EnsurePreviewConfigured();
            PmdConverter.Preview.ConversionLibraryHost.RemoveRecentLibrary(path);
            RefreshLibraryRecents();
        }

        private void ClearRecentLibraries_Click(object sender, RoutedEventArgs e)
        {
            App.EnsurePreviewConfigured();
            PmdConverter.Preview.ConversionLibraryHost.ClearRecentLibrary();
            RefreshLibraryRecents();
        }

        /// <summary>
        /// Shows recents only for Plus holders. Up to 32 recent libraries become rows; a row
        /// without a display name uses the last folder segment, so "D:\Lib\Q1\" trimmed to
        /// "D:\Lib\Q1" gives "Q1". The cached layout values are reset so the list is laid out
        /// again.
        /// </summary>
        internal void RefreshLibraryRecents()
        {
            if (LibraryRecentsCard == null)
                return;

            var plus = App.HasPlusEntitlement;
            LibraryRecentsCard.Visibility = plus ? Visibility.Visible : Visibility.Collapsed;
            if (LibraryFooterButton != null)
                LibraryFooterButton.Visibility = plus ? Visibility.Visible : Visibility.Collapsed;

            if (!plus)
                return;

            App.EnsurePreviewConfigured();
            OpenLibraryPrimaryButton.ToolTip = Strings.Main_OpenLibraryTip;

            _libraryRecentRows = PmdConverter.Preview.ConversionLibraryHost.GetRecentLibraries(32)
                .Select(e => new RecentLibraryRow
                {
                    DisplayName = string.IsNullOrWhiteSpace(e.DisplayName)
                        ? Path.GetFileName(e.FolderPath.TrimEnd('\\', '/'))
                        : e.DisplayName,
                    FolderPath = e.FolderPath,
                    MetaLine = BuildRecentMeta(e.FileCount, e.LastOpenedUtc)
                })
                .ToList();

            _libraryRecentColumns = -1;
            _libraryRecentVisible = -1;

            var hasRecents = _libraryRecentRows.Count > 0;
            LibraryRecentsEmpty.Visibility = hasRecents ? Visibility.Collapsed : Visibility.Visible;
            LibraryRecentsList.Visibility = hasRecents ? Visibility.Visible : Visibility.Collapsed;

            if (!hasRecents)
            {
                LibraryRecentsList.ItemsSource = null;
                return;
            }

            ApplyLibraryRecentsLayout();
        }

        /// <summary>
        /// Height changes do not alter how many tiles fit across, so only width changes re-run the
        /// layout.
        /// </summary>
        private void LibraryRecentsList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
                ApplyLibraryRecentsLayout();
        }

        /// <summary>
        /// Fits at most two rows of 208-pixel tiles. Example: width 500 gives floor(508 / 208) = 2
        /// columns; with 5 recents, 4 fit in 2 rows of 2. Width 1000 gives 4 columns; with 3
        /// recents all fit in one row of 3 columns. The list is rebuilt only when the column count
        /// or visible count changes.
        /// </summary>
        private void ApplyLibraryRecentsLayout()
        {
            if (LibraryRecentsList == null || _libraryRecentRows.Count == 0)
                return;

            var width = LibraryRecentsList.ActualWidth;
            // A width below 1 leaves the list as it is; LibraryRecentsList_SizeChanged runs the
            // layout again when the width changes.
            if (width < 1)
                return;

            const double itemWidth = 208;
            var columns = Math.Max(1, (int)Math.Floor((width + 8) / itemWidth));
            var maxVisible = Math.Min(_libraryRecentRows.Count, columns * 2);
            var rows = maxVisible > columns ? 2 : 1;
            var activeColumns = maxVisible <= columns
                ? Math.Max(1, maxVisible)
                : Math.Min(columns, (int)Math.Ceiling(maxVisible / 2.0));

            if (activeColumns == _libraryRecentColumns && maxVisible == _libraryRecentVisible)
                return;

            _libraryRecentColumns = activeColumns;
            _libraryRecentVisible = maxVisible;

            LibraryRecentsList.Height = rows == 2 ? 108 : 52;
            LibraryRecentsList.ItemsSource = _libraryRecentRows.Take(maxVisible).ToList();
            LibraryRecentsList.ItemsPanel = CreateLibraryRecentsPanel(activeColumns, rows);
        }

        /// <summary>
        /// Builds a UniformGrid panel template with the given rows and columns.
        /// </summary>
        private static ItemsPanelTemplate CreateLibraryRecentsPanel(int columns, int rows)
        {
            var uniformGrid = new FrameworkElementFactory(typeof(System.Windows.Controls.Primitives.UniformGrid));
            uniformGrid.SetValue(System.Windows.Controls.Primitives.UniformGrid.RowsProperty, rows);
            uniformGrid.SetValue(System.Windows.Controls.Primitives.UniformGrid.ColumnsProperty, columns);
            return new ItemsPanelTemplate(uniformGrid);
        }

        /// <summary>
        /// Local time in the short "g" pattern, prefixed with the file count when it is known and
        /// positive.
        /// </summary>
        private static string BuildRecentMeta(int? fileCount, DateTimeOffset lastOpenedUtc)
        {
            var opened = lastOpenedUtc.ToLocalTime().ToString("g");
            if (fileCount is > 0)
                return string.Format(Strings.Main_RecentMetaFormat, fileCount.Value.ToString("N0"), opened);
            return opened;
        }

        /// <summary>
        /// For Plus holders, queues existing output files for library backfill under the resolved
        /// index root. Paths are de-duplicated ignoring case, missing files are dropped, and
        /// failures are ignored.
        /// </summary>
        private static void TryEnqueuePassBackfill(
            string? outputDir,
            IReadOnlyList<ConversionFileResult>? successfulFiles,
            string? sourceRoot = null)
        {
            if (!App.HasPlusEntitlement || successfulFiles == null || successfulFiles.Count == 0)
                return;

            var paths = successfulFiles
                .Select(f => f.OutputPath)
                .Where(p => !string.IsNullOrWhiteSpace(p) && File.Exists(p))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            if (paths.Count == 0)
                return;

            try
            {
                App.EnsurePreviewConfigured();
                PmdConverter.Preview.LibraryRagHost.EnqueueConvertedOutputsBackfill(
                    paths,
                    App.ResolveLibraryIndexRoot(outputDir, sourceRoot));
            }
            catch
            {
                // Non-critical
            }
        }

        private void OpenFeedback_Click(object sender, RoutedEventArgs e)
        {
            var feedback = new FeedbackWindow { Owner = this };
            feedback.ShowDialog();
        }

        private void OpenHistory_Click(object sender, RoutedEventArgs e)
        {
            var history = new HistoryWindow { Owner = this };
            history.ShowDialog();
        }

        /// <summary>
        /// After switching theme the theme button text, layout button brushes and chart colours are
        /// refreshed, since each reads theme resources only when applied.
        /// </summary>
        private void ToggleTheme_Click(object sender, RoutedEventArgs e)
        {
            App.ToggleTheme();
            UpdateThemeButton();
            UpdateLayoutButtons();
            ProgressCharts.ApplyThemeColors();
        }

        /// <summary>
        /// Saves the update-check preference at once; turning it off also hides a banner already
        /// shown.
        /// </summary>
        private void CheckUpdatesToggle_Changed(object sender, RoutedEventArgs e)
        {
            if (CheckUpdatesToggle == null) return;
            Settings.Default.CheckForUpdates = CheckUpdatesToggle.IsChecked == true;
            Settings.Default.Save();
            if (!Settings.Default.CheckForUpdates && UpdateBanner != null)
                UpdateBanner.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The label follows the DarkMode setting.
        /// </summary>
        private void UpdateThemeButton()
        {
            ThemeToggleButton.Content = Settings.Default.DarkMode ? Strings.Main_ThemeDark : Strings.Main_ThemeLight;
        }

        /// <summary>
        /// Mouse-wheel over the file tree is left to the tree; elsewhere the outer scroll viewer
        /// moves by a third of the delta, so one standard notch of 120 scrolls 40 units.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (IsMouseOverElement(FileTreeView)) return;
            if (sender is ScrollViewer sv)
            {
                sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta / 3.0);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Bounds test in the element's own coordinates; it does not check whether another element
        /// covers that spot.
        /// </summary>
        private bool IsMouseOverElement(FrameworkElement? element)
        {
            if (element == null) return false;
            var p = Mouse.GetPosition(element);
            return p.X >= 0 && p.X <= element.ActualWidth && p.Y >= 0 && p.Y <= element.ActualHeight;
        }

        /// <summary>
        /// Rebuilds the tree for the search text; an empty query restores the full tree. Filtered
        /// nodes reuse the same file objects, so ticking a file in the filtered view changes the
        /// real selection.
        /// </summary>
        private void FileSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_rootFolder == null) return;

            var query = FileSearchBox.Text?.Trim() ?? "";
            FileTreeView.Items.Clear();

            if (string.IsNullOrEmpty(query))
            {
                PopulateTreeView(_rootFolder);
                return;
            }

            var filteredRoot = CreateFilteredFolderTree(_rootFolder, query);
            if (filteredRoot != null)
            {
                var treeItem = CreateFolderTreeItem(filteredRoot);
                FileTreeView.Items.Add(treeItem);
                treeItem.IsExpanded = true;
                ExpandAllTreeItems(treeItem);
            }
            else
            {
                // Only the count text changes; the tree stays empty until the query matches again.
                FileCountText.Text = Strings.Status_NoMatching;
            }
        }

        /// <summary>
        /// Copies the folder tree, keeping files whose names contain the query, ignoring case, and
        /// subfolders with a match somewhere below. Folder names are not searched. Returns null
        /// when nothing matches.
        /// </summary>
        private WpdFolderInfo? CreateFilteredFolderTree(WpdFolderInfo folder, string query)
        {
            var matchingFiles = folder.Files
                .Where(f => f.FileName.Contains(query, StringComparison.OrdinalIgnoreCase))
                .ToList();

            var matchingSubFolders = folder.SubFolders
                .Select(sf => CreateFilteredFolderTree(sf, query))
                .Where(sf => sf != null)
                .Cast<WpdFolderInfo>()
                .ToList();

            if (matchingFiles.Count == 0 && matchingSubFolders.Count == 0)
                return null;

            return new WpdFolderInfo
            {
                FolderName = folder.FolderName,
                FullPath = folder.FullPath,
                RelativePath = folder.RelativePath,
                IsExpanded = true,
                Files = matchingFiles,
                SubFolders = matchingSubFolders
            };
        }

        /// <summary>
        /// Expands the item and all its descendants so every match is visible.
        /// </summary>
        private void ExpandAllTreeItems(TreeViewItem item)
        {
            item.IsExpanded = true;
            foreach (var child in item.Items.OfType<TreeViewItem>())
                ExpandAllTreeItems(child);
        }

        /// <summary>
        /// Highlights the drop zone and shows the drop icon and text for file drops; other data is
        /// refused.
        /// </summary>
        private void DropZone_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                FilePreviewPanel.Visibility = Visibility.Collapsed;
                DropZoneDefault.Visibility = Visibility.Visible;
                DropZone.BorderBrush = (Brush)FindResource("AccentBrush");
                DropZoneIcon.Data = Geometry.Parse("M5,20H19V18H5M19,9H15V3H9V9H5L12,16L19,9Z");
                DropZoneIcon.Fill = (Brush)FindResource("AccentBrush");
                DropZoneText.Text = Strings.Status_DropToAdd;
                e.Effects = DragDropEffects.Copy;
            }
            else e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void DropZone_DragLeave(object sender, DragEventArgs e)
        {
            ResetDropZoneVisual();
            e.Handled = true;
        }

        /// <summary>
        /// Reports Copy for file drops on each drag-over; other data shows no drop.
        /// </summary>
        private void DropZone_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// The visual is reset first so the zone returns to normal even when the drop carries no
        /// files.
        /// </summary>
        private async void DropZone_Drop(object sender, DragEventArgs e)
        {
            ResetDropZoneVisual();
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return;

            var paths = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (paths == null || paths.Length == 0) return;

            await ProcessDroppedPathsAsync(paths);
            e.Handled = true;
        }

        /// <summary>
        /// Restores the idle look, then chooses between the preview panel and the default prompt
        /// depending on whether files are loaded.
        /// </summary>
        private void ResetDropZoneVisual()
        {
            DropZone.BorderBrush = (Brush)FindResource("BorderBrush");
            DropZone.Background = (Brush)FindResource("SurfaceBrush");
            DropZoneIcon.Data = Geometry.Parse("M10,4H4C2.89,4 2,4.89 2,6V18A2,2 0 0,0 4,20H20A2,2 0 0,0 22,18V8C22,6.89 21.1,6 20,6H12L10,4Z");
            DropZoneIcon.Fill = (Brush)FindResource("TextSecondaryBrush");
            DropZoneText.Text = Strings.Main_DragAndDrop;

            // Restore preview if files are loaded
            if (_rootFolder != null && CountFilesInFolder(_rootFolder) > 0)
            {
                DropZoneDefault.Visibility = Visibility.Collapsed;
                FilePreviewPanel.Visibility = Visibility.Visible;
            }
            else
            {
                DropZoneDefault.Visibility = Visibility.Visible;
                FilePreviewPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sorts dropped paths into folders and accepted files. A file is accepted by its extension
        /// or, when detect-by-content is on, by its signature; companion-only files are skipped.
        /// With nothing usable a message appears, carrying the detection hint only when detection
        /// is off. Otherwise the items merge into the selection or replace it.
        /// </summary>
        private async Task ProcessDroppedPathsAsync(string[] paths)
        {
            var addToExisting = AddToExistingCheckBox.IsChecked == true && _rootFolder != null;

            var wpdFiles = new List<string>();
            var folders = new List<string>();

            foreach (var path in paths)
            {
                if (Directory.Exists(path))
                    folders.Add(path);
                else if (File.Exists(path) && !CompanionInputFiles.IsCompanionOnly(path))
                {
                    var isWpd = App.Product.HasInputExtension(path);
                    if (!isWpd && DetectByContentCheckBox.IsChecked == true)
                        isWpd = App.Product.MatchesSignature(path);
                    if (isWpd) wpdFiles.Add(path);
                }
            }

            if (wpdFiles.Count == 0 && folders.Count == 0)
            {
                var contentHint = DetectByContentCheckBox.IsChecked == true ? "" : Strings.Msg_DetectTip;
                StyledMessageBox.Show(string.Format(Strings.Msg_NoValidDropFormat, contentHint),
                    Strings.Msg_NoValidDropTitle, MessageBoxButton.OK, MessageBoxImage.Information, this);
                return;
            }

            if (addToExisting)
            {
                await AddToExistingSelectionAsync(wpdFiles, folders);
            }
            else
            {
                // Replace mode: clear and load new
                if (folders.Count == 1 && wpdFiles.Count == 0)
                {
                    // A lone folder replaces the selection through a normal scan and a lone file
                    // through LoadSingleFile; any other mix goes through LoadMultipleItems.
                    var dir = folders[0];
                    Settings.Default.LastSourceDirectory = dir;
                    Settings.Default.Save();
                    ScanDirectory(dir);
                }
                else if (wpdFiles.Count == 1 && folders.Count == 0)
                {
                    var file = wpdFiles[0];
                    var dir = Path.GetDirectoryName(file) ?? "";
                    Settings.Default.LastSourceDirectory = dir;
                    Settings.Default.Save();
                    LoadSingleFile(file);
                }
                else
                {
                    LoadMultipleItems(wpdFiles, folders);
                }
            }
        }

        /// <summary>
        /// Merges files and folders into the existing tree; it requires _rootFolder to be set,
        /// which its callers check. Paths already present are skipped, ignoring case; loose files
        /// are grouped into folder nodes, and folders are scanned one after another with duplicates
        /// pruned.
        /// </summary>
        private async Task AddToExistingSelectionAsync(List<string> wpdFiles, List<string> folders)
        {
            SetIdleStatus(Strings.Status_AddingItems);

            // Get existing file paths
            var existingPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            CollectExistingFilePaths(_rootFolder!, existingPaths);

            // Process WPD files
            var newFolderInfos = new List<WpdFolderInfo>();
            var newFiles = wpdFiles.Where(f => !existingPaths.Contains(f)).ToList();

            if (newFiles.Count > 0)
            {
                var filesByDir = newFiles
                    .GroupBy(f => Path.GetDirectoryName(f) ?? "")
                    .ToDictionary(g => g.Key, g => g.ToList());

                foreach (var kvp in filesByDir)
                {
                    var folderPath = kvp.Key;
                    var filesInFolder = kvp.Value;

                    var folderInfo = new WpdFolderInfo
                    {
                        FolderName = Path.GetFileName(folderPath),
                        FullPath = folderPath,
                        RelativePath = "",
                        IsExpanded = true,
                        Files = filesInFolder.Select(f => new WpdFileInfo
                        {
                            FileName = Path.GetFileName(f),
                            FullPath = f,
                            RelativePath = Path.GetFileName(f),
                            Directory = folderPath,
                            FileSize = new FileInfo(f).Length,
                            IsSelected = true
                        }).ToList(),
                        SubFolders = new List<WpdFolderInfo>()
                    };
                    newFolderInfos.Add(folderInfo);
                }
            }

            // Process folders recursively
            if (folders.Count > 0)
            {
                // Cancelling stops the remaining folders; folders already scanned are still
                // merged.
                var ct = ShowScanningIndicator(Strings.Status_ScanningDropped);
                var progress = new Progress<string>(msg =>
                {
                    ScanningDetailText.Text = LocalizeScanProgress(msg);
                });

                foreach (var folderPath in folders)
                {
                    if (ct.IsCancellationRequested) break;

                    var scanResult = await _scanner.ScanAsync(folderPath, IncludeSubfoldersCheckBox.IsChecked == true, progress, ct,
                        DetectByContentCheckBox.IsChecked == true);

                    if (scanResult.Success && scanResult.RootFolder != null)
                    {
                        // Remove duplicates
                        RemoveDuplicateFiles(scanResult.RootFolder, existingPaths);

                        // A scan whose files were all duplicates adds nothing.
                        if (scanResult.RootFolder.TotalFileCount > 0)
                            newFolderInfos.Add(scanResult.RootFolder);
                    }
                }

                // The result is ignored: if another scan replaced this one, the overlay belongs to
                // that scan.
                HideScanningIndicator(ct);
            }

            // Nothing new leaves the tree and selection untouched.
            if (newFolderInfos.Count == 0)
            {
                SetIdleStatus(Strings.Status_ReadyNoNew);
                return;
            }

            // Merge into existing tree
            if (_rootFolder!.FolderName == Strings.Status_DroppedItems || _rootFolder.FolderName == Strings.Status_SelectedFiles)
            {
                // A root that is already a virtual container, recognised by its localized name,
                // gets the new nodes appended; a real folder root is first wrapped in a new
                // virtual root that keeps its path.
                _rootFolder.SubFolders.AddRange(newFolderInfos);
            }
            else
            {
                var existingRoot = _rootFolder;
                _rootFolder = new WpdFolderInfo
                {
                    FolderName = Strings.Status_DroppedItems,
                    FullPath = existingRoot.FullPath,
                    RelativePath = "",
                    IsExpanded = true,
                    Files = new List<WpdFileInfo>(),
                    SubFolders = new List<WpdFolderInfo> { existingRoot }
                };
                _rootFolder.SubFolders.AddRange(newFolderInfos);
            }

            FileTreeView.Items.Clear();
            var totalFiles = CountFilesInFolder(_rootFolder);
            RefreshFileSelectionSummary();
            PopulateTreeView(_rootFolder);
            ConvertButton.IsEnabled = totalFiles > 0;
            SetIdleStatus(Strings.Main_Ready);
        }

        /// <summary>
        /// Walks the tree collecting full paths into the set; the set's comparer decides case
        /// handling.
        /// </summary>
        private void CollectExistingFilePaths(WpdFolderInfo folder, HashSet<string> paths)
        {
            foreach (var file in folder.Files)
                paths.Add(file.FullPath);
            foreach (var subfolder in folder.SubFolders)
                CollectExistingFilePaths(subfolder, paths);
        }

        /// <summary>
        /// Removes files already in the selection, in place, at every level; emptied folders stay
        /// but CreateFolderTreeItem leaves them out.
        /// </summary>
        private void RemoveDuplicateFiles(WpdFolderInfo folder, HashSet<string> existingPaths)
        {
            folder.Files.RemoveAll(f => existingPaths.Contains(f.FullPath));
            foreach (var subfolder in folder.SubFolders)
                RemoveDuplicateFiles(subfolder, existingPaths);
        }

        /// <summary>
        /// Async void wrapper so the synchronous drop path can start loading without awaiting it.
        /// </summary>
        private async void LoadMultipleItems(List<string> wpdFiles, List<string> folders)
        {
            await LoadMultipleItemsAsync(wpdFiles, folders);
        }

        /// <summary>
        /// Replaces the selection with dropped files and folders. Loose files are grouped by
        /// directory; folders are scanned in order until cancelled. A single resulting node becomes
        /// the root and is remembered as the last source folder; several go under a virtual root
        /// named Status_DroppedItems, which later adds recognise and append to.
        /// </summary>
        private async Task LoadMultipleItemsAsync(List<string> wpdFiles, List<string> folders)
        {
            SetIdleStatus(Strings.Status_LoadingDropped);
            ConvertButton.IsEnabled = false;
            FileTreeView.Items.Clear();

            var folderInfos = new List<WpdFolderInfo>();

            // Process individual WPD files
            if (wpdFiles.Count > 0)
            {
                // Group files by their directory
                var filesByDir = wpdFiles
                    .GroupBy(f => Path.GetDirectoryName(f) ?? "")
                    .ToDictionary(g => g.Key, g => g.ToList());

                foreach (var kvp in filesByDir)
                {
                    var folderPath = kvp.Key;
                    var filesInFolder = kvp.Value;

                    var folderInfo = new WpdFolderInfo
                    {
                        FolderName = Path.GetFileName(folderPath),
                        FullPath = folderPath,
                        RelativePath = "",
                        IsExpanded = true,
                        Files = filesInFolder.Select(f => new WpdFileInfo
                        {
                            FileName = Path.GetFileName(f),
                            FullPath = f,
                            RelativePath = Path.GetFileName(f),
                            Directory = folderPath,
                            FileSize = new FileInfo(f).Length,
                            IsSelected = true
                        }).ToList(),
                        SubFolders = new List<WpdFolderInfo>()
                    };
                    folderInfos.Add(folderInfo);
                }
            }

            // Process folders recursively
            if (folders.Count > 0)
            {
                var ct = ShowScanningIndicator(Strings.Status_ScanningDropped);
                var progress = new Progress<string>(msg =>
                {
                    ScanningDetailText.Text = LocalizeScanProgress(msg);
                });

                foreach (var folderPath in folders)
                {
                    if (ct.IsCancellationRequested) break;

                    var scanResult = await _scanner.ScanAsync(folderPath, IncludeSubfoldersCheckBox.IsChecked == true, progress, ct,
                        DetectByContentCheckBox.IsChecked == true);
                    if (scanResult.Success && scanResult.RootFolder != null)
                    {
                        folderInfos.Add(scanResult.RootFolder);
                    }
                }

                HideScanningIndicator(ct);
            }

            // Nothing found clears the count and reports that no files were found.
            if (folderInfos.Count == 0)
            {
                UpdateSourceFileCount(0);
                FileCountText.Text = Strings.Status_NoWpdFound;
                SetIdleStatus(Strings.Main_Ready);
                return;
            }

            // Create a combined root folder
            if (folderInfos.Count == 1)
            {
                _rootFolder = folderInfos[0];
                Settings.Default.LastSourceDirectory = _rootFolder.FullPath;
            }
            else
            {
                // Multiple items - create a virtual root with all items as subfolders
                _rootFolder = new WpdFolderInfo
                {
                    FolderName = Strings.Status_DroppedItems,
                    FullPath = folderInfos[0].FullPath, // Use first folder as base path
                    RelativePath = "",
                    IsExpanded = true,
                    Files = new List<WpdFileInfo>(),
                    SubFolders = folderInfos
                };
            }

            // Saved in both cases; with several items LastSourceDirectory is left unchanged.
            Settings.Default.Save();

            var totalFiles = CountFilesInFolder(_rootFolder);
            RefreshFileSelectionSummary();
            PopulateTreeView(_rootFolder);
            ConvertButton.IsEnabled = totalFiles > 0;
            SetIdleStatus(Strings.Main_Ready);
        }

        // ---- Preview helpers ----

        private void UpdateSourceFileCount(int fileCount)
        {
            // Shows a count only when positive, then refreshes the preview panel from the current
            // tree.
            SourceFileCount.Text = fileCount > 0
                ? string.Format(Strings.Main_SourceFilesParenFormat, fileCount)
                : "";
            UpdateFilePreview();
        }

        /// <summary>
        /// Recomputes counts, Convert state, preview and stacked collapse from the tree. Example: 8
        /// of 10 selected gives the selected-of text with 8 and 10; all 10 selected gives the plain
        /// text with 10; 0 selected disables Convert.
        /// </summary>
        private void RefreshFileSelectionSummary()
        {
            if (_rootFolder == null)
            {
                UpdateSourceFileCount(0);
                FileCountText.Text = Strings.Main_NoFilesFound;
                ConvertButton.IsEnabled = false;
                UpdateStackedCollapse();
                return;
            }

            var total = CountFilesInFolder(_rootFolder);
            var selected = _rootFolder.SelectedFileCount;
            SourceFileCount.Text = selected > 0 ? string.Format(Strings.Main_SourceFilesParenFormat, selected) : "";
            FileCountText.Text = total == 0
                ? Strings.Main_NoFilesFound
                : selected == total
                    ? string.Format(Strings.Main_FilesSelectedFormat, total)
                    : string.Format(Strings.Main_FilesSelectedOfFormat, selected, total);
            ConvertButton.IsEnabled = selected > 0;
            UpdateFilePreview();
            UpdateStackedCollapse();
        }

        /// <summary>
        /// Fills the drop-zone preview with the selected files' count, total size and modified-date
        /// range; with no tree or no files the default prompt shows instead.
        /// </summary>
        private void UpdateFilePreview()
        {
            if (_rootFolder == null)
            {
                DropZoneDefault.Visibility = Visibility.Visible;
                FilePreviewPanel.Visibility = Visibility.Collapsed;
                return;
            }

            var allFiles = new List<WpdFileInfo>();
            CollectAllFiles(_rootFolder, allFiles);

            if (allFiles.Count == 0)
            {
                DropZoneDefault.Visibility = Visibility.Visible;
                FilePreviewPanel.Visibility = Visibility.Collapsed;
                return;
            }

            DropZoneDefault.Visibility = Visibility.Collapsed;
            FilePreviewPanel.Visibility = Visibility.Visible;

            var selectedFiles = allFiles.Where(f => f.IsSelected).ToList();
            PreviewFileCount.Text = selectedFiles.Count.ToString();

            var totalBytes = selectedFiles.Sum(f => f.FileSize);
            PreviewTotalSize.Text = FormatPreviewSize(totalBytes);

            // Date range from file timestamps
            try
            {
                // Dates come from the files on disk, not from the model, and files that have
                // vanished are left out. Only the year decides the form: oldest and newest in the
                // same year show just the oldest month, otherwise a range is shown.
                var dates = selectedFiles
                    .Select(f => new FileInfo(f.FullPath))
                    .Where(fi => fi.Exists)
                    .Select(fi => fi.LastWriteTime)
                    .ToList();
                if (dates.Count > 0)
                {
                    var oldest = dates.Min();
                    var newest = dates.Max();
                    var monthYear = Strings.Main_MonthYearFormat;
                    PreviewDateRange.Text = oldest.Year == newest.Year
                        ? oldest.ToString(monthYear, System.Globalization.CultureInfo.CurrentCulture)
                        : string.Format(Strings.Main_DateRangeFormat,
                            oldest.ToString(monthYear, System.Globalization.CultureInfo.CurrentCulture),
                            newest.ToString(monthYear, System.Globalization.CultureInfo.CurrentCulture));
                }
                else
                {
                    PreviewDateRange.Text = "—";
                }
            }
            catch
            {
                PreviewDateRange.Text = "—";
            }
        }

        private static void CollectAllFiles(WpdFolderInfo folder, List<WpdFileInfo> files)
        {
            files.AddRange(folder.Files);
            foreach (var sub in folder.SubFolders)
                CollectAllFiles(sub, files);
        }

        /// <summary>
        /// Binary units with one decimal: 1536 gives "1.5 KB", 5242880 gives "5.0 MB", and 1023
        /// stays "1023 B".
        /// </summary>
        private static string FormatPreviewSize(long bytes)
        {
            if (bytes >= 1024 * 1024)
                return $"{bytes / (1024.0 * 1024.0):F1} MB";
            if (bytes >= 1024)
                return $"{bytes / 1024.0:F1} KB";
            return $"{bytes} B";
        }

        /// <summary>
        /// Counts files at every depth of the tree.
        /// </summary>
        private int CountFilesInFolder(WpdFolderInfo folder)
        {
            var count = folder.Files.Count;
            foreach (var subfolder in folder.SubFolders)
                count += CountFilesInFolder(subfolder);
            return count;
        }

        /// <summary>
        /// Counts this folder and all descendants: a root with two leaf subfolders gives 3.
        /// </summary>
        private int CountFoldersInFolder(WpdFolderInfo folder)
        {
            var count = 1;
            foreach (var subfolder in folder.SubFolders)
                count += CountFoldersInFolder(subfolder);
            return count;
        }

        // ---- Preset, Pattern, Watch Folder ----

        private void RefreshPresetDropdown()
        {
            // Rebuilds the list with the none entry at index 0 followed by stored presets,
            // reselects the saved preset by exact name, and falls back to index 0. Saved names
            // "(None)" and "None" count as no preset. Change handling is suppressed throughout so
            // rebuilding does not apply a preset.
            _suppressPresetChange = true;
            PresetCombo.Items.Clear();
            PresetCombo.Items.Add(Strings.Main_PresetNone);
            foreach (var preset in PresetManager.GetAll(App.Product))
                PresetCombo.Items.Add(preset.Name);

            var savedPreset = Settings.Default.LastPresetName;
            if (!string.IsNullOrEmpty(savedPreset) &&
                !string.Equals(savedPreset, "(None)", StringComparison.Ordinal) &&
                !string.Equals(savedPreset, "None", StringComparison.Ordinal))
            {
                for (int i = 1; i < PresetCombo.Items.Count; i++)
                {
                    if (PresetCombo.Items[i]?.ToString() == savedPreset)
                    {
                        PresetCombo.SelectedIndex = i;
                        break;
                    }
                }
            }
            if (PresetCombo.SelectedIndex < 0)
                PresetCombo.SelectedIndex = 0;
            _suppressPresetChange = false;
        }

        /// <summary>
        /// True while RefreshPresetDropdown rebuilds the list.
        /// </summary>
        private bool _suppressPresetChange;

        /// <summary>
        /// Applies the chosen preset to the form. Index 0, suppressed changes and names no longer
        /// found do nothing. Formats are set under suppression with the usual Xlsx fallback; an
        /// unrecognised output mode leaves the current mode, while an unrecognised conflict value
        /// becomes AutoRename. The preset name is remembered as the last one used.
        /// </summary>
        private void PresetCombo_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (_suppressPresetChange || PresetCombo.SelectedIndex <= 0) return;
            var name = PresetCombo.SelectedItem?.ToString();
            if (string.IsNullOrEmpty(name)) return;

            var preset = PresetManager.GetByName(name, App.Product);
            if (preset == null) return;

            // Apply preset to UI
            _suppressFormatCheck = true;
            FormatXlsx.IsChecked = preset.Formats.Contains("Xlsx");
            FormatPdf.IsChecked = preset.Formats.Contains("Pdf");
            FormatHtml.IsChecked = preset.Formats.Contains("Html");
            FormatMarkdown.IsChecked = preset.Formats.Contains("Markdown");
            FormatCsv.IsChecked = preset.Formats.Contains("Csv");
            FormatXls.IsChecked = preset.Formats.Contains("Xls");
            EnsureAtLeastOneFormatSelected();
            _suppressFormatCheck = false;
            UpdateFormatLabel();

            switch (preset.OutputMode)
            {
                case "InPlaceAlongside": ModeAlongside.IsChecked = true; break;
                case "InPlaceReplace": ModeReplace.IsChecked = true; break;
                case "MirrorStructure": ModeMirror.IsChecked = true; break;
            }

            // An empty preset output folder keeps the current one.
            if (!string.IsNullOrEmpty(preset.OutputDirectory))
                OutputPathTextBox.Text = preset.OutputDirectory;

            KeepFolderStructureCheckBox.IsChecked = preset.KeepFolderStructure;
            switch (preset.ConflictResolution)
            {
                case "Overwrite": ConflictOverwrite.IsChecked = true; break;
                case "Skip": ConflictSkip.IsChecked = true; break;
                default: ConflictAutoRename.IsChecked = true; break;
            }
            // "{name}" is shown as an empty box, matching how the default is stored.
            FilenamePatternBox.Text = preset.FilenamePattern == "{name}" ? "" : preset.FilenamePattern;
            PreserveMetadataCheckBox.IsChecked = preset.PreserveMetadata;
            ExtractMetadataCheckBox.IsChecked = preset.ExtractMetadata;
            MetadataOnlyCheckBox.IsChecked = preset.MetadataOnly;
            Settings.Default.LastPresetName = name;
            Settings.Default.Save();
        }

        /// <summary>
        /// Prefills the name with the selected preset, then saves the current form under the
        /// entered, trimmed name and reselects it. Cancel or a blank name saves nothing.
        /// </summary>
        private void SavePreset_Click(object sender, RoutedEventArgs e)
        {
            var existingName = PresetCombo.SelectedIndex > 0 ? PresetCombo.SelectedItem?.ToString() : null;
            var dialog = new InputDialog(Strings.Msg_SavePresetTitle, Strings.Input_PresetName, existingName ?? "")
            {
                Owner = this
            };
            if (dialog.ShowDialog() != true || string.IsNullOrWhiteSpace(dialog.InputText)) return;

            var preset = new ConversionPreset
            {
                Name = dialog.InputText.Trim(),
                Formats = GetSelectedFormats().Select(f => f.ToString()).ToList(),
                OutputMode = GetSelectedOutputMode().ToString(),
                OutputDirectory = OutputPathTextBox.Text,
                KeepFolderStructure = KeepFolderStructureCheckBox.IsChecked == true,
                ConflictResolution = GetSelectedConflictResolution().ToString(),
                FilenamePattern = string.IsNullOrWhiteSpace(FilenamePatternBox.Text) ? "{name}" : FilenamePatternBox.Text.Trim(),
                PreserveMetadata = PreserveMetadataCheckBox.IsChecked == true,
                ExtractMetadata = ExtractMetadataCheckBox.IsChecked == true,
                MetadataOnly = MetadataOnlyCheckBox.IsChecked == true
            };

            PresetManager.Save(preset, App.Product);
            Settings.Default.LastPresetName = preset.Name;
            Settings.Default.Save();
            RefreshPresetDropdown();
        }

        /// <summary>
        /// Asks before deleting the selected preset; the remembered preset name is cleared so the
        /// list falls back to the none entry.
        /// </summary>
        private void DeletePreset_Click(object sender, RoutedEventArgs e)
        {
            if (PresetCombo.SelectedIndex <= 0) return;
            var name = PresetCombo.SelectedItem?.ToString();
            if (string.IsNullOrEmpty(name)) return;

            var result = StyledMessageBox.Show(string.Format(Strings.Msg_DeletePresetFormat, name), Strings.Msg_DeletePresetTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Question, this);
            if (result != MessageBoxResult.Yes) return;

            PresetManager.Delete(name, App.Product);
            Settings.Default.LastPresetName = "";
            Settings.Default.Save();
            RefreshPresetDropdown();
        }

        /// <summary>
        /// Previews the pattern for the first selected format; an empty pattern clears the preview.
        /// </summary>
        private void FilenamePattern_Changed(object sender, TextChangedEventArgs e)
        {
            if (PatternPreview == null) return;
            var pattern = FilenamePatternBox.Text?.Trim();
            if (string.IsNullOrEmpty(pattern))
            {
                PatternPreview.Text = "";
                return;
            }

            var format = GetSelectedFormats().FirstOrDefault();
            PatternPreview.Text = Strings.Status_PreviewPrefix + FilenamePattern.Preview(pattern, format);
        }

        /// <summary>
        /// Inserts the menu item's token at the caret and moves the caret past it. Example: caret
        /// at 6 and a 7-character token leaves the caret at 13.
        /// </summary>
        private void InsertPatternToken_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not MenuItem menuItem) return;
            var token = menuItem.Tag?.ToString();
            if (string.IsNullOrEmpty(token)) return;

            var caretIndex = FilenamePatternBox.CaretIndex;
            FilenamePatternBox.Text = FilenamePatternBox.Text.Insert(caretIndex, token);
            FilenamePatternBox.CaretIndex = caretIndex + token.Length;
            FilenamePatternBox.Focus();
        }

        /// <summary>
        /// Opens the pattern box's own context menu anchored to the box.
        /// </summary>
        private void ShowPatternTokenMenu_Click(object sender, RoutedEventArgs e)
        {
            if (FilenamePatternBox.ContextMenu != null)
            {
                FilenamePatternBox.ContextMenu.PlacementTarget = FilenamePatternBox;
                FilenamePatternBox.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Metadata-only disables the format panel and the preserve option, and forces extract
        /// metadata on and locked. Turning it off re-enables them but leaves extract metadata
        /// checked. The Convert button text follows the mode.
        /// </summary>
        private void MetadataOnly_Changed(object sender, RoutedEventArgs e)
        {
            // Returns while the format panel is not yet available.
            if (FormatPanel == null) return;
            var isMetaOnly = MetadataOnlyCheckBox.IsChecked == true;
            FormatPanel.IsEnabled = !isMetaOnly;
            FormatPanel.Opacity = isMetaOnly ? 0.4 : 1.0;
            PreserveMetadataCheckBox.IsEnabled = !isMetaOnly;
            ExtractMetadataCheckBox.IsChecked = isMetaOnly ? true : ExtractMetadataCheckBox.IsChecked;
            ExtractMetadataCheckBox.IsEnabled = !isMetaOnly;
            if (ConvertButton != null)
                ConvertButton.Content = isMetaOnly ? Strings.Main_ExtractMetadataButton : Strings.Main_ConvertAll;
        }

        private void OpenWatchFolder_Click(object sender, RoutedEventArgs e)
        {
            // Opened modeless, so the main window stays usable alongside it.
            var watchWindow = new WatchFolderWindow { Owner = this };
            watchWindow.Show();
        }

        private void Logo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var easterEgg = new EasterEggWindow { Owner = this };
            easterEgg.ShowDialog();
        }

        /// <summary>
        /// Ctrl+Shift+F is checked first; the other shortcuts only require Ctrl, so extra modifiers
        /// such as Shift still trigger them. Ctrl+Enter goes through Convert_Click and all its
        /// usual checks.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F && (Keyboard.Modifiers & ModifierKeys.Control) != 0 && (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                BrowseFile_Click(this, new RoutedEventArgs());
                e.Handled = true;
                return;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0) return;
            switch (e.Key)
            {
                case Key.O:
                    BrowseSource_Click(this, new RoutedEventArgs());
                    e.Handled = true;
                    break;
                case Key.Enter:
                    Convert_Click(this, new RoutedEventArgs());
                    e.Handled = true;
                    break;
                case Key.H:
                    OpenHistory_Click(this, new RoutedEventArgs());
                    e.Handled = true;
                    break;
                case Key.T:
                    ToggleTheme_Click(this, new RoutedEventArgs());
                    e.Handled = true;
                    break;
                case Key.A when Keyboard.FocusedElement is not System.Windows.Controls.Primitives.TextBoxBase:
                    // A text box keeps Ctrl+A for its own text. The format handler ignores its
                    // event arguments, so a synthetic mouse event is enough.
                    SelectAllFormats_Click(this, new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left));
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Anchors the button's context menu below it with a 4-pixel gap and opens it through the
        /// dispatcher queue rather than inside the click handler.
        /// </summary>
        private void LanguageButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button button || button.ContextMenu == null)
                return;

            var menu = button.ContextMenu;
            menu.PlacementTarget = button;
            menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            menu.HorizontalOffset = 0;
            menu.VerticalOffset = 4;
            Dispatcher.BeginInvoke(new Action(() => menu.IsOpen = true));
        }

        /// <summary>
        /// Marks the current UI language in the menu each time it opens.
        /// </summary>
        private void LanguageMenu_Opened(object? sender, RoutedEventArgs e)
        {
            if (sender is not ContextMenu menu)
                return;

            UiLanguage.ApplyLanguageMenu(menu, Settings.Default.UiLanguage);
        }

        private void Language_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not MenuItem menuItem)
                return;

            // A menu item without a tag passes an empty language code.
            UiLanguage.PersistAndRestart(menuItem.Tag as string ?? "", this);
        }

        /// <summary>
        /// Display row for the recents list; its three values are set once by
        /// RefreshLibraryRecents.
        /// </summary>
        private sealed class RecentLibraryRow
        {
            public required string DisplayName { get; init; }
            public required string FolderPath { get; init; }
            public required string MetaLine { get; init; }
        }
    }
}
