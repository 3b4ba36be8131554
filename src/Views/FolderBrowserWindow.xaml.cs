using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuattroProConverter.App.Localization;
using QuattroProConverter.App.Services;

namespace QuattroProConverter.App.Views;

public partial class FolderBrowserWindow : Window
{
    /// <summary>Heading shown at the top of the browser. Callers can override the default
    /// heading with context-specific text.</summary>
    public string HeaderTitle { get; set; } = Strings.FolderBrowser_Heading;

    /// <summary>Description text shown above the tree. Overrides the shipped copy when a
    /// specific call site needs context-specific explanatory text.</summary>
    public string HeaderDescription { get; set; } = Strings.FolderBrowser_Subtitle;

    public string? SelectedPath { get; private set; }
    private readonly string? _initialPath;

    /// <summary>
    /// Set to true to switch this browser into the output-folder variant:
    /// - File-preview panel is hidden and the tree takes the full width.
    /// - Create-folder button is exposed.
    /// The caller still drives the destination-folder business decisions
    /// (creating subfolders, etc.) — this flag only governs UI presentation.
    /// </summary>
    public bool IsOutputFolderMode { get; set; }

    /// <summary>
    /// When true, the file-preview pane also counts the source files in the subfolders
    /// of the highlighted folder and reports how many more live below it.
    /// </summary>
    public bool IncludeSubfolders { get; set; } = true;

    /// <summary>
    /// Configures the dialog for selecting an output/destination folder.
    /// Hides file preview since destination folders don't contain the source extension.
    /// </summary>
    public void ConfigureForOutputFolder()
    {
        IsOutputFolderMode = true;
        Title = Strings.Folder_SelectOutput;
        HeaderTitle = Strings.Folder_SelectOutput;
        HeaderDescription = Strings.Folder_OutputDescription;
    }

    /// <summary>
    /// Configures the dialog for selecting the folder the live watcher should monitor.
    /// Combines output-folder presentation (no file pane, create-folder button)
    /// with watch-folder copy so users see a dedicated heading/subtitle instead of the
    /// generic "Select Output Folder" prompt.
    /// </summary>
    public void ConfigureForWatchFolder()
    {
        IsOutputFolderMode = true;
        Title = Strings.Folder_SelectWatch;
        HeaderTitle = Strings.Folder_SelectWatch;
        HeaderDescription = string.Format(Strings.Folder_WatchDescriptionFormat, App.Product.SourceFormatLabel);
    }

    /// <summary>
    /// Configures the dialog for selecting the library folder.
    /// </summary>
    public void ConfigureForLibraryFolder()
    {
        IsOutputFolderMode = true;
        Title = Strings.Folder_SelectLibrary;
        HeaderTitle = Strings.Folder_SelectLibrary;
        HeaderDescription = Strings.Folder_LibraryDescription;
    }

    /// <summary>
    /// The Configure* methods and the header properties must be set before the window loads,
    /// because the Loaded handler copies them into the UI once and never reads them again.
    /// </summary>
    public FolderBrowserWindow(string? initialPath = null)
    {
        InitializeComponent();
        // Keep the title bar in step with the OS theme.
        App.HookTitleBarTheme(this);
        _initialPath = initialPath;

        Loaded += FolderBrowserWindow_Loaded;
    }

    /// <summary>
    /// Everything here runs on Loaded rather than in the constructor so callers can set the mode
    /// and header text after construction and before ShowDialog.
    /// </summary>
    private void FolderBrowserWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // Set header text
        HeaderTitleText.Text = HeaderTitle;
        HeaderDescriptionText.Text = HeaderDescription;

        // The XAML starts with the preview panel, splitter and create-folder button collapsed, so
        // each branch has to set all three explicitly.
        if (IsOutputFolderMode)
        {
            ApplyFoldersOnlyLayout();
            CreateFolderButton.Visibility = Visibility.Visible;
        }
        else
        {
            FilePreviewPanel.Visibility = Visibility.Visible;
            PreviewSplitter.Visibility = Visibility.Visible;
            // File-preview mode never offers the create-folder button — that workflow
            // belongs to the destination-folder picker only.
            CreateFolderButton.Visibility = Visibility.Collapsed;
        }

        // The tree must be populated before NavigateToPath, which can only walk items that already
        // exist.
        LoadDrives();

