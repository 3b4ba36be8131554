using System.Windows;
using System.Windows.Controls;
using PmdConverter.Preview.Localization;

namespace PmdConverter.Preview.Views;

/// <summary>A modeless busy window with a Cancel button; the caller closes it through the returned handle.</summary>
public static class LibraryProgressDialog
{
    public static LibraryProgressHandle Show(Window owner, string title, string message)
    {
        var window = new Window();
        Ui.Setup(window, owner, title, 380);
        var handle = new LibraryProgressHandle(window);

        var bar = new ProgressBar { IsIndeterminate = true, Height = 6, Margin = new Thickness(0, 4, 0, 12) };
        bar.SetResourceReference(FrameworkElement.StyleProperty, "ModernProgressBar");
        var cancel = Ui.Button(Strings.Cancel, window.Close);
        cancel.IsCancel = true;
        cancel.HorizontalAlignment = HorizontalAlignment.Right;

        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Ui.Text(message));
        panel.Children.Add(bar);
        panel.Children.Add(cancel);
        window.Content = panel;
        window.Show();
        return handle;
    }
}

/// <summary>The open busy window: cancelled when the user closes it, closed by the caller when the work ends.</summary>
public sealed class LibraryProgressHandle
{
    private readonly Window _window;
    private readonly CancellationTokenSource _cancellation = new();
    private bool _closed;
    private bool _closedByCaller;

    internal LibraryProgressHandle(Window window)
    {
        _window = window;
        window.Closed += (_, _) =>
        {
            _closed = true;
            // Closing the window any other way than through Close() means the user cancelled.
            if (!_closedByCaller)
                _cancellation.Cancel();
        };
    }

    public CancellationToken CancellationToken => _cancellation.Token;

    public void Close()
    {
        _closedByCaller = true;
        if (!_closed)
            _window.Close();
    }
}
