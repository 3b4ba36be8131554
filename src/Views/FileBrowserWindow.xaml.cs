/*
 * A dialog window for picking one or more input files. On load it fills a folder tree with the
 * ready drives plus the Documents, Desktop and Downloads folders, each given a placeholder child
 * so an expander shows, and subfolders load lazily when a node first expands. Selecting a tree
 * node lists that folder's files, filtered by the product's input extensions or, in
 * detect-by-content mode, also by file signature. Selecting list rows rebuilds SelectedFiles, and
 * the Select button closes the dialog with DialogResult true. An initial path, if given, is opened
 * by expanding the tree one folder at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Views;

public partial class FileBrowserWindow : Window
{
    /// <summary>
    /// May name a file or a folder; a file opens its containing folder, and a path that doesn't
    /// exist is ignored.
    /// </summary>
    private readonly string? _initialPath;
    /// <summary>
    /// When true, every file is listed and kept if its extension or its content signature matches;
    /// it also changes the subtitle and the empty-folder message.
    /// </summary>
    private readonly bool _detectByContent;
    private string? _currentFolderPath;

    /// <summary>
    /// Full paths of the highlighted rows; emptied whenever a different folder is listed.
    /// </summary>
    public List<string> SelectedFiles { get; private set; } = new List<string>();

    public FileBrowserWindow(string? initialPath = null, bool detectByContent = false)
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);
        _initialPath = initialPath;
        _detectByContent = detectByContent;
        // The tree is built and the initial path opened only once the window has loaded, not in
        // the constructor.
        Loaded += FileBrowserWindow_Loaded;
    }

    private void FileBrowserWindow_Loaded(object sender, RoutedEventArgs e)
    {
        if (_detectByContent)
            SubtitleText.Text = Strings.FileBrowser_DetectSubtitle;

        // Load drives
        LoadDrives();

        // Navigate to initial path if provided
        if (!string.IsNullOrEmpty(_initialPath))
        {
            string? navPath = _initialPath;
            // If it's a file, navigate to its directory
            if (File.Exists(_initialPath))
                navPath = Path.GetDirectoryName(_initialPath);

            if (!string.IsNullOrEmpty(navPath) && Directory.Exists(navPath))
            {
                NavigateToPath(navPath);
            }
        }
    }

    private void LoadDrives()
    {
        FolderTreeView.Items.Clear();

        var drives = DriveInfo.GetDrives();
        foreach (var drive in drives)
        {
            // Drives that are not ready are skipped; reading VolumeLabel on such a drive would
            // throw.
            if (!drive.IsReady) continue;

            // The Tag holds the root path, such as "C:\", which NavigateToPath matches against.
            var driveItem = new TreeViewItem
            {
                Header = CreateFolderHeader($"💾 {drive.Name}", drive.VolumeLabel),
                Tag = drive.RootDirectory.FullName
            };

            // Add a dummy child to show expand arrow
            driveItem.Items.Add(new TreeViewItem { Header = Strings.Folder_Loading });
            // The Folder_Loading placeholder is what FolderItem_Expanded looks for to decide that
            // children still need loading.
            driveItem.Expanded += FolderItem_Expanded;
            FolderTreeView.Items.Add(driveItem);
        }

        // Add special folders
        AddSpecialFolder(Strings.Folder_SpecialDocuments, Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
        AddSpecialFolder(Strings.Folder_SpecialDesktop, Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        // Downloads is built from the user profile path, because Environment.SpecialFolder has no
        // Downloads value.
        AddSpecialFolder(Strings.Folder_SpecialDownloads, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));
    }

    private void AddSpecialFolder(string name, string path)
    {
        if (!Directory.Exists(path)) return;

        var item = new TreeViewItem
        {
            Header = CreateFolderHeader(name, ""),
            Tag = path
        };

        item.Items.Add(new TreeViewItem { Header = Strings.Folder_Loading });
        item.Expanded += FolderItem_Expanded;
        FolderTreeView.Items.Add(item);
    }

    private TextBlock CreateFolderHeader(string name, string? subtext)
    {
        // For example "💾 C:\" with the label "System" becomes "💾 C:\  (System)"; a null or empty
        // subtext leaves the name alone.
        string display = string.IsNullOrEmpty(subtext) ? name : $"{name}  ({subtext})";
        return new TextBlock
        {
            Text = display,
            VerticalAlignment = System.Windows.VerticalAlignment.Center
        };
    }

    private void FolderItem_Expanded(object sender, RoutedEventArgs e)
    {
        if (sender is not TreeViewItem item) return;
        if (item.Tag is not string path) return;

        // Check if children are already loaded (not just the dummy)
        if (item.Items.Count == 1 && item.Items[0] is TreeViewItem dummy)
        {
            if (dummy.Header?.ToString() == Strings.Folder_Loading)
            {
                LoadSubfolders(item, path);
            }
        }
    }

    private void LoadSubfolders(TreeViewItem parent, string path)
    {
        // The placeholder is removed first, so a folder that cannot be read ends up with no
        // children at all.
        parent.Items.Clear();

        try
        {
            var dirs = Directory.GetDirectories(path)
                .OrderBy(d => Path.GetFileName(d))
                .ToArray();

            foreach (var dir in dirs)
            {
                try
                {
                    // Each subfolder has its own try, so one unreadable folder does not stop the
                    // others from being added.
                    var dirInfo = new DirectoryInfo(dir);
                    // Skip hidden and system folders
                    if ((dirInfo.Attributes & FileAttributes.Hidden) != 0 ||
                        (dirInfo.Attributes & FileAttributes.System) != 0)
                        continue;

                    var item = new TreeViewItem
                    {
                        Header = CreateFolderHeader($"📁 {dirInfo.Name}", null),
                        Tag = dir
                    };

                    // Check if subfolder has subfolders (for expand arrow)
                    try
                    {
                        // Probes one level deeper only to decide whether this node gets a
                        // placeholder and handler; if the probe fails or finds nothing, the node
                        // shows no expander.
                        var subDirs = Directory.GetDirectories(dir);
                        if (subDirs.Any())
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

        _currentFolderPath = path;
        LoadFileList(path);
    }

    private void LoadFileList(string path)
    {
        FileListBox.Items.Clear();
        // The old selection is dropped before listing, which disables the Select button until the
        // user picks from the new folder.
        SelectedFiles.Clear();
        UpdateSelectedFilesDisplay();

        try
        {
            IEnumerable<string> files;
            if (_detectByContent)
            {
                // List all files for signature detection
                files = Directory.GetFiles(path, "*", SearchOption.TopDirectoryOnly);
            }
            else
            {
                // List only supported input files
                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var matched = new List<string>();

                foreach (var ext in App.Product.InputExtensions)
                {
                    foreach (var f in Directory.GetFiles(path, "*" + ext, SearchOption.TopDirectoryOnly))
                    {
                        if (seen.Add(f)) matched.Add(f);
                    }
                }

                files = matched;
            }

            // Companion-only files are dropped, then each remaining file must have an input
            // extension; the signature check runs only in detect mode and only for files whose
            // extension did not match. Results are sorted by name.
            var fileItems = files
                .Where(f => !WpdConverter.Core.Conversion.CompanionInputFiles.IsCompanionOnly(f))
                .Where(f => App.Product.HasInputExtension(f) || (_detectByContent && App.Product.MatchesSignature(f)))
                .Select(f => new FileInfo(f))
                .OrderBy(f => f.Name)
                .Select(f => new FileItem { FullPath = f.FullName, Name = f.Name, SizeFormatted = FormatFileSize(f.Length) })
                .ToList();

            if (fileItems.Count > 0)
            {
                foreach (var item in fileItems)
                {
                    FileListBox.Items.Add(item);
                }
                NoFilesText.Visibility = Visibility.Collapsed;
                FileListBox.Visibility = Visibility.Visible;
                FileCountText.Text = fileItems.Count == 1
                    ? string.Format(Strings.FileBrowser_FileCountOne, fileItems.Count)
                    : string.Format(Strings.FileBrowser_FileCountMany, fileItems.Count);
            }
            else
            {
                FileListBox.Visibility = Visibility.Collapsed;
                NoFilesText.Visibility = Visibility.Visible;
                NoFilesText.Text = _detectByContent
                    ? Strings.FileBrowser_NoDetected
                    : Strings.FileBrowser_NoFiles;
                FileCountText.Text = "";
            }
        }
        catch (Exception ex)
        {
            FileListBox.Visibility = Visibility.Collapsed;
            NoFilesText.Visibility = Visibility.Visible;
            NoFilesText.Text = string.Format(Strings.Folder_CannotAccessFormat, ex.Message);
            FileCountText.Text = "";
        }
    }

    private void FileListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Rebuilt from SelectedItems on every change, so it always mirrors what the list shows as
        // selected.
        SelectedFiles.Clear();
        foreach (var item in FileListBox.SelectedItems)
        {
            if (item is FileItem fi)
                SelectedFiles.Add(fi.FullPath);
        }
        UpdateSelectedFilesDisplay();
    }

    private void UpdateSelectedFilesDisplay()
    {
        // Select is enabled only when at least one file is selected.
        if (SelectedFiles.Count == 0)
        {
            SelectedFilesText.Text = Strings.NoneLabel;
            SelectButton.IsEnabled = false;
        }
        else if (SelectedFiles.Count == 1)
        {
            SelectedFilesText.Text = Path.GetFileName(SelectedFiles[0]);
            SelectButton.IsEnabled = true;
        }
        else
        {
            SelectedFilesText.Text = string.Format(Strings.FileBrowser_SelectedCountFormat, SelectedFiles.Count);
            SelectButton.IsEnabled = true;
        }
    }

    private void SelectAll_Click(object sender, RoutedEventArgs e)
    {
        // SelectAll and UnselectAll raise SelectionChanged, which updates SelectedFiles and the
        // summary text.
        FileListBox.SelectAll();
    }

    private void SelectNone_Click(object sender, RoutedEventArgs e)
    {
        FileListBox.UnselectAll();
    }

    private void NavigateToPath(string path)
    {
        // Split path into segments and find matching drive
        var parts = path.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;

        // Find matching drive
        string rootPath = parts[0] + "\\";
        TreeViewItem? currentItem = null;

        // Only drive nodes can match a bare root; special-folder Tags are full folder paths.
        foreach (TreeViewItem drive in FolderTreeView.Items)
        {
            if (drive.Tag is string tag && tag.Equals(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                currentItem = drive;
                break;
            }
        }

        if (currentItem == null) return;

        // Build full path gradually
        string currentPath = rootPath;
        // Setting IsExpanded raises Expanded, which loads the children right away, so the loop
        // below can search them.
        currentItem.IsExpanded = true;

        // Load subfolders and navigate
        for (int i = 1; i < parts.Length; i++)
        {
            // Path.Combine("C:\", "Data") gives "C:\Data", the same form as the Tags set from
            // Directory.GetDirectories.
            currentPath = Path.Combine(currentPath, parts[i]);

            TreeViewItem? found = null;
            foreach (TreeViewItem child in currentItem.Items)
            {
                if (child.Tag is string childTag && childTag.Equals(currentPath, StringComparison.OrdinalIgnoreCase))
                {
                    found = child;
                    break;
                }
            }

            // A hidden, missing or unreadable step stops the walk, leaving the deepest folder
            // matched so far to be selected.
            if (found == null) break;

            found.IsExpanded = true;
            currentItem = found;
        }

        // Select final item
        if (currentItem != null)
        {
            // Selecting raises SelectedItemChanged, which lists that folder's files.
            currentItem.IsSelected = true;
            currentItem.BringIntoView();
            FolderTreeView.Focus();
        }
    }

    private static string FormatFileSize(long bytes)
    {
        // Uses 1024-based units with one decimal: 1536 bytes gives "1.5 KB" and 5242880 gives "5.0
        // MB"; anything larger still shows in MB.
        if (bytes < 1024) return $"{bytes} B";
        if (bytes < 1024 * 1024) return $"{bytes / 1024.0:F1} KB";
        return $"{bytes / (1024.0 * 1024.0):F1} MB";
    }

    private void Select_Click(object sender, RoutedEventArgs e)
    {
        // DialogResult true is the signal that SelectedFiles holds the user's choice.
        DialogResult = true;
        Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    /// <summary>
    /// One row of the file list; FullPath goes into SelectedFiles, while Name and SizeFormatted are
    /// display text.
    /// </summary>
    public class FileItem
    {
        public string FullPath { get; set; } = "";
        public string Name { get; set; } = "";
        public string SizeFormatted { get; set; } = "";
    }
}
