using System.Windows;
using System.Windows.Controls;
using PmdConverter.Preview.Localization;

namespace PmdConverter.Preview.Views;

/// <summary>Plain modal message and confirmation dialogs.</summary>
public static class LibraryMessageDialog
{
    public static void ShowInfo(Window owner, string title, string message) =>
        Show(owner, title, message, Strings.OK, null);

    /// <summary>True when the user picks <paramref name="confirmText"/>.</summary>
    public static bool Confirm(Window owner, string title, string message, string confirmText, string cancelText) =>
        Show(owner, title, message, confirmText, cancelText);

    private static bool Show(Window? owner, string title, string message, string confirmText, string? cancelText)
    {
        var window = new Window();
        Ui.Setup(window, owner, title, 420);
        var confirm = Ui.Button(confirmText, () => window.DialogResult = true);
        confirm.IsDefault = true;
        var buttons = Ui.Row(confirm);
        buttons.HorizontalAlignment = HorizontalAlignment.Right;
        if (cancelText == null)
        {
            confirm.IsCancel = true;
        }
        else
        {
            var cancel = Ui.Button(cancelText, () => window.DialogResult = false);
            cancel.IsCancel = true;
            buttons.Children.Add(cancel);
        }

        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Ui.Text(message));
        panel.Children.Add(buttons);
        window.Content = panel;
        return window.ShowDialog() == true;
    }
}