        // Restore previously selected path
        if (!string.IsNullOrEmpty(_initialPath) && Directory.Exists(_initialPath))
        {
            NavigateToPath(_initialPath);
        }
    }

    /// <summary>
    /// Collapses the file-preview column so the folder tree takes the full width,
    /// and shrinks the window to a single-column size. Called from
    /// FolderBrowserWindow_Loaded when IsOutputFolderMode=true.
    /// </summary>
    private void ApplyFoldersOnlyLayout()
    {
        // Drop the file-preview column to 0; the tree grows to fill the freed area.
        PreviewColumn.Width = new GridLength(0);
        PreviewColumn.MinWidth = 0;
        PreviewSplitter.Width = 0;
        PreviewSplitter.Visibility = Visibility.Collapsed;
        FilePreviewPanel.Visibility = Visibility.Collapsed;

        // Close out the single-column layout with a smaller footprint minimum.
        Width = 520;
        MinWidth = 440;
    }


    /// <summary>
    /// Special folders go in first, so they always sit above the drives; a drive that is not ready,
    /// such as an empty optical drive, is skipped because reading its label or root would throw.
    /// </summary>
    private void LoadDrives()
    {
        FolderTreeView.Items.Clear();

        // Add common special folders first
        var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        var documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        var downloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

        AddSpecialFolder(Strings.Folder_SpecialDesktop, desktop);
        AddSpecialFolder(Strings.Folder_SpecialDocuments, documents);
        AddSpecialFolder(Strings.Folder_SpecialDownloads, downloads);

        // Add drives
        var drives = DriveInfo.GetDrives();
        foreach (var drive in drives)
        {
            if (!drive.IsReady) continue;

            var driveItem = new TreeViewItem
            {
                Header = CreateFolderHeader($"💾 {drive.Name}", drive.VolumeLabel),
                Tag = drive.RootDirectory.FullName
            };

            // Add dummy item for lazy loading
            driveItem.Items.Add(new TreeViewItem { Header = Strings.Folder_Loading });
            driveItem.Expanded += FolderItem_Expanded;

            FolderTreeView.Items.Add(driveItem);
        }
    }

    private void AddSpecialFolder(string name, string path)
    {
        if (!Directory.Exists(path)) return;

        var item = new TreeViewItem
        {
            Header = CreateFolderHeader(name, ""),
            Tag = path
        };

        // Add dummy item for lazy loading
        item.Items.Add(new TreeViewItem { Header = Strings.Folder_Loading });
        item.Expanded += FolderItem_Expanded;

        FolderTreeView.Items.Add(item);
    }

    private TextBlock CreateFolderHeader(string name, string subtext)
    {
        var text = string.IsNullOrEmpty(subtext) ? name : $"{name}  ({subtext})";
        return new TextBlock
        {
            Text = text,
            VerticalAlignment = VerticalAlignment.Center
        };
    }
    /// <summary>
    /// Only a node holding exactly one child whose header equals the loading text is expanded for
    /// real; once its children are loaded, later expansions do nothing and keep the cached folders.
    /// </summary>
    private void FolderItem_Expanded(object sender, RoutedEventArgs e)
    {
        if (sender is not TreeViewItem item) return;
        if (item.Tag is not string path) return;

        // Check if this is a dummy placeholder - if so, load real folders
        if (item.Items.Count == 1 && item.Items[0] is TreeViewItem dummy)
        {
            var header = dummy.Header?.ToString();
            if (header == Strings.Folder_Loading)
            {
                LoadSubfolders(item, path);
            }
        }
    }

    /// <summary>
    /// Every failure here is swallowed: an unreadable folder shows no children, and one unreadable
    /// subfolder is skipped without stopping its siblings.
    /// </summary>
    private void LoadSubfolders(TreeViewItem parent, string path)
    {
        parent.Items.Clear();

        try
        {
            var directories = Directory.GetDirectories(path)
                .OrderBy(d => Path.GetFileName(d))
                .ToArray();

            foreach (var dir in directories)
            {
                try
                {
                    var dirInfo = new DirectoryInfo(dir);

                    // Skip hidden and system folders
                    if ((dirInfo.Attributes & FileAttributes.Hidden) != 0 ||
                        (dirInfo.Attributes & FileAttributes.System) != 0)
                        continue;

                    var item = new TreeViewItem
                    {
                        Header = CreateFolderHeader($"📁 {dirInfo.Name}", null!),
                        Tag = dir
                    };

                    // Check if has subdirectories for lazy loading; an unreadable folder is simply shown without children.
                    try
                    {
                        // A child gets a placeholder and an Expanded handler only when it has
                        // subfolders, so leaf folders show no expander arrow.
                        if (Directory.GetDirectories(dir).Length > 0)
                        {
                            item.Items.Add(new TreeViewItem { Header = Strings.Folder_Loading });
                            item.Expanded += FolderItem_Expanded;
                        }
                    }
                    catch { }

                    parent.Items.Add(item);
                }
                catch { }
            }
        }
        catch { }
    }

    private void FolderTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        if (e.NewValue is not TreeViewItem item) return;
        if (item.Tag is not string path) return;

        SelectedPath = path;
        // In output-folder mode the readout also says how many files are already in the
        // destination, since the preview pane is hidden.
        SelectedPathText.Text = IsOutputFolderMode ? FormatSelectedPathWithFileCount(path) : path;
        SelectButton.IsEnabled = true;

        // Only load file preview when NOT in output folder mode
        if (!IsOutputFolderMode)
        {
            LoadFilePreview(path);
        }
    }

    /// <summary>
    /// Append the number of files already in the folder to the "selected path" readout when
    /// output-folder mode is on. Fails soft on permission/IO errors by showing the plain path.
    /// </summary>
    private static string FormatSelectedPathWithFileCount(string path)
    {
        try
        {
            // Stop counting past 10,000 so a very large folder doesn't stall the dialog.
            const int max = 10_000;
            // Taking max + 1 is enough to tell "more than max" apart from exactly max, e.g. 10,001
            // items read means over the cap, without enumerating the rest of a huge folder.
            int n = Directory.EnumerateFiles(path).Take(max + 1).Count();
            if (n == 0) return path;
            if (n > max) return string.Format(Strings.Folder_AlreadyHereCapFormat, path);
            return n == 1
                ? string.Format(Strings.Folder_AlreadyHereOneFormat, path)
                : string.Format(Strings.Folder_AlreadyHereManyFormat, path, n.ToString("N0"));
        }
        catch { return path; }
    }

    private sealed class FilePreviewItem
    {
        public string Name { get; set; } = "";
        public string SizeFormatted { get; set; } = "";
    }

    private void LoadFilePreview(string path)
    {
        FilePreviewList.Items.Clear();

        try
        {
            // Item1 holds the matched paths; the tuple name "Extensions" does not describe its
            // contents.
            var files = CountAndCollect(path, SearchOption.TopDirectoryOnly).Item1
                .Select(f => new FileInfo(f))
                .OrderBy(f => f.Name)
                .Select(f => new FilePreviewItem
                {
                    Name = f.Name,
                    SizeFormatted = FormatFileSize(f.Length)
                })
                .ToList();

            // When subfolders are included, also enumerate the deep tree so
            // the count can say how many additional files live below this
            // folder — otherwise a folder with no source files directly under
            // it but some deeper down would report none at all.
            int extraInSubfolders = 0;
            if (IncludeSubfolders)
            {
                try
                {
                    // The deep count includes the top-level files, so subtracting gives only the
                    // files below, e.g. 12 total with 5 here gives 7 extra.
                    int totalIncludingSubs = CountAndCollect(path, SearchOption.AllDirectories).Item1.Count;
                    extraInSubfolders = totalIncludingSubs - files.Count;
                }
                catch { /* Unreadable subfolders shouldn't blank the extra hint. */ }
            }

            // Each combination of local files and deeper files shows its own wording, and the
            // count text is cleared when there is nothing to report.
            if (files.Count > 0)
            {
                foreach (var file in files)
                {
                    FilePreviewList.Items.Add(file);
                }
                NoFilesText.Visibility = Visibility.Collapsed;
                FilePreviewList.Visibility = Visibility.Visible;
                if (extraInSubfolders > 0)
                {
                    PreviewCountText.Text = string.Format(Strings.Folder_HereAndSubFormat, files.Count, extraInSubfolders);
                }
                else
                {
                    PreviewCountText.Text = string.Format(files.Count == 1
                        ? Strings.Folder_FileCountOneFormat : Strings.Folder_FileCountFormat, files.Count);
                }
            }
            else
            {
                FilePreviewList.Visibility = Visibility.Collapsed;
                NoFilesText.Visibility = Visibility.Visible;
                if (extraInSubfolders > 0)
                {
                    NoFilesText.Text = string.Format(Strings.Folder_NoSourceHereFormat, App.Product.SourceFormatLabel, extraInSubfolders);
                    PreviewCountText.Text = string.Format(Strings.Folder_PlusSubFormat, extraInSubfolders);
                }
                else
                {
                    NoFilesText.Text = string.Format(Strings.Folder_NoSourceInFolderFormat, App.Product.SourceFormatLabel);
                    PreviewCountText.Text = "";
                }
            }
        }
        catch (Exception ex)
        {
            FilePreviewList.Visibility = Visibility.Collapsed;
            NoFilesText.Visibility = Visibility.Visible;
            NoFilesText.Text = string.Format(Strings.Folder_CannotAccessFormat, ex.Message);
            PreviewCountText.Text = "";
        }
    }

    // Counts AND collects the product's source files under one folder, matching
    // every input extension the product accepts and dropping duplicates.
    private static (List<string> Extensions, int Count) CountAndCollect(string root, SearchOption option)
    {
        // Paths are deduplicated case-insensitively while the list keeps first-seen order; the
        // collected paths are sorted later by the caller.
        var matchedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var matched = new List<string>();
        // The deep walk skips subfolders it may not read instead of giving up on the suffix.
        var deep = option == SearchOption.AllDirectories;
        var enumeration = new EnumerationOptions { RecurseSubdirectories = deep, IgnoreInaccessible = deep, MatchType = MatchType.Win32, AttributesToSkip = 0 };
        foreach (var ext in App.Product.InputExtensions)
        {
            try
            {
                foreach (var f in Directory.EnumerateFiles(root, "*" + ext, enumeration))
                {
                    // HashSet.Add dedupes case-insensitive extension spellings
                    // (.wpd + .WPD) so a case-insensitive filesystem doesn't
                    // double-count the same file.
                    if (matchedFiles.Add(f)) matched.Add(f);
                }
            }
            catch when (deep) { /* In the deep count one failing suffix must not blank the others. An unreadable root reaches the caller. */ }
        }
        return (matched, matched.Count);
    }

    /// <summary>
    /// Walks the tree one path segment at a time, expanding each node so that its Expanded handler
    /// loads the children the next step searches; it stops at the deepest segment it finds and
    /// selects that.
    /// </summary>
    private void NavigateToPath(string path)
    {
        var parts = path.Split(Path.DirectorySeparatorChar, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;

        // Find drive root
        var driveRoot = parts[0] + "\\";
        TreeViewItem? currentItem = null;

        foreach (TreeViewItem item in FolderTreeView.Items)
        {
            if (item.Tag is string tag && tag.Equals(driveRoot, StringComparison.OrdinalIgnoreCase))
            {
                currentItem = item;
                break;
            }
        }

        if (currentItem == null) return;

        var currentPath = driveRoot;
        currentItem.IsExpanded = true;

        for (int i = 1; i < parts.Length; i++)
        {
            currentPath = Path.Combine(currentPath, parts[i]);
            TreeViewItem? nextItem = null;

            foreach (TreeViewItem child in currentItem.Items)
            {
                if (child.Tag is string tag && tag.Equals(currentPath, StringComparison.OrdinalIgnoreCase))
                {
                    nextItem = child;
                    break;
                }
            }

            // A missing segment, such as a hidden or unreadable folder, ends the walk and the last
            // matched ancestor is selected instead.
            if (nextItem == null) break;

            nextItem.IsExpanded = true;
            currentItem = nextItem;
        }

        if (currentItem != null)
        {
            currentItem.IsSelected = true;
            currentItem.BringIntoView();
            FolderTreeView.Focus();
        }
    }

    private void CreateFolder_Click(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrEmpty(SelectedPath))
        {
            StyledMessageBox.Show(Strings.Folder_SelectParent, Strings.Folder_CreateTitle,
                MessageBoxButton.OK, MessageBoxImage.Information, this);
            return;
        }

        var dialog = new InputDialog(Strings.Folder_CreateDialogTitle, Strings.Folder_EnterNamePrompt,
            Strings.Folder_NewFolderTitle)
        {
            Owner = this
        };

        // The name is trimmed before validation, so a name made only of spaces is never created.
        if (dialog.ShowDialog() == true && !string.IsNullOrWhiteSpace(dialog.InputText))
        {
            var newFolderName = dialog.InputText.Trim();

            // Validate folder name
            var invalidChars = Path.GetInvalidFileNameChars();
            if (newFolderName.Any(c => invalidChars.Contains(c)))
            {
                StyledMessageBox.Show(Strings.Folder_InvalidName,
                    Strings.Error, MessageBoxButton.OK, MessageBoxImage.Warning, this);
                return;
            }

            var newFolderPath = Path.Combine(SelectedPath, newFolderName);

            try
            {
                Directory.CreateDirectory(newFolderPath);

                // Refresh the tree to show the new folder
                if (FolderTreeView.SelectedItem is TreeViewItem selectedItem)
                {
                    // Reload the selected item's children
                    LoadSubfolders(selectedItem, SelectedPath);
                    selectedItem.IsExpanded = true;

                    // Navigate to and select the new folder
                    foreach (TreeViewItem child in selectedItem.Items)
                    {
                        if (child.Tag is string tag && tag.Equals(newFolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            child.IsSelected = true;
                            child.BringIntoView();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StyledMessageBox.Show(string.Format(Strings.Folder_CreateFailedFormat, ex.Message),
                    Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error, this);
            }
        }
    }

    /// <summary>
    /// Sizes use 1024-based units with one decimal place, e.g. 1536 bytes shows "1.5 KB"; anything
    /// of 1 MB or more stays in MB.
    /// </summary>
    private static string FormatFileSize(long bytes)
    {
        if (bytes < 1024) return $"{bytes} B";
        if (bytes < 1024 * 1024) return $"{bytes / 1024.0:F1} KB";
        return $"{bytes / (1024.0 * 1024.0):F1} MB";
    }

    private void Select_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

}
