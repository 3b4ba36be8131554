/*
 * Lets the user edit the product's font mappings in a grid and store them only when Save is
 * pressed. The constructor loads the stored entries, copies each one and binds the copies to the
 * grid; the add, remove and reset buttons change only that in-memory collection. Save sends the
 * completed rows to FontMappingService and closes with DialogResult true, while Cancel closes with
 * false and stores nothing.
 */
using System.Collections.ObjectModel;
using System.Windows;
using QuattroProConverter.App.Localization;
using QuattroProConverter.App.Services;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Services;

namespace QuattroProConverter.App.Views;

public partial class FontMappingWindow : Window
{
    private readonly ObservableCollection<FontMappingEntry> _mappings;
    private readonly ProductConfiguration _product;

    /// <summary>
    /// The fonts installed on the system — drives the target picker.
    /// </summary>
    public IReadOnlyList<string> AvailableFonts { get; } = InstalledFontNames.All;

    public FontMappingWindow(ProductConfiguration product)
    {
        _product = product;
        InitializeComponent();
        DataContext = this;

        // Load existing mappings so the grid can be edited in place
        var loaded = FontMappingService.Load(_product);
        // Each row is a new copy, so grid edits never reach the objects the service returned until
        // Save writes them back.
        _mappings = new ObservableCollection<FontMappingEntry>(loaded.Select(CloneEntry));

        MappingsGrid.ItemsSource = _mappings;
    }

    /// <summary>
    /// A row with a blank or whitespace-only source or target is skipped; for example, a row added
    /// with AddRow and never filled in is not saved.
    /// </summary>
    private IEnumerable<FontMappingEntry> GetMappings()
    {
        // Drop incomplete rows so we never persist a half-filled mapping
        return _mappings
            .Where(mapping => !string.IsNullOrWhiteSpace(mapping.SourceFont) && !string.IsNullOrWhiteSpace(mapping.TargetFont))
            .Select(CloneEntry);
    }

    private void AddRow_Click(object sender, RoutedEventArgs e)
    {
        var row = new FontMappingEntry();
        _mappings.Add(row);
        // Forces the grid to build the new row's container before scrolling to it and putting its
        // first column into edit mode.
        MappingsGrid.UpdateLayout();
        MappingsGrid.ScrollIntoView(row);
        MappingsGrid.SelectedItem = row;
        MappingsGrid.CurrentCell = new System.Windows.Controls.DataGridCellInfo(row, MappingsGrid.Columns[0]);
        MappingsGrid.BeginEdit();
    }

    private void RemoveRow_Click(object sender, RoutedEventArgs e)
    {
        if (MappingsGrid.SelectedItem is FontMappingEntry entry)
        {
            _mappings.Remove(entry);
        }
    }

    private void ResetDefaults_Click(object sender, RoutedEventArgs e)
    {
        var answer = StyledMessageBox.Show(
            Strings.Prod_Remove_all_custom_font_mappings,
            Strings.FontMapping_ResetTitle,
            MessageBoxButton.YesNo, MessageBoxImage.Question, this);

        if (answer == MessageBoxResult.Yes)
        {
            // Only empties the grid; the stored mappings stay unchanged unless Save follows, and
            // Cancel leaves them as they were.
            _mappings.Clear();
        }
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        FontMappingService.Save(_product, GetMappings());
        DialogResult = true;
        Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    /// <summary>
    /// Copies only the source and target font names.
    /// </summary>
    private static FontMappingEntry CloneEntry(FontMappingEntry entry) => new()
    {
        SourceFont = entry.SourceFont,
        TargetFont = entry.TargetFont
    };
}
