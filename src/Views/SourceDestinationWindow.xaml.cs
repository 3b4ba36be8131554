/*
 * Runs a three-step WPF setup wizard that gathers conversion sources, output formats and a
 * destination into an OnboardingAnswers object, which the caller reads after the dialog closes.
 * ShowStep shows one step panel at a time and relabels the controls. Next_Click and Back_Click
 * move between adjacent OnboardingStep values, and the last step calls Finish. Files and folders
 * picked in the browse dialogs go into Answers straight away, while subfolder choice, formats,
 * output mode and output folder are read from the controls only in Finish. DialogResult is set to
 * true only by Finish and to false by Skip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WpdConverter.Core.Conversion;

namespace QuattroProConverter.App.Views;

/// <summary>
/// The values follow the order of the wizard pages, and Next and Back only move between
/// neighbouring values.
/// </summary>
internal enum OnboardingStep
{
    Files,
    Formats,
    Destination
}

internal sealed class OnboardingAnswers
{
    /// <summary>
    /// The browse handlers keep this list and Folders free of paths that differ only in letter
    /// case.
    /// </summary>
    public List<string> Files { get; } = [];
    public List<string> Folders { get; } = [];
    public bool IncludeSubfolders { get; set; } = true;
    /// <summary>
    /// Starts as Xlsx alone, and Finish replaces the contents with the formats checked on the form.
    /// </summary>
    public List<OutputFormat> Formats { get; } = [OutputFormat.Xlsx];
    public OutputMode OutputMode { get; set; }
    public string? OutputDirectory { get; set; }
    /// <summary>
    /// Finish sets this to true only when at least one file or folder was chosen.
    /// </summary>
    public bool StartConversion { get; set; }
}

/// <summary>
/// Three-step setup wizard.
/// Mirrors the main window quick start: source → output settings → destination.
/// </summary>
public partial class OnboardingWizardWindow : Window
{
    /// <summary>
    /// Back_Click and Next_Click switch on this value, so it must change only through ShowStep,
    /// which also updates the visible panel.
    /// </summary>
    private OnboardingStep _step = OnboardingStep.Files;
    /// <summary>
    /// Set while Format_CheckChanged re-checks a box, so the Checked event raised by that change
    /// returns at once instead of running the rule again.
    /// </summary>
    private bool _suppressFormatCheck;

    /// <summary>
    /// An indeterminate (null) check state counts as not checked.
    /// </summary>
    internal bool DontShowAgain => DontShowAgainCheckBox.IsChecked == true;
    internal OnboardingAnswers Answers { get; } = new();

    public OnboardingWizardWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);
        // Sets panel visibility, labels and the Back button before the window is first shown.
        ShowStep(OnboardingStep.Files);
    }

    private void ShowStep(OnboardingStep step)
    {
        _step = step;
        StepFiles.Visibility = step == OnboardingStep.Files ? Visibility.Visible : Visibility.Collapsed;
        StepFormats.Visibility = step == OnboardingStep.Formats ? Visibility.Visible : Visibility.Collapsed;
        StepDestination.Visibility = step == OnboardingStep.Destination ? Visibility.Visible : Visibility.Collapsed;
        BackButton.IsEnabled = step != OnboardingStep.Files;

        switch (step)
        {
            case OnboardingStep.Files:
                StepLabel.Text = "Step 1 of 3";
                StepHint.Text = "Add files or a folder — the same Browse buttons as SOURCE on the main window.";
                NextButton.Content = "Next";
                break;
            case OnboardingStep.Formats:
                StepLabel.Text = "Step 2 of 3";
                StepHint.Text = "Pick output formats — the same choices as OUTPUT SETTINGS.";
                NextButton.Content = "Next";
                break;
            case OnboardingStep.Destination:
                StepLabel.Text = "Step 3 of 3";
                StepHint.Text = "Choose a destination — the same options as Destination on the main window.";
                // The button text is chosen when the step is entered, so it reflects the sources
                // chosen at that moment.
                NextButton.Content = HasSourceSelection() ? "Convert" : "Finish";
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(step), step, null);
        }
    }

    private bool HasSourceSelection() => Answers.Files.Count > 0 || Answers.Folders.Count > 0;

    /// <summary>
    /// Picks a start folder for the browse dialogs in this order: last added folder, then the
    /// folder of the last added file, then the saved LastSourceDirectory, else null. For example,
    /// with no folders and files C:\a\x.wpd and D:\b\y.wpd, it returns D:\b.
    /// </summary>
    private string? CurrentSourceDirectory()
    {
        if (Answers.Folders.Count > 0)
            return Answers.Folders[^1];
        if (Answers.Files.Count > 0)
            return Path.GetDirectoryName(Answers.Files[^1]);
        if (!string.IsNullOrWhiteSpace(Settings.Default.LastSourceDirectory))
            return Settings.Default.LastSourceDirectory;
        return null;
    }

    private void BrowseFolder_Click(object sender, RoutedEventArgs e)
    {
        var startDir = CurrentSourceDirectory();
        var dialog = new FolderBrowserWindow(startDir)
        {
            Owner = this,
            IncludeSubfolders = IncludeSubfoldersCheckBox.IsChecked == true
        };

        if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.SelectedPath))
        {
            // The case-insensitive check treats C:\Data and c:\data as the same folder, so it is
            // added only once.
            if (!Answers.Folders.Contains(dialog.SelectedPath, StringComparer.OrdinalIgnoreCase))
                Answers.Folders.Add(dialog.SelectedPath);
            UpdateSelectionSummary();
        }
    }

    private void BrowseFile_Click(object sender, RoutedEventArgs e)
    {
        var startDir = CurrentSourceDirectory();
        var dialog = new FileBrowserWindow(startDir, Settings.Default.DetectWpdByContent)
        {
            Owner = this
        };

        // A cancelled dialog or an empty selection leaves the lists and the summary unchanged.
        if (dialog.ShowDialog() == true && dialog.SelectedFiles.Count > 0)
        {
            foreach (var file in dialog.SelectedFiles)
            {
                if (!Answers.Files.Contains(file, StringComparer.OrdinalIgnoreCase))
                    Answers.Files.Add(file);
            }
            UpdateSelectionSummary();
        }
    }

    private void ClearSelection_Click(object sender, MouseButtonEventArgs e)
    {
        Answers.Files.Clear();
        Answers.Folders.Clear();
        UpdateSelectionSummary();
    }

    /// <summary>
    /// Builds one line per folder, followed by one line that counts the files and lists their
    /// names. For example, two files give "2 files: a.wpd, b.wpd".
    /// </summary>
    private void UpdateSelectionSummary()
    {
        if (!HasSourceSelection())
        {
            SelectionSummary.Text = "No files or folder selected yet.";
            return;
        }

        var lines = new List<string>();
        if (Answers.Folders.Count > 0)
            lines.AddRange(Answers.Folders.Select(f => $"Folder: {f}"));
        if (Answers.Files.Count > 0)
        {
            lines.Add($"{Answers.Files.Count} file{(Answers.Files.Count == 1 ? "" : "s")}: " +
                      string.Join(", ", Answers.Files.Select(Path.GetFileName)));
        }
        SelectionSummary.Text = string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Makes sure at least one format stays checked by checking the box again when unchecking it
    /// would leave none.
    /// </summary>
    private void Format_CheckChanged(object sender, RoutedEventArgs e)
    {
        if (_suppressFormatCheck)
            return;

        // GetSelectedFormats reads the current box states, so the box just unchecked is already
        // left out of the count.
        if (sender is ToggleButton toggle && toggle.IsChecked == false && GetSelectedFormats().Count == 0)
        {
            _suppressFormatCheck = true;
            toggle.IsChecked = true;
            _suppressFormatCheck = false;
        }
    }

    /// <summary>
    /// The list follows the fixed order of these checks, not the order in which the boxes were
    /// clicked.
    /// </summary>
    private List<OutputFormat> GetSelectedFormats()
    {
        var formats = new List<OutputFormat>();
        if (FormatXlsx.IsChecked == true) formats.Add(OutputFormat.Xlsx);
        if (FormatPdf.IsChecked == true) formats.Add(OutputFormat.Pdf);
        if (FormatHtml.IsChecked == true) formats.Add(OutputFormat.Html);
        if (FormatMarkdown.IsChecked == true) formats.Add(OutputFormat.Markdown);
        if (FormatCsv.IsChecked == true) formats.Add(OutputFormat.Csv);
        if (FormatXls.IsChecked == true) formats.Add(OutputFormat.Xls);
        return formats;
    }

    private void BrowseOutput_Click(object sender, RoutedEventArgs e)
    {
        // Opens in the typed output path, or in the saved LastOutputDirectory when the box is
        // blank.
        var dialog = new FolderBrowserWindow(
            string.IsNullOrWhiteSpace(OutputPathTextBox.Text) ? Settings.Default.LastOutputDirectory : OutputPathTextBox.Text)
        {
            Owner = this
        };
        dialog.ConfigureForOutputFolder();

        if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.SelectedPath))
            OutputPathTextBox.Text = dialog.SelectedPath;
    }

    private void Skip_Click(object sender, RoutedEventArgs e)
    {
        // The caller sees false; any files or folders already added stay in Answers.
        DialogResult = false;
        Close();
    }

    private void Back_Click(object sender, RoutedEventArgs e)
    {
        switch (_step)
        {
            // Back is disabled on the first step, so this case does nothing.
            case OnboardingStep.Files:
                break;
            case OnboardingStep.Formats:
                ShowStep(OnboardingStep.Files);
                break;
            case OnboardingStep.Destination:
                ShowStep(OnboardingStep.Formats);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(_step), _step, null);
        }
    }

    private void Next_Click(object sender, RoutedEventArgs e)
    {
        switch (_step)
        {
            case OnboardingStep.Files:
                ShowStep(OnboardingStep.Formats);
                break;
            case OnboardingStep.Formats:
                // Falls back to Xlsx if no box is checked on leaving the formats step.
                if (GetSelectedFormats().Count == 0)
                    FormatXlsx.IsChecked = true;
                ShowStep(OnboardingStep.Destination);
                break;
            case OnboardingStep.Destination:
                Finish();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(_step), _step, null);
        }
    }

    private void Finish()
    {
        // Mode defaults to alongside. Replace is tested first, so it wins if both it and Mirror
        // report checked.
        var outputMode = OutputMode.InPlaceAlongside;
        if (ModeReplace.IsChecked == true)
            outputMode = OutputMode.InPlaceReplace;
        else if (ModeMirror.IsChecked == true)
            outputMode = OutputMode.MirrorStructure;

        // Only mirror mode needs an output folder. Returning here keeps the wizard open on the
        // destination step.
        if (outputMode == OutputMode.MirrorStructure && string.IsNullOrWhiteSpace(OutputPathTextBox.Text))
        {
            StyledMessageBox.Show(
                "Please select an output folder.",
                "Output Required",
                MessageBoxButton.OK,
                MessageBoxImage.Warning,
                this);
            return;
        }

        Answers.IncludeSubfolders = IncludeSubfoldersCheckBox.IsChecked == true;
        // The list is cleared first so the default Xlsx entry is not kept or added twice.
        Answers.Formats.Clear();
        Answers.Formats.AddRange(GetSelectedFormats());
        if (Answers.Formats.Count == 0)
            Answers.Formats.Add(OutputFormat.Xlsx);

        Answers.OutputMode = outputMode;
        // A blank path becomes null, and any other path is trimmed.
        Answers.OutputDirectory = string.IsNullOrWhiteSpace(OutputPathTextBox.Text)
            ? null
            : OutputPathTextBox.Text.Trim();
        Answers.StartConversion = HasSourceSelection();

        // Setting true makes ShowDialog return true, after which the caller reads Answers.
        DialogResult = true;
        Close();
    }
}
