/*
 * Custom save dialog. The constructor fills the heading, description, filter text and a default
 * name, with the user's Documents folder as the default folder. Save_Click validates the name,
 * adds the default extension, checks and creates the folder, and asks before overwriting. Only
 * then does it set SelectedFilePath and close with true.
 */
using System.IO;
using System.Windows;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Views;

/// <summary>
/// Asks for a file name and a folder to save into. <see cref="SelectedFilePath"/> holds the full
/// path after Save; the name is checked for invalid characters and an existing file needs a yes.
/// </summary>
public partial class SaveFileWindow : Window
{
    private readonly string _defaultExtension;

    public SaveFileWindow(string heading, string description, string defaultFileName, string defaultExtension, string filter)
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        _defaultExtension = defaultExtension;
        HeadingText.Text = heading;
        // An empty description falls back to the generic subtitle.
        DescriptionText.Text = string.IsNullOrEmpty(description) ? Strings.SaveFile_Subtitle : description;
        // "PDF Files (*.pdf)|*.pdf" shows its description part beside the name box.
        FilterText.Text = filter.Split('|')[0];
        FileNameBox.Text = defaultFileName;
        FolderBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        Loaded += (_, _) =>
        {
            FileNameBox.Focus();
            // Only the name without its extension is selected, so typing keeps ".csv".
            FileNameBox.Select(0, Path.GetFileNameWithoutExtension(defaultFileName).Length);
        };
    }

    public string? SelectedFilePath { get; private set; }

    private void Input_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        // Guards against the event firing before ErrorText has been assigned.
        if (ErrorText != null)
            ErrorText.Visibility = Visibility.Collapsed;
    }

    private void Browse_Click(object sender, RoutedEventArgs e)
    {
        var dialog = new Microsoft.Win32.OpenFolderDialog();
        // Folder text that is not an existing directory leaves the folder picker's own starting
        // folder.
        if (Directory.Exists(FolderBox.Text))
            dialog.InitialDirectory = FolderBox.Text;
        if (dialog.ShowDialog(this) == true)
            FolderBox.Text = dialog.FolderName;
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        var name = FileNameBox.Text.Trim();
        var folder = FolderBox.Text.Trim();
        // Names made only of dots, such as "." or "..", are refused along with names holding
        // invalid characters.
        if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Trim('.').Length == 0)
        {
            ShowError(Strings.SaveFile_InvalidFileName);
            return;
        }
        // The extension is appended only when missing, compared case-insensitively: "report"
        // becomes "report.csv", and "Report.CSV" stays as it is.
        if (!name.EndsWith(_defaultExtension, StringComparison.OrdinalIgnoreCase))
            name += _defaultExtension;

        string path;
        try
        {
            // A relative folder is rejected through the same catch as other path errors, with the
            // folder text as the message.
            if (!Path.IsPathFullyQualified(folder))
                throw new ArgumentException(folder);
            // CreateDirectory does nothing when the folder already exists; a folder that cannot be
            // created lands in the catch below.
            Directory.CreateDirectory(folder);
            path = Path.Combine(folder, name);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            ShowError(string.Format(Strings.Folder_CannotAccessFormat, ex.Message));
            return;
        }

        // Declining the overwrite keeps the dialog open so another name can be entered.
        if (File.Exists(path) &&
            StyledMessageBox.Show(string.Format(Strings.SaveFile_OverwriteFormat, name), Strings.SaveFile_OverwriteTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Warning, this) != MessageBoxResult.Yes)
            return;

        SelectedFilePath = path;
        DialogResult = true;
    }

    private void ShowError(string message)
    {
        ErrorText.Text = message;
        ErrorText.Visibility = Visibility.Visible;
    }
}
