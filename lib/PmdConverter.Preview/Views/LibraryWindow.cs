using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PmdConverter.Preview.Localization;

namespace PmdConverter.Preview.Views;

/// <summary>One library: its converted files, a search over their names and text, and open file / open folder.</summary>
internal sealed class LibraryWindow : Window
{
    private readonly string _root;
    private readonly TextBox _search = new() { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 8) };
    private readonly ListBox _files = new();
    private readonly TextBlock _status = new() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 16, 8) };
    private readonly DispatcherTimer _debounce = new() { Interval = TimeSpan.FromMilliseconds(300) };
    private IReadOnlyList<string> _all = Array.Empty<string>();
    private int _searchVersion;

    public LibraryWindow(Window? owner, string root)
    {
        _root = root;
        Ui.Setup(this, owner, string.Format(Strings.LibraryTitleFormat, Path.GetFileName(root)), 760);
        SizeToContent = SizeToContent.Manual;
        ResizeMode = ResizeMode.CanResize;
        Height = 560;

        var top = new StackPanel();
        top.Children.Add(Ui.Text(Path.GetFileName(root), size: 20));
        top.Children.Add(Ui.Text(root, secondary: true));
        top.Children.Add(Ui.Text(Strings.SearchPrompt));
        top.Children.Add(_search);

        var bottom = Ui.Row(
            _status,
            Ui.Button(Strings.OpenFile, OpenSelected),
            Ui.Button(Strings.OpenFolder, () => Ui.ShellOpen(_root)),
            Ui.Button(Strings.Close, Close));
        bottom.Margin = new Thickness(0, 8, 0, 0);

        var layout = new DockPanel { Margin = new Thickness(20) };
        DockPanel.SetDock(top, Dock.Top);
        DockPanel.SetDock(bottom, Dock.Bottom);
        layout.Children.Add(top);
        layout.Children.Add(bottom);
        layout.Children.Add(_files);
        Content = layout;

        _files.MouseDoubleClick += (_, _) => OpenSelected();
        _search.TextChanged += (_, _) =>
        {
            _debounce.Stop();
            _debounce.Start();
        };
        _debounce.Tick += (_, _) =>
        {
            _debounce.Stop();
            RunSearch();
        };
        Loaded += async (_, _) =>
        {
            _status.Text = Strings.Loading;
            _all = await Task.Run(() =>
            {
                ConversionLibraryHost.RememberLibraryOpened(_root);
                return ConversionLibraryHost.ListLibraryFiles(_root);
            });
            RunSearch();
            _search.Focus();
            // The library's files are brought into the index; a search typed meanwhile is run again after.
            await LibraryRagHost.FlushInBackground(_root, _root);
            if (_search.Text.Trim().Length > 0)
                RunSearch();
        };
    }

    private async void RunSearch()
    {
        var query = _search.Text.Trim();
        var version = ++_searchVersion;
        IReadOnlyList<string> paths;
        try
        {
            paths = query.Length == 0 ? _all : await Task.Run(() => LibraryRagHost.Search(_root, query));
        }
        catch (Exception ex)
        {
            paths = Array.Empty<string>();
            query = ex.Message;
        }
        // A newer search has started while this one ran.
        if (version != _searchVersion)
            return;

        _files.ItemsSource = paths.Select(p => new LibraryFile(p, Path.GetRelativePath(_root, p))).ToList();
        _status.Text = query.Length == 0 ? string.Format(Strings.FilesCountFormat, paths.Count) : string.Format(Strings.MatchesCountFormat, paths.Count);
    }

    private void OpenSelected()
    {
        if (_files.SelectedItem is LibraryFile file && !Ui.ShellOpen(file.Path))
            LibraryMessageDialog.ShowInfo(this, Strings.ConversionLibrary, string.Format(Strings.CouldNotOpenFormat, file.Path));
    }

    private sealed record LibraryFile(string Path, string Display)
    {
        public override string ToString() => Display;
    }
}
