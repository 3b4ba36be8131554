using System.Windows;

namespace QuattroProConverter.App.Views;

/// <summary>
/// Restores a window's saved position and size when it opens and hands the current ones back when
/// it closes. A saved position is used only while it still lies on one of the screens.
/// </summary>
public static class WindowPlacement
{
    /// <summary>A window's normal (restored) bounds and whether it was maximized.</summary>
    public sealed record Placement(double Left, double Top, double Width, double Height, bool Maximized);

    // How much of the window must stay on the desktop: a grip of its title bar.
    private const double MinVisibleWidth = 100;
    private const double MinVisibleHeight = 40;

    /// <summary>Applies <paramref name="load"/>'s placement now and calls <paramref name="save"/> when the window closes.</summary>
    public static void Attach(Window window, Func<Placement?> load, Action<Placement> save)
    {
        if (load() is { } placement)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = placement.Left;
            window.Top = placement.Top;
            window.Width = placement.Width;
            window.Height = placement.Height;
            if (placement.Maximized)
                window.WindowState = WindowState.Maximized;
        }

        window.Closing += (_, _) =>
        {
            // RestoreBounds holds the normal bounds while maximized or minimized.
            var bounds = window.WindowState == WindowState.Normal
                ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight)
                : window.RestoreBounds;
            if (bounds.IsEmpty || bounds.Width <= 0 || bounds.Height <= 0)
                return;
            save(new Placement(bounds.Left, bounds.Top, bounds.Width, bounds.Height, window.WindowState == WindowState.Maximized));
        };
    }

    /// <summary>
    /// The saved placement, or null when nothing usable was saved or it lies off every screen
    /// (a monitor was removed or the resolution shrank).
    /// </summary>
    public static Placement? TryLoad(double left, double top, double width, double height, string windowState)
    {
        if (!double.IsFinite(left) || !double.IsFinite(top) || !(width > 0) || !(height > 0) ||
            !double.IsFinite(width) || !double.IsFinite(height))
            return null;

        var screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
            SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
        var onScreen = top >= screen.Top && top + MinVisibleHeight <= screen.Bottom &&
                       left + width - MinVisibleWidth >= screen.Left && left + MinVisibleWidth <= screen.Right;
        if (!onScreen)
            return null;

        return new Placement(left, top, Math.Min(width, screen.Width), Math.Min(height, screen.Height),
            string.Equals(windowState, "Maximized", StringComparison.OrdinalIgnoreCase));
    }
}
