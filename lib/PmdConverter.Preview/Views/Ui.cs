/*
 * Builds the WPF pieces of code-made library windows: Setup sizes, places and themes a window, and
 * the other builders return text blocks, buttons, links and wrapping rows to go inside it.
 * ShellOpen hands a path or address to the shell and turns its usual failures into false.
 */
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PmdConverter.Preview.Views;

/// <summary>Small builders for the code-built library windows; colours follow the host's theme brushes when it has them.</summary>
internal static class Ui
{
    public static void Setup(Window window, Window? owner, string title, double width)
    {
        window.Title = title;
        window.Width = width;
        window.SizeToContent = SizeToContent.Height;
        window.ResizeMode = ResizeMode.NoResize;
        // A passed-in owner that is hidden gets no taskbar entry, yet the window is neither owned
        // by it nor centred on it.
        window.ShowInTaskbar = owner == null;
        // Only a shown window can own another.
        if (owner is { IsVisible: true })
        {
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
        else
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        // Resource references resolve by key at run time, so theme switches repaint the window; a
        // missing key leaves the default colours.
        window.SetResourceReference(Control.BackgroundProperty, "BackgroundBrush");
        window.SetResourceReference(Control.ForegroundProperty, "TextPrimaryBrush");
    }

    public static TextBlock Text(string text, bool secondary = false, double size = 13)
    {
        var block = new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, FontSize = size, Margin = new Thickness(0, 0, 0, 8) };
        if (secondary)
            block.SetResourceReference(TextBlock.ForegroundProperty, "TextSecondaryBrush");
        return block;
    }

    public static Button Button(string text, Action onClick)
    {
        // The right and bottom margins keep buttons apart when a WrapPanel wraps them onto new
        // lines.
        var button = new Button { Content = text, MinWidth = 88, Padding = new Thickness(12, 5, 12, 5), Margin = new Thickness(0, 0, 8, 8) };
        button.Click += (_, _) => onClick();
        return button;
    }

    public static TextBlock Link(string text, Action onClick)
    {
        var link = new Hyperlink(new Run(text));
        link.Click += (_, _) => onClick();
        // A Hyperlink is inline content, so it needs a TextBlock around it to be placed as a
        // UIElement.
        return new TextBlock(link) { Margin = new Thickness(0, 0, 16, 8) };
    }

    public static WrapPanel Row(params UIElement[] children)
    {
        var row = new WrapPanel();
        foreach (var child in children)
            row.Children.Add(child);
        return row;
    }

    /// <summary>Opens a file, folder or web address in its associated program; returns false when that fails.</summary>
    public static bool ShellOpen(string target)
    {
        try
        {
            // On .NET Core UseShellExecute defaults to false, so it is set here to let the shell
            // pick the associated program.
            Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
            return true;
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException or IOException)
        {
            return false;
        }
    }
}
