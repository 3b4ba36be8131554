using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Views;

/// <summary>The language menu: marks the chosen UI language and switches to another one by restarting.</summary>
public static class UiLanguage
{
    /// <summary>Checks the item whose Tag is <paramref name="current"/> (culture name, "" = system default).</summary>
    public static void ApplyLanguageMenu(ContextMenu menu, string? current)
    {
        foreach (var item in menu.Items.OfType<MenuItem>())
            item.IsChecked = string.Equals(item.Tag as string ?? "", current ?? "", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Saves <paramref name="culture"/> as the UI language, which is applied at start, and restarts
    /// the program when the user agrees; declined, the language takes effect at the next start.
    /// </summary>
    public static void PersistAndRestart(string culture, Window owner)
    {
        if (string.Equals(culture, Settings.Default.UiLanguage, StringComparison.OrdinalIgnoreCase))
            return;
        Settings.Default.UiLanguage = culture;
        Settings.Default.Save();
        if (StyledMessageBox.Show(Strings.Language_RestartRequired, Strings.Language_Title,
                MessageBoxButton.YesNo, MessageBoxImage.Question, owner) != MessageBoxResult.Yes)
            return;

        // The new instance starts once this one has closed its windows and saved their settings.
        if (Environment.ProcessPath is { } exe)
            Application.Current.Exit += (_, _) => Process.Start(new ProcessStartInfo(exe) { UseShellExecute = false });
        Application.Current.Shutdown();
    }
}
