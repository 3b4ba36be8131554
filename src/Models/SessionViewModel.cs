/*
 * Holds the display-ready fields of one past conversion session and turns its failed and skipped
 * counts and log path into WPF visibility values, so the history panel can show each indicator
 * only when it applies.
 */
using System.IO;
using System.Windows;

namespace QuattroProConverter.App.Models;

/// <summary>
/// ViewModel for a single past conversion session, shown in the history panel.
/// </summary>
public class SessionViewModel
{
    public string DateDisplay { get; set; } = "";
    public string TimeDisplay { get; set; } = "";
    public string FormatsDisplay { get; set; } = "";
    public int SuccessCount { get; set; }
    public int FailedCount { get; set; }
    public int SkippedCount { get; set; }
    public string SizeDisplay { get; set; } = "";
    public string? LogFilePath { get; set; }

    public Visibility HasFailed => FailedCount > 0 ? Visibility.Visible : Visibility.Collapsed;
    public Visibility HasSkipped => SkippedCount > 0 ? Visibility.Visible : Visibility.Collapsed;
    /// <summary>
    /// Reading this property checks the disk, so a log file deleted after the session still makes
    /// it Collapsed.
    /// </summary>
    public Visibility HasLog => !string.IsNullOrEmpty(LogFilePath) && File.Exists(LogFilePath)
        ? Visibility.Visible : Visibility.Collapsed;
}
