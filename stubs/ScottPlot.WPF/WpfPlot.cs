// Stand-in for the ScottPlot.WPF package (not served here): a WPF control drawn by the served ScottPlot.
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ScottPlot.Interactivity;
using SkiaSharp;

namespace ScottPlot.WPF;

/// <summary>
/// WPF control showing a ScottPlot <see cref="ScottPlot.Plot"/>: the plot is rendered to a bitmap
/// on <see cref="Refresh"/> and whenever the control is resized. It takes no mouse input.
/// </summary>
public class WpfPlot : System.Windows.Controls.Control, IPlotControl
{
    private BitmapSource? _bitmap;

    public WpfPlot()
    {
        Plot = new Plot();
        Multiplot = new Multiplot(Plot);
        UserInputProcessor = new UserInputProcessor(this);
        SizeChanged += (_, _) => Refresh();
    }

    /// <summary>The plot drawn by this control.</summary>
    public Plot Plot { get; private set; }

    public IMultiplot Multiplot { get; set; }

    public UserInputProcessor UserInputProcessor { get; }

    public IPlotMenu? Menu { get; set; }

    public GRContext? GRContext => null;

    public float DisplayScale { get; set; } = 1;

    /// <summary>Renders the plot at the control's current size (in device pixels) and shows it.</summary>
    public void Refresh()
    {
        DisplayScale = DetectDisplayScale();
        var width = (int)(ActualWidth * DisplayScale);
        var height = (int)(ActualHeight * DisplayScale);
        if (width < 1 || height < 1)
            return;

        Plot.ScaleFactor = DisplayScale;
        var bytes = Plot.GetImage(width, height).GetImageBytes(ImageFormat.Png, 100);
        var bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.CacheOption = BitmapCacheOption.OnLoad;
        bitmap.StreamSource = new MemoryStream(bytes);
        bitmap.EndInit();
        bitmap.Freeze();
        _bitmap = bitmap;
        InvalidateVisual();
    }

    public float DetectDisplayScale() => (float)VisualTreeHelper.GetDpi(this).DpiScaleX;

    public void Reset() => Reset(new Plot());

    public void Reset(Plot plot)
    {
        Plot = plot;
        Multiplot = new Multiplot(plot);
        Refresh();
    }

    public void ShowContextMenu(Pixel position) { }

    public void SetCursor(Cursor cursor) { }

    protected override void OnRender(DrawingContext drawingContext)
    {
        var area = new Rect(RenderSize);
        if (Background is not null)
            drawingContext.DrawRectangle(Background, null, area);
        if (_bitmap is not null)
            drawingContext.DrawImage(_bitmap, area);
    }
}
