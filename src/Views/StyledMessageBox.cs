using System.Windows;

namespace QuattroProConverter.App.Views;

/// <summary>A message box that always sits over its owner window.</summary>
public static class StyledMessageBox
{
    public static MessageBoxResult Show(string message, string title, MessageBoxButton buttons, MessageBoxImage image, Window owner) =>
        owner is { IsLoaded: true }
            ? MessageBox.Show(owner, message, title, buttons, image)
            : MessageBox.Show(message, title, buttons, image);
}
