/*
 * Walks the user through the main window one step at a time. Start hooks the owner's move, resize,
 * state and close events and shows the first step. ShowStep removes the previous outlines and
 * card, outlines the step's visible targets with adorners and reopens one popup card beside their
 * combined bounds. The card's buttons, built in BuildCard, move between steps or call Finish,
 * which disposes before invoking the callback. Owner events re-run ShowStep for the current index
 * so the card follows the window, and an _index of -1 marks the tour as not running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace QuattroProConverter.App.Views;

/// <summary>
/// First-run tour of the main window: one popup card per step, placed beside (or above) the
/// step's target elements, which are outlined while the step shows. Skip or Done ends the tour
/// and calls onFinish; Dispose closes it without doing so.
/// </summary>
public sealed class ConverterUiTour : IDisposable
{
    /// <summary>The tour's own texts; StepFormat takes the step number and the step count.</summary>
    public sealed record ChromeText(string StepFormat, string Skip, string Back, string Next, string Done,
        string LabelKeepBoth, string LabelReplace, string LabelKeepFolders);

    /// <summary>One tour step: its text and the elements it points at (none = centred on the window).</summary>
    public sealed class Step
    {
        public Step(string title, string body, params FrameworkElement[] targets)
        {
            Title = title;
            Body = body;
            Targets = targets;
        }

        public string Title { get; }
        public string Body { get; }
        public IReadOnlyList<FrameworkElement> Targets { get; }

        /// <summary>Places the card above its targets instead of below.</summary>
        public bool PlaceAbove { get; init; }

        /// <summary>Adds the picture of the three destination outcomes to the card.</summary>
        public bool ShowDestinationGraphic { get; init; }
    }

    /// <summary>
    /// Path mini-language data, drawn as the folder icon in the keep-folders outcome.
    /// </summary>
    private const string FolderGeometry = "M10,4H4C2.89,4 2,4.89 2,6V18A2,2 0 0,0 4,20H20A2,2 0 0,0 22,18V8C22,6.89 21.1,6 20,6H12L10,4Z";

    private readonly Window _owner;
    private readonly ChromeText _chrome;
    private readonly IReadOnlyList<Step> _steps;
    private readonly Action _onFinish;
    /// <summary>
    /// StaysOpen keeps the card up when the user clicks elsewhere in the window. AllowsTransparency
    /// lets the card's margin, rounded corners and drop shadow render without a solid backdrop.
    /// </summary>
    private readonly Popup _popup = new() { AllowsTransparency = true, StaysOpen = true };
    /// <summary>
    /// Each adorner is stored with the layer it was added to, so ClearHighlights removes it from
    /// that same layer.
    /// </summary>
    private readonly List<(AdornerLayer Layer, Adorner Adorner)> _highlights = new();
    /// <summary>
    /// -1 means no step is showing; Owner_Moved checks it so events arriving after Dispose do
    /// nothing.
    /// </summary>
    private int _index = -1;

    public ConverterUiTour(Window owner, ChromeText chrome, IReadOnlyList<Step> steps, Action onFinish)
    {
        _owner = owner;
        _chrome = chrome;
        _steps = steps;
        _onFinish = onFinish;
    }

    public void Start()
    {
        // With an empty step list no handlers are attached and onFinish is never called.
        if (_steps.Count == 0)
            return;
        // Location, size and window-state changes all re-place the card, because its placement
        // rectangle is computed once per ShowStep.
        _owner.LocationChanged += Owner_Moved;
        _owner.SizeChanged += Owner_Moved;
        _owner.StateChanged += Owner_Moved;
        // Closing the owner disposes the tour without calling onFinish.
        _owner.Closed += Owner_Closed;
        ShowStep(0);
    }

    /// <summary>
    /// Can run more than once: removing a handler that is not attached is a no-op, and clearing an
    /// empty highlight list does nothing.
    /// </summary>
    public void Dispose()
    {
        _owner.LocationChanged -= Owner_Moved;
        _owner.SizeChanged -= Owner_Moved;
        _owner.StateChanged -= Owner_Moved;
        _owner.Closed -= Owner_Closed;
        ClearHighlights();
        _popup.IsOpen = false;
        _index = -1;
    }

    private void Owner_Moved(object? sender, EventArgs e)
    {
        if (_index >= 0)
            ShowStep(_index);
    }

    private void Owner_Closed(object? sender, EventArgs e) => Dispose();

    /// <summary>
    /// Dispose runs first, so the callback sees the tour already closed and unhooked.
    /// </summary>
    private void Finish()
    {
        Dispose();
        _onFinish();
    }

    private void ShowStep(int index)
    {
        // _index is set before the early return below, so a minimized window keeps the current
        // step, and StateChanged redraws it on restore.
        _index = index;
        var step = _steps[index];
        ClearHighlights();
        // Closing the popup before reopening it makes the popup recompute its position from the
        // new placement values.
        _popup.IsOpen = false;

        // Nothing shows while the window is minimized or when its content is not a
        // FrameworkElement, because target bounds are measured relative to that root.
        if (_owner.WindowState == WindowState.Minimized || _owner.Content is not FrameworkElement root)
            return;

        var targets = step.Targets.Where(t => t.IsVisible).ToList();
        // Scrolling the first target into view and then forcing layout makes the RenderSize and
        // transforms below reflect the scrolled position.
        targets.FirstOrDefault()?.BringIntoView();
        _owner.UpdateLayout();

        // The card sits below (or above) the union of the visible targets; a step without one is
        // centred on the window.
        var bounds = Rect.Empty;
        foreach (var target in targets)
        {
            // Targets outside the window's content tree are skipped, since TransformToAncestor
            // throws for a non-ancestor.
            if (!target.IsDescendantOf(root))
                continue;
            // Union with an empty rect yields the other rect, so the first target sets the bounds
            // and later ones widen them. For example, (10,10,100x20) and (10,40,100x20) give
            // (10,10,100x50).
            bounds.Union(target.TransformToAncestor(root).TransformBounds(new Rect(target.RenderSize)));
            var layer = AdornerLayer.GetAdornerLayer(target);
            // An element without an adorner layer still counts towards the card's position but
            // gets no outline.
            if (layer == null)
                continue;
            var adorner = new HighlightAdorner(target);
            layer.Add(adorner);
            _highlights.Add((layer, adorner));
        }

        _popup.Child = BuildCard(step, index);
        _popup.PlacementTarget = root;
        // Empty bounds covers two cases: a step with no targets, and a step whose targets are all
        // hidden or outside the root.
        if (bounds.IsEmpty)
        {
            _popup.Placement = PlacementMode.Center;
            _popup.PlacementRectangle = Rect.Empty;
            _popup.VerticalOffset = 0;
        }
        else
        {
            // The 8-pixel offset is a gap between the targets and the card; it is negative when
            // the card sits above.
            _popup.Placement = step.PlaceAbove ? PlacementMode.Top : PlacementMode.Bottom;
            _popup.PlacementRectangle = bounds;
            _popup.VerticalOffset = step.PlaceAbove ? -8 : 8;
        }
        _popup.IsOpen = true;
    }

    private void ClearHighlights()
    {
        foreach (var (layer, adorner) in _highlights)
            layer.Remove(adorner);
        _highlights.Clear();
    }

    private Border BuildCard(Step step, int index)
    {
        // On the last step Done replaces Next and Skip is left out.
        var last = index == _steps.Count - 1;
        var panel = new StackPanel();
        // StepFormat gets a 1-based number, so index 2 of 5 steps is formatted with 3 and 5.
        panel.Children.Add(Text(string.Format(_chrome.StepFormat, index + 1, _steps.Count), 11, secondary: true));
        var title = Text(step.Title, 16);
        title.FontWeight = FontWeights.SemiBold;
        title.Margin = new Thickness(0, 4, 0, 6);
        panel.Children.Add(title);
        panel.Children.Add(Text(step.Body, 13));
        if (step.ShowDestinationGraphic)
            panel.Children.Add(BuildDestinationGraphic());

        // LastChildFill is false so the last added button does not stretch. Skip docks left by
        // default, while Next and Back dock right.
        var buttons = new DockPanel { Margin = new Thickness(0, 14, 0, 0), LastChildFill = false };
        if (!last)
            buttons.Children.Add(ChromeButton(_chrome.Skip, Finish, primary: false));
        var forward = ChromeButton(last ? _chrome.Done : _chrome.Next,
            () => { if (last) Finish(); else ShowStep(index + 1); }, primary: true);
        // Forward is added before Back, so with both docked right Forward sits rightmost and Back
        // sits to its left, 8 pixels away.
        DockPanel.SetDock(forward, Dock.Right);
        buttons.Children.Add(forward);
        if (index > 0)
        {
            var back = ChromeButton(_chrome.Back, () => ShowStep(index - 1), primary: false);
            DockPanel.SetDock(back, Dock.Right);
            back.Margin = new Thickness(0, 0, 8, 0);
            buttons.Children.Add(back);
        }
        panel.Children.Add(buttons);

        var card = new Border
        {
            Width = 360,
            Padding = new Thickness(18, 14, 18, 14),
            Margin = new Thickness(12),
            CornerRadius = new CornerRadius(10),
            BorderThickness = new Thickness(2),
            Child = panel,
            Effect = new System.Windows.Media.Effects.DropShadowEffect { BlurRadius = 14, ShadowDepth = 2, Opacity = 0.35 }
        };
        // Resource references, unlike FindResource values, let the open card follow theme changes.
        card.SetResourceReference(Border.BackgroundProperty, "CardBrush");
        card.SetResourceReference(Border.BorderBrushProperty, "AccentBrush");
        return card;
    }

    /// <summary>The three destination outcomes side by side: keep both, replace, keep folders.</summary>
    private UIElement BuildDestinationGraphic()
    {
        var grid = new UniformGrid { Columns = 3, Margin = new Thickness(0, 12, 0, 0) };
        // In the replace outcome, a faded and struck-through QPW chip beside the XLSX chip stands
        // for the removed original.
        grid.Children.Add(Outcome(_chrome.LabelKeepBoth, Chip("QPW", faded: false), Chip("XLSX", faded: false)));
        grid.Children.Add(Outcome(_chrome.LabelReplace, Chip("QPW", faded: true), Chip("XLSX", faded: false)));
        var folder = new Path
        {
            Data = Geometry.Parse(FolderGeometry),
            Width = 18,
            Height = 18,
            Stretch = Stretch.Uniform,
            Margin = new Thickness(0, 0, 4, 0),
            VerticalAlignment = VerticalAlignment.Center
        };
        folder.SetResourceReference(Shape.FillProperty, "AccentBrush");
        grid.Children.Add(Outcome(_chrome.LabelKeepFolders, folder, Chip("XLSX", faded: false)));
        return grid;
    }

    private static UIElement Outcome(string label, params UIElement[] items)
    {
        var row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
        foreach (var item in items)
            row.Children.Add(item);
        var caption = Text(label, 11, secondary: true);
        caption.TextAlignment = TextAlignment.Center;
        caption.Margin = new Thickness(0, 6, 0, 0);
        var column = new StackPanel { Margin = new Thickness(2) };
        column.Children.Add(row);
        column.Children.Add(caption);
        var box = new Border
        {
            Child = column,
            Padding = new Thickness(4, 8, 4, 6),
            Margin = new Thickness(2),
            CornerRadius = new CornerRadius(6),
            BorderThickness = new Thickness(1)
        };
        box.SetResourceReference(Border.BorderBrushProperty, "BorderBrush");
        box.SetResourceReference(Border.BackgroundProperty, "SurfaceBrush");
        return box;
    }

    /// <summary>A small file badge; a faded one with a strike line stands for a removed original.</summary>
    private static UIElement Chip(string text, bool faded)
    {
        var label = Text(text, 10);
        label.FontWeight = FontWeights.SemiBold;
        label.TextDecorations = faded ? TextDecorations.Strikethrough : null;
        var chip = new Border
        {
            Child = label,
            Padding = new Thickness(4, 1, 4, 1),
            Margin = new Thickness(1, 0, 1, 0),
            CornerRadius = new CornerRadius(3),
            BorderThickness = new Thickness(1),
            Opacity = faded ? 0.4 : 1.0
        };
        chip.SetResourceReference(Border.BorderBrushProperty, faded ? "TextSecondaryBrush" : "AccentBrush");
        return chip;
    }

    /// <summary>
    /// Every text block wraps, so long localized strings make the 360-wide card taller instead of
    /// wider.
    /// </summary>
    private static TextBlock Text(string text, double size, bool secondary = false)
    {
        var block = new TextBlock { Text = text, FontSize = size, TextWrapping = TextWrapping.Wrap };
        block.SetResourceReference(TextBlock.ForegroundProperty, secondary ? "TextSecondaryBrush" : "TextPrimaryBrush");
        return block;
    }

    private static Button ChromeButton(string text, Action onClick, bool primary)
    {
        var button = new Button { Content = text, MinWidth = 72, Padding = new Thickness(12, 4, 12, 4) };
        if (primary)
        {
            button.SetResourceReference(Control.BackgroundProperty, "AccentBrush");
            // Only the primary button gets the accent background with white text; the others keep
            // the default button look.
            button.Foreground = Brushes.White;
        }
        button.Click += (_, _) => onClick();
        return button;
    }

    /// <summary>Accent outline drawn around a target element while its step shows.</summary>
    private sealed class HighlightAdorner : Adorner
    {
        /// <summary>
        /// The outline is not hit-testable, so clicks pass through it to the highlighted control.
        /// </summary>
        public HighlightAdorner(UIElement target) : base(target) => IsHitTestVisible = false;

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Falls back to SteelBlue when the accent brush cannot be found from the adorner.
            var accent = TryFindResource("AccentBrush") as Brush ?? Brushes.SteelBlue;
            var rect = new Rect(AdornedElement.RenderSize);
            // Inflating by 3 on each side draws the outline just outside the element, so a 100x20
            // element gets a 106x26 rectangle with 6-pixel corners.
            rect.Inflate(3, 3);
            drawingContext.DrawRoundedRectangle(null, new Pen(accent, 2), rect, 6, 6);
        }
    }
}
