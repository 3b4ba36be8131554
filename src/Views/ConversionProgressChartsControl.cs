/*
 * Builds a WPF control that shows four ScottPlot charts in a two-by-two grid, with a
 * lifetime-total card below them, and redraws all of them from each ConversionChartSnapshot it is
 * given. ApplySnapshot stores the snapshot, recolors titles, captions and cards, rebuilds every
 * chart from scratch, then calls Refresh on all four plots. The stored snapshot is replayed on
 * Loaded and by ApplyThemeColors, so colors track the current theme. Every color is read from
 * application brush resources at draw time and checked by RGB channel sum to pick readable text
 * and accent colors. Reset drops the stored snapshot and leaves empty, styled plots.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WpdConverter.Core.Conversion;
using ScottPlot;
using ScottPlot.Plottables;
using ScottPlot.TickGenerators;
using ScottPlot.WPF;
using Color = ScottPlot.Color;
using Colors = ScottPlot.Colors;
using Orientation = ScottPlot.Orientation;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using QPS = QuattroProConverter.App.Localization.Strings;

namespace QuattroProConverter.App.Views;

/// <summary>
/// Four live conversion charts (progress, rate, by size, remaining by type) plus a lifetime total.
/// </summary>
public sealed class ConversionProgressChartsControl : UserControl
{
    /// <summary>
    /// Largest number of bars in the remaining-by-type chart. FoldTypes keeps seven types and sums
    /// the rest into one "other" bar, so the palette of eight gives each bar its own color.
    /// </summary>
    private const int TypeBarTopN = 8;

    private readonly WpfPlot _progressPlot = CreatePlot();
    private readonly WpfPlot _ratePlot = CreatePlot();
    private readonly WpfPlot _sizePlot = CreatePlot();
    private readonly WpfPlot _remainingPlot = CreatePlot();
    private readonly TextBlock _progressCaption = CreateCaption();
    private readonly TextBlock _progressLegend = CreateCaption();
    private readonly TextBlock _rateCaption = CreateCaption();
    private readonly TextBlock _lifetimeTotalText = CreateLifetimeTotalText();
    /// <summary>
    /// WrapPlot and the constructor register every title, caption and card border here, so
    /// ApplyDashboardChrome can recolor them all on theme or size changes without walking the
    /// visual tree.
    /// </summary>
    private readonly List<TextBlock> _chromeTitles = [];
    private readonly List<TextBlock> _chromeCaptions = [];
    private readonly List<Border> _chromeCards = [];
    /// <summary>
    /// Last snapshot drawn, replayed by Loaded and ApplyThemeColors so the charts can be rebuilt
    /// with fresh colors. It is null before the first snapshot and after Reset.
    /// </summary>
    private ConversionChartSnapshot? _lastSnapshot;

    public ConversionProgressChartsControl()
    {
        // Both star rows and both star columns split the space equally between the four chart
        // cards. MinHeight 0 lets the rows shrink below their content when the host is small.
        var grid = new Grid { ClipToBounds = false };
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star), MinHeight = 0 });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star), MinHeight = 0 });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        AddCell(grid, WrapPlot(QPS.Charts_Progress, _progressPlot, _progressCaption, _progressLegend), 0, 0);
        AddCell(grid, WrapPlot(QPS.Charts_ConversionRate, _ratePlot, _rateCaption), 0, 1);
        AddCell(grid, WrapPlot(QPS.Charts_BySize, _sizePlot), 1, 0);
        AddCell(grid, WrapPlot(QPS.Charts_RemainingByType, _remainingPlot), 1, 1);

        // The outer grid puts the chart grid in a star row that takes the leftover height and the
        // lifetime card in an auto row beneath it.
        var footerGrid = new Grid { Margin = new Thickness(0, 4, 0, 0), ClipToBounds = false };
        footerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star), MinHeight = 0 });
        footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        Grid.SetRow(grid, 0);
        footerGrid.Children.Add(grid);

        var totalBorder = new Border
        {
            Margin = new Thickness(4, 6, 4, 0),
            Padding = new Thickness(10, 6, 10, 6),
            Background = TryFindBrush("SurfaceBrush"),
            BorderBrush = TryFindBrush("BorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Child = _lifetimeTotalText,
            ToolTip = QPS.Main_LifetimeTip
        };
        // The total card is registered with the chart cards, so its background and border follow
        // theme changes too.
        _chromeCards.Add(totalBorder);
        Grid.SetRow(totalBorder, 1);
        footerGrid.Children.Add(totalBorder);

        Content = footerGrid;

        MinHeight = 0;
        VerticalAlignment = VerticalAlignment.Stretch;
        HorizontalAlignment = HorizontalAlignment.Stretch;
        ClipToBounds = false;

        // Resource brushes may only resolve once the control is in the tree. Loaded therefore
        // reapplies colors and redraws the last snapshot, or just refreshes the empty plots if
        // none has arrived yet.
        Loaded += (_, _) =>
        {
            ApplyDashboardChrome();
            if (_lastSnapshot is not null)
            {
                ApplySnapshot(_lastSnapshot);
            }
            else
            {
                RefreshAll();
            }
        };
        // Each resize recolors and refreshes the plots without rebuilding them, so the existing
        // plottables are re-rendered at the new size.
        SizeChanged += (_, _) =>
        {
            ApplyDashboardChrome();
            RefreshAll();
        };
    }

    /// <summary>
    /// Re-draws charts with colors from the current theme.
    /// </summary>
    public void ApplyThemeColors()
    {
        // ApplySnapshot already reapplies the chrome and rebuilds every chart, which reads colors
        // anew, so with a stored snapshot nothing else is needed.
        if (_lastSnapshot is not null)
        {
            ApplySnapshot(_lastSnapshot);
            return;
        }

        // With no snapshot, only the card and text brushes and the plot control backgrounds are
        // updated. Axis and grid colors on the empty plots keep the styling they last received.
        ApplyDashboardChrome();
        RefreshAll();
    }

    public void Reset()
    {
        // Clearing the snapshot stops Loaded and ApplyThemeColors from bringing back the old data
        // after a reset.
        _lastSnapshot = null;
        Clear(_progressPlot);
        Clear(_ratePlot);
        Clear(_sizePlot);
        Clear(_remainingPlot);
        _progressCaption.Text = "";
        _progressLegend.Inlines.Clear();
        _rateCaption.Text = "";
        // The emptied plots are restyled so they show themed backgrounds and axes rather than the
        // library's default look until the next snapshot arrives.
        StylePie(_progressPlot);
        StyleCartesian(_ratePlot, autoScale: false);
        StyleCartesian(_sizePlot, autoScale: false);
        StyleCartesian(_remainingPlot, autoScale: false);
        ApplyDashboardChrome();
        RefreshAll();
    }

    public void SetLifetimeTotal(long total)
    {
        // Zero and negative totals both show the zero text. Any other value is grouped by the
        // current culture; for example 12345 becomes "12,345" under an English culture.
        _lifetimeTotalText.Text = total <= 0
            ? QPS.Main_TotalConversionsZero
            : string.Format(QPS.Main_TotalConversionsFormat, total.ToString("N0"));
    }

    public void ApplySnapshot(ConversionChartSnapshot snapshot)
    {
        // A null snapshot changes nothing and keeps the previous one stored.
        if (snapshot is null)
        {
            return;
        }

        // The snapshot is stored before drawing so later theme or load events redraw this one.
        // RefreshAll runs last because the plots only repaint after Refresh.
        _lastSnapshot = snapshot;
        ApplyDashboardChrome();
        UpdateProgressRings(snapshot);
        UpdateConversionRate(snapshot);
        UpdateSizeTracks(snapshot, _sizePlot, remainingMode: false);
        UpdateTypeBars(snapshot.RemainingByType, _remainingPlot);
        RefreshAll();
    }

    /// <summary>
    /// Draws three concentric donut rings: outer for overall outcomes, middle for the current
    /// format wave or for files, and inner for formats within the active file. It also writes the
    /// caption lines and the legend.
    /// </summary>
    private void UpdateProgressRings(ConversionChartSnapshot snapshot)
    {
        // Rules are cleared along with plottables so nothing left by earlier styling limits the
        // fixed square axis set below.
        _progressPlot.Plot.Clear();
        _progressPlot.Plot.Axes.Rules.Clear();

        // Whichever of job total and file total is larger becomes the outer ring's denominator. If
        // both are zero or negative it becomes 1, which keeps the later divisions and the
        // percentage defined.
        int total = Math.Max(snapshot.TotalJobs, snapshot.TotalFiles);
        if (total <= 0)
        {
            total = Math.Max(1, snapshot.TotalFiles);
        }

        int s = Math.Max(0, snapshot.SuccessJobs);
        int f = Math.Max(0, snapshot.FailJobs);
        int sk = Math.Max(0, snapshot.SkipJobs);

        // When no job outcomes have been counted yet but files have completed, the per-file
        // outcome counts fill the outer ring instead.
        if (s + f + sk == 0 && snapshot.CompletedCount > 0)
        {
            s = snapshot.SuccessCount;
            f = snapshot.FailCount;
            sk = snapshot.SkipCount;
        }

        int outerDone = s + f + sk;
        // A reported CompletedJobs count can exceed the outcome sum, so the larger of the two is
        // used, capped at total.
        int outerCompleted = snapshot.CompletedJobs > 0
            ? Math.Min(total, Math.Max(outerDone, snapshot.CompletedJobs))
            : Math.Min(total, outerDone);

        // Outcome counts larger than total are scaled down in proportion. Example: total 10 with
        // 8, 3 and 1 gives scale 0.833 and rounds to 7, 2 and 1, which sum to 10. Math.Round
        // rounds halves to even, so 2.5 became 2 here. If rounding still overshoots, the success
        // count absorbs the excess: total 2 with 1, 1 and 1 rounds to 1, 1 and 1 and becomes 0, 1
        // and 1.
        if (outerDone > total && outerDone > 0)
        {
            double scale = (double)total / outerDone;
            s = (int)Math.Round(s * scale);
            f = (int)Math.Round(f * scale);
            sk = (int)Math.Round(sk * scale);
            int scaledSum = s + f + sk;
            if (scaledSum > total)
            {
                s = Math.Max(0, s - (scaledSum - total));
            }

            outerCompleted = Math.Min(total, s + f + sk);
        }

        int outerRemaining = Math.Max(0, total - outerCompleted);

        // FormatCount is floored at 1, so formatSize is never zero and the modulo below cannot
        // divide by zero.
        int perFormat = Math.Max(1, snapshot.FormatCount);
        int formatSize = Math.Max(1, total / perFormat);
        int fDone;
        int fFail;
        int fSkip;
        int formatRemaining;
        // With several formats, total is split into equal lots, and the middle ring shows progress
        // inside the current lot. Example: total 100 over 4 formats gives lots of 25. At 60
        // completed the middle ring shows 10 done and 15 remaining, and the current lot index is
        // (60 + 24) / 25 = 3.
        if (perFormat > 1 && total > formatSize)
        {
            int inSmallLot = outerCompleted % formatSize;
            // An exact lot boundary such as 50 of 25-sized lots shows the finished lot as full
            // instead of empty, until the next completion starts the following lot.
            if (outerCompleted > 0 && inSmallLot == 0)
            {
                fDone = formatSize;
                formatRemaining = 0;
            }
            else
            {
                fDone = inSmallLot;
                formatRemaining = formatSize - inSmallLot;
            }

            fFail = 0;
            fSkip = 0;
        }
        else
        {
            // With one format, or when total does not exceed one lot, the middle ring shows file
            // outcomes against TotalFiles.
            fDone = Math.Max(0, snapshot.SuccessCount);
            fFail = Math.Max(0, snapshot.FailCount);
            fSkip = Math.Max(0, snapshot.SkipCount);
            int fCompleted = fDone + fFail + fSkip;
            formatRemaining = Math.Max(0, snapshot.TotalFiles - fCompleted);
        }

        // Ceiling division gives a one-based lot index, capped at the format count; before any
        // completion it shows 1.
        int currentFormatIndex = perFormat <= 1
            ? 1
            : (outerCompleted <= 0
                ? 1
                : Math.Min(perFormat, (outerCompleted + formatSize - 1) / formatSize));

        int activeTotal = Math.Max(0, snapshot.ActiveFileFormatsTotal);
        int activeDone = Math.Max(0, snapshot.ActiveFileFormatsCompleted);
        // While work remains but no active file format total is reported, one pending format is
        // assumed, so the inner ring shows an empty track rather than nothing.
        if (activeTotal <= 0 && outerCompleted < total)
        {
            activeTotal = 1;
            activeDone = 0;
        }

        var fieldColor = Colors.MediumSeaGreen;
        var formatColor = new Color(32, 178, 170);
        var innerColor = new Color(30, 144, 255);
        var failColor = Colors.Tomato;
        var skipColor = Colors.GoldenRod;
        var remainingColor = Colors.Gray.WithAlpha(140);
        var innerRemainingColor = new Color(30, 144, 255).WithAlpha(55);

        // Radii and donut fractions are set so the three rings nest without overlapping inside the
        // fixed axis limits set after them.
        AddRing(
            radius: 1.0,
            donut: 0.82,
            slices: BuildOutcomeSlices(s, f, sk, outerRemaining, fieldColor, failColor, skipColor, remainingColor));
        AddRing(
            radius: 0.74,
            donut: 0.7,
            slices: BuildOutcomeSlices(fDone, fFail, fSkip, formatRemaining, formatColor, failColor, skipColor, remainingColor));

        if (activeTotal > 0)
        {
            int activeRemaining = Math.Max(0, activeTotal - activeDone);
            var innerSlices = new List<PieSlice>();
            if (activeDone > 0)
            {
                innerSlices.Add(new PieSlice { Value = activeDone, FillColor = innerColor, Label = string.Empty });
            }

            // A remaining slice is always added. When the active file is finished, it gets a
            // negligible value so the ring still reads as full. When nothing is done it gets value
            // 1, so the ring draws as a full faint track.
            innerSlices.Add(new PieSlice
            {
                Value = activeRemaining > 0 ? activeRemaining : (activeDone > 0 ? 0.0001 : 1),
                FillColor = innerRemainingColor,
                Label = string.Empty
            });

            AddRing(radius: 0.52, donut: 0.42, slices: innerSlices);
        }
        else
        {
            AddRing(
                radius: 0.52,
                donut: 0.42,
                slices: [new PieSlice { Value = 1, FillColor = innerRemainingColor, Label = string.Empty }]);
        }

        StylePie(_progressPlot);
        // AddRing turns off each pie's own axis management, so these fixed limits frame the
        // radius-1 outer ring with a small margin and stay square.
        _progressPlot.Plot.Axes.SetLimits(-1.02, 1.02, -1.02, 1.02);

        // Example: 60 of 100 completed gives 60, shown as "60". The Math.Min cap keeps the figure
        // at or below 100.
        double pct = total > 0 ? Math.Min(100.0, 100.0 * outerCompleted / total) : 0;
        var lines = new List<string>
        {
            string.Format(QPS.Charts_OuterProgressFormat, outerCompleted.ToString("N0"), total.ToString("N0"), pct.ToString("0"))
        };

        if (perFormat > 1)
        {
            lines.Add(string.Format(QPS.Charts_ThisFormatMiddleFormat, fDone.ToString("N0"), formatSize.ToString("N0")));
            lines.Add(string.Format(QPS.Charts_FormatIndexFormat, currentFormatIndex, perFormat));
        }
        else
        {
            // The denominator is the larger of TotalFiles and the completed sum, so this caption
            // line never shows more completed than total.
            int filesCompleted = Math.Max(snapshot.TotalFiles, fDone + fFail + fSkip);
            lines.Add(string.Format(QPS.Charts_FilesMiddleFormat, (fDone + fFail + fSkip).ToString("N0"), filesCompleted.ToString("N0")));
        }

        if (activeTotal > 0)
        {
            lines.Add(string.Format(QPS.Charts_FileIndexFormat, activeDone, activeTotal));
        }

        // The throughput line is added only when a rate is present and positive.
        if (snapshot.LatestBytesPerSecond is { } bps and > 0)
        {
            lines.Add(FormatBytesPerSec(bps));
        }

        // The lines are joined with a localized separator string.
        _progressCaption.Text = string.Join(QPS.Prod_Text_2, lines);
        UpdateProgressLegend(s, f, sk, outerRemaining, fieldColor, formatColor, innerColor, failColor, skipColor, remainingColor, perFormat);
    }

    /// <summary>
    /// Adds one donut to the progress plot. An empty slice list gets a single faint gray slice so
    /// the ring is still drawn. Turning off ManageAxisLimits keeps each pie from changing the fixed
    /// limits shared by all three rings.
    /// </summary>
    private void AddRing(double radius, double donut, IList<PieSlice> slices)
    {
        if (slices.Count == 0)
        {
            slices.Add(new PieSlice { Value = 1, FillColor = Colors.Gray.WithAlpha(80), Label = string.Empty });
        }

        Pie pie = _progressPlot.Plot.Add.Pie(slices);
        pie.Radius = radius;
        pie.DonutFraction = donut;
        pie.ExplodeFraction = 0;
        pie.Padding = 0;
        pie.SliceLabelDistance = 0;
        pie.LineWidth = 0;
        pie.ManageAxisLimits = false;
    }

    /// <summary>
    /// Builds slices in done, fail, skip and remaining order and leaves out zero counts. If every
    /// count is zero, one remaining-colored slice of value 1 is added, so the ring draws as a full
    /// waiting track instead of an empty pie.
    /// </summary>
    private static List<PieSlice> BuildOutcomeSlices(
        int done,
        int fail,
        int skip,
        int remaining,
        Color doneColor,
        Color failColor,
        Color skipColor,
        Color remainingColor)
    {
        var slices = new List<PieSlice>();

        if (done > 0)
        {
            slices.Add(new PieSlice { Value = done, FillColor = doneColor, Label = string.Empty });
        }

        if (fail > 0)
        {
            slices.Add(new PieSlice { Value = fail, FillColor = failColor, Label = string.Empty });
        }

        if (skip > 0)
        {
            slices.Add(new PieSlice { Value = skip, FillColor = skipColor, Label = string.Empty });
        }

        if (remaining > 0 || slices.Count == 0)
        {
            slices.Add(new PieSlice
            {
                Value = remaining > 0 ? remaining : 1,
                FillColor = remainingColor,
                Label = string.Empty
            });
        }

        return slices;
    }

    /// <summary>
    /// Rebuilds the legend as inline runs. The first row holds outer-ring outcome counts, each with
    /// a colored dot. The second row names what each ring color means, worded for one format or
    /// several.
    /// </summary>
    private void UpdateProgressLegend(
        int done,
        int fail,
        int skip,
        int remaining,
        Color outerDoneColor,
        Color middleDoneColor,
        Color innerDoneColor,
        Color failColor,
        Color skipColor,
        Color remainingColor,
        int formatCount)
    {
        _progressLegend.Inlines.Clear();

        // first suppresses the spacer before the first item of each row. It is reset after the
        // line break so the second row starts flush.
        bool first = true;
        void AddItem(Color color, string text)
        {
            if (!first)
            {
                _progressLegend.Inlines.Add(new Run("    "));
            }

            first = false;
            // The ScottPlot color is turned into a WPF brush channel by channel so the dot matches
            // the ring slice exactly.
            var swatch = new Run("● ") { Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B)), FontSize = 11 };
            var label = new Run(text) { Foreground = UiWpfForeground(), FontSize = 10, FontWeight = FontWeights.SemiBold };
            _progressLegend.Inlines.Add(swatch);
            _progressLegend.Inlines.Add(label);
        }

        if (done > 0)
        {
            AddItem(outerDoneColor, string.Format(QPS.Charts_DoneFormat, done.ToString("N0")));
        }

        if (fail > 0)
        {
            AddItem(failColor, string.Format(QPS.Charts_FailFormat, fail.ToString("N0")));
        }

        if (skip > 0)
        {
            AddItem(skipColor, string.Format(QPS.Charts_SkipFormat, skip.ToString("N0")));
        }

        // The remaining item is shown when work is left. It is also shown as a waiting label when
        // nothing has been counted at all, so the first row is never empty.
        if (remaining > 0 || (done == 0 && fail == 0 && skip == 0))
        {
            string waitingText = remaining > 0
                ? string.Format(QPS.Charts_RemainingFormat, remaining.ToString("N0"))
                : QPS.Charts_Waiting;
            AddItem(remainingColor, waitingText);
        }

        _progressLegend.Inlines.Add(new LineBreak());
        first = true;
        AddItem(outerDoneColor, QPS.Charts_OuterLegend);
        AddItem(
            middleDoneColor,
            formatCount > 1
                ? string.Format(QPS.Charts_MiddleWaveFormat, formatCount)
                : QPS.Charts_MiddleFiles);
        AddItem(innerDoneColor, formatCount > 1 ? QPS.Charts_InnerFormats : QPS.Charts_InnerFile);
    }

    /// <summary>
    /// Plots completions per time window as a line with markers. The x axis runs from zero to an
    /// end time projected from completed work, elapsed time and the last window's end, so the chart
    /// keeps its scale as points arrive.
    /// </summary>
    private void UpdateConversionRate(ConversionChartSnapshot snapshot)
    {
        _ratePlot.Plot.Clear();

        var points = snapshot.FilesCompletedPerWindow;
        double lastWindowEnd = points.Count > 0 ? points[^1].ElapsedSeconds : 0;
        // Job counts are preferred when present; otherwise file counts are used, both for the axis
        // projection and for the caption's "completed of total".
        int workTotal = snapshot.TotalJobs > 0 ? snapshot.TotalJobs : snapshot.TotalFiles;
        int workCompleted = snapshot.CompletedJobs > 0 ? snapshot.CompletedJobs : snapshot.CompletedCount;
        double rateAxisMax = ParallelProgressTracker.ProjectRateAxisMaxSeconds(
            workTotal,
            workCompleted,
            snapshot.ElapsedSeconds,
            lastWindowEnd);

        // With no windows yet, an empty zero-to-one axis is shown. During the first 10 seconds the
        // caption reads as sampling, and after that as waiting for completions.
        if (points.Count == 0)
        {
            StyleCartesian(_ratePlot, autoScale: false);
            _ratePlot.Plot.Axes.SetLimits(0, rateAxisMax, 0, 1);
            _rateCaption.Text = snapshot.ElapsedSeconds < 10
                ? QPS.Charts_Sampling
                : QPS.Charts_WaitingCompletions;
            return;
        }

        var xs = new double[points.Count];
        var ys = new double[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            xs[i] = points[i].ElapsedSeconds;
            ys[i] = points[i].Value;
        }

        Scatter scatter = _ratePlot.Plot.Add.Scatter(xs, ys);
        scatter.Color = AccentScottColor();
        scatter.LineWidth = 2;
        scatter.MarkerSize = 7;
        scatter.MarkerShape = MarkerShape.FilledCircle;
        scatter.LegendText = string.Empty;

        // Twenty percent headroom above the highest window, with at least 1. A peak of 5 gives a
        // top of 6, and all-zero windows give 1.
        double maxY = Math.Max(1, ys.Max() * 1.2);
        StyleCartesian(_ratePlot, autoScale: false);
        _ratePlot.Plot.Axes.SetLimits(0, rateAxisMax, 0, maxY);
        _ratePlot.Plot.Axes.Bottom.Label.Text = QPS.Charts_ElapsedSeconds;
        // The y label names jobs when there are several formats and files otherwise, matching the
        // caption choice below.
        _ratePlot.Plot.Axes.Left.Label.Text = snapshot.FormatCount > 1 ? QPS.Charts_JobsPer10s : QPS.Charts_FilesPer10s;
        ApplyAxisLabelColors(_ratePlot, ForegroundColor());

        // The caption picks singular or plural wording from the last window's value and job or
        // file wording from the format count. The average is passed unformatted for the resource
        // string to format.
        double last = points[^1].Value;
        double avg = ys.Average();
        _rateCaption.Text = snapshot.FormatCount > 1
            ? last == 1
                ? string.Format(QPS.Charts_Last10sOneJobFormat, avg, workCompleted.ToString("N0"), workTotal.ToString("N0"))
                : string.Format(QPS.Charts_Last10sManyJobsFormat, last.ToString("N0"), avg, workCompleted.ToString("N0"), workTotal.ToString("N0"))
            : last == 1
                ? string.Format(QPS.Charts_Last10sOneFileFormat, avg, workCompleted.ToString("N0"), workTotal.ToString("N0"))
                : string.Format(QPS.Charts_Last10sManyFilesFormat, last.ToString("N0"), avg, workCompleted.ToString("N0"), workTotal.ToString("N0"));
    }

    /// <summary>
    /// Draws remaining counts per type as horizontal bars, largest list entry at the top. Each bar
    /// carries a count label, with a share of the total added when the share is at least 1%.
    /// </summary>
    private void UpdateTypeBars(IReadOnlyList<ConversionTypeCount> types, WpfPlot plot)
    {
        plot.Plot.Clear();
        var folded = FoldTypes(types, TypeBarTopN);
        if (folded.Count == 0)
        {
            StyleCartesian(plot, autoScale: false);
            return;
        }

        int total = folded.Sum(t => t.Count);
        int maxCount = 0;
        var bars = new List<Bar>();
        var tickPositions = new double[folded.Count];
        var tickLabels = new string[folded.Count];
        var countLabels = new List<(double Center, double Y, string Text, Color FillColor)>();

        for (int i = 0; i < folded.Count; i++)
        {
            // Rows are numbered from the bottom, so list order reads top to bottom. With four
            // types, the first is at row 3 and the last at row 0.
            int row = folded.Count - 1 - i;
            ConversionTypeCount t = folded[i];
            tickPositions[i] = row;
            tickLabels[i] = t.Type;
            double pct = total > 0 ? 100.0 * t.Count / total : 0;
            if (t.Count > maxCount)
            {
                maxCount = t.Count;
            }

            Color fill = PaletteColor(i);
            bars.Add(new Bar
            {
                Position = row,
                Value = t.Count,
                Orientation = Orientation.Horizontal,
                FillColor = fill,
                Size = 0.55
            });

            // The percentage is dropped under 1%. For example, 3 of 400 shows just "3", while 100
            // of 400 shows "100  (25%)".
            string text = pct >= 1
                ? $"{t.Count:N0}  ({pct:0}%)"
                : $"{t.Count:N0}";

            countLabels.Add((Center: t.Count, Y: row, Text: text, FillColor: fill));
        }

        plot.Plot.Add.Bars(bars.ToArray());
        // Manual ticks put the type names on the left axis at the row positions instead of
        // numbers.
        plot.Plot.Axes.Left.TickGenerator = new NumericManual(tickPositions, tickLabels);

        // Labels are placed against the same axis end that FitHorizontalBarLabels later sets, so
        // the inside-or-outside choice matches the final scale.
        double axisMax = HorizontalBarAxisMax(maxCount);
        foreach ((double center, double y, string text, Color fillColor) in countLabels)
        {
            AddHorizontalBarCountLabel(plot, center, y, text, axisMax, fillColor, labelAnchorX: center);
        }

        FitHorizontalBarLabels(plot, maxCount, folded.Count);
    }

    /// <summary>
    /// Returns the list unchanged when it fits within topN. Otherwise it keeps the first topN minus
    /// one entries and adds one "other" entry with the sum of the rest, if that sum is positive.
    /// Ten types with topN 8 give seven kept plus one "other".
    /// </summary>
    private static List<ConversionTypeCount> FoldTypes(IReadOnlyList<ConversionTypeCount> types, int topN)
    {
        if (types.Count == 0)
        {
            return [];
        }

        if (types.Count <= topN)
        {
            return [.. types];
        }

        var result = types.Take(topN - 1).ToList();
        int rest = types.Skip(topN - 1).Sum(t => t.Count);
        if (rest > 0)
        {
            result.Add(new ConversionTypeCount(QPS.Charts_Other, rest));
        }

        return result;
    }

    /// <summary>
    /// Draws each size bucket as a gray track of the queued count with an accent fill on top,
    /// showing completed or, in remaining mode, queued minus completed. Each bar is labeled "filled
    /// / queued".
    /// </summary>
    private void UpdateSizeTracks(ConversionChartSnapshot snapshot, WpfPlot plot, bool remainingMode)
    {
        plot.Plot.Clear();
        var buckets = snapshot.SizeBuckets;
        if (buckets.Count == 0)
        {
            StyleCartesian(plot, autoScale: false);
            return;
        }

        var trackBars = new List<Bar>();
        var fillBars = new List<Bar>();
        var tickPositions = new double[buckets.Count];
        var tickLabels = new string[buckets.Count];
        var fillLabels = new List<(double Center, double Y, string Text, double DatasetEnd)>();
        int maxQueued = 0;
        Color trackColor = AccentScottColor();

        for (int i = 0; i < buckets.Count; i++)
        {
            int row = buckets.Count - 1 - i;
            ConversionSizeBucketCount b = buckets[i];
            tickPositions[i] = row;
            tickLabels[i] = b.Label;

            // Negative inputs are clamped to zero, and remaining never goes below zero even if
            // completed exceeds queued.
            int queued = Math.Max(b.Queued, 0);
            int completed = Math.Max(b.Completed, 0);
            int remaining = Math.Max(queued - completed, 0);
            int fillValue = remainingMode ? remaining : completed;

            if (queued > maxQueued)
            {
                maxQueued = queued;
            }

            var track = new Bar
            {
                Position = row,
                Value = queued,
                ValueBase = 0,
                Orientation = Orientation.Horizontal,
                FillColor = Colors.Gray.WithAlpha(90),
                Size = 0.55
            };
            trackBars.Add(track);

            var fill = new Bar
            {
                Position = row,
                Value = fillValue,
                ValueBase = 0,
                Orientation = Orientation.Horizontal,
                FillColor = trackColor,
                Size = 0.55
            };
            fillBars.Add(fill);

            // The label anchor is the queued value, so labels that fall outside the bar start past
            // the gray track instead of over it.
            fillLabels.Add((fillValue, row, $"{fillValue:N0} / {queued:N0}", queued));
        }

        // Tracks are added before fills, so the fills draw on top.
        plot.Plot.Add.Bars(trackBars.ToArray());
        plot.Plot.Add.Bars(fillBars.ToArray());
        plot.Plot.Axes.Left.TickGenerator = new NumericManual(tickPositions, tickLabels);

        double axisMax = HorizontalBarAxisMax(maxQueued);
        foreach ((double filled, double y, string text, double datasetEnd) in fillLabels)
        {
            AddHorizontalBarCountLabel(plot, filled, y, text, axisMax, trackColor, datasetEnd);
        }

        FitHorizontalBarLabels(plot, maxQueued, buckets.Count);
    }

    /// <summary>
    /// Frameless and without grid, legend or margins, so the rings fill the plot area against the
    /// themed background.
    /// </summary>
    private void StylePie(WpfPlot plot)
    {
        Color bg = BackgroundColor();
        plot.Plot.FigureBackground.Color = bg;
        plot.Plot.DataBackground.Color = bg;
        plot.Plot.HideLegend();
        plot.Plot.Axes.Frameless();
        plot.Plot.HideGrid();
        plot.Plot.Layout.Frameless(true);
        plot.Plot.Axes.Margins(0, 0);
        plot.Plot.ScaleFactor = 1.0;
        ApplyPlotControlChrome(plot);
    }

    /// <summary>
    /// Applies themed figure and data backgrounds, axis and tick colors, and a faint grid. The
    /// legend is styled but then hidden. autoScale only matters to callers that do not set their
    /// own limits.
    /// </summary>
    private void StyleCartesian(WpfPlot plot, bool autoScale)
    {
        Color bg = BackgroundColor();
        Color fg = ForegroundColor();
        Color grid = fg.WithAlpha(40);
        plot.Plot.FigureBackground.Color = bg;
        plot.Plot.DataBackground.Color = bg;
        plot.Plot.ShowAxesAndGrid();
        plot.Plot.Axes.Color(fg);
        ApplyAxisLabelColors(plot, fg);
        plot.Plot.Grid.MajorLineColor = grid;
        plot.Plot.Grid.IsVisible = true;
        plot.Plot.Legend.BackgroundColor = bg.WithAlpha(200);
        plot.Plot.Legend.FontColor = fg;
        plot.Plot.Legend.OutlineColor = grid;
        plot.Plot.Legend.Alignment = Alignment.UpperRight;
        plot.Plot.HideLegend();
        ApplyPlotControlChrome(plot);

        if (autoScale)
        {
            plot.Plot.Axes.AutoScale();
        }
    }

    /// <summary>
    /// Leaves 42% of room to the right of the longest bar for an outside label. A max of 50 gives
    /// 71; a max of zero or less uses 1, giving 1.42.
    /// </summary>
    private static double HorizontalBarAxisMax(double maxValue)
    {
        double end = maxValue <= 0 ? 1 : maxValue;
        return end * 1.42;
    }

    /// <summary>
    /// Restyles the plot, then fixes the x range to the label room and the y range to the rows.
    /// Four rows give y limits from -0.75 to 3.75, so half-height bars at rows 0 to 3 fit with
    /// space around them.
    /// </summary>
    private void FitHorizontalBarLabels(WpfPlot plot, double maxValue, int rowCount)
    {
        Color fg = ForegroundColor();
        StyleCartesian(plot, autoScale: false);
        double right = HorizontalBarAxisMax(maxValue);
        double topRow = Math.Max(0.75, rowCount - 0.25);
        // Margins rescales at once, so it goes before the fixed limits that it would replace.
        plot.Plot.Axes.Margins(0.02, 0.18, 0.1, 0.1);
        plot.Plot.Axes.SetLimits(0, right, -0.75, topRow);
        ApplyAxisLabelColors(plot, fg);
    }

    private void AddHorizontalBarCountLabel(
        WpfPlot plot,
        double filledValue,
        double rowY,
        string text,
        double xMax,
        Color fillColor,
        double labelAnchorX)
    {
        // A label goes inside the bar when the bar fills at least 24% of the axis. With an axis
        // end of 71, that means a value of about 17 or more. It is centered there with a text
        // color chosen against the fill.
        bool inside = xMax > 0 && filledValue / xMax >= 0.24;
        if (inside)
        {
            var label = plot.Plot.Add.Text(text, filledValue / 2, rowY);
            label.LabelFontColor = ContrastOnFill(fillColor);
            label.LabelBold = true;
            label.LabelFontSize = 11;
            label.LabelAlignment = Alignment.MiddleCenter;
            return;
        }

        // Otherwise the label starts just right of the larger of the anchor and the bar end,
        // padded by 1.2% of the axis end or 0.08, whichever is more. An axis end of 71 gives a pad
        // of 0.852.
        double pad = Math.Max(xMax * 0.012, 0.08);
        double anchorX = Math.Max(labelAnchorX, filledValue) + pad;
        var outside = plot.Plot.Add.Text(text, anchorX, rowY);
        outside.LabelFontColor = ForegroundColor();
        outside.LabelBold = true;
        outside.LabelFontSize = 11;
        outside.LabelAlignment = Alignment.MiddleLeft;
        outside.OffsetX = 4;
    }

    /// <summary>
    /// Channel sums of 420 or more get the dark text color and darker fills get white. For example,
    /// a fill of 200, 200, 200 sums to 600 and gets dark text.
    /// </summary>
    private static Color ContrastOnFill(Color fill)
    {
        int luma = Luma(fill);
        return luma >= 420 ? new Color(15, 23, 42) : Colors.White;
    }

    /// <summary>
    /// Sets the WPF control's own background and foreground, which show around the rendered figure,
    /// to the theme surface or transparent.
    /// </summary>
    private void ApplyPlotControlChrome(WpfPlot plot)
    {
        Brush surface = TryFindBrush("SurfaceBrush") ?? Brushes.Transparent;
        plot.Background = surface;
        plot.Foreground = UiWpfForeground();
    }

    private static void ApplyAxisLabelColors(WpfPlot plot, Color fg)
    {
        // Ticks, tick labels and axis titles are all set, with minor ticks more faded. Only
        // AxisBase panels expose the title style.
        foreach (var axis in plot.Plot.Axes.GetAxes())
        {
            axis.TickLabelStyle.ForeColor = fg;
            axis.MajorTickStyle.Color = fg;
            axis.MinorTickStyle.Color = fg.WithAlpha(160);
            if (axis is ScottPlot.AxisPanels.AxisBase ab)
            {
                ab.LabelStyle.ForeColor = fg;
                ab.LabelFontColor = fg;
            }
        }
    }

    /// <summary>
    /// Uses the brighter of the surface and background brushes, by channel sum, for plot
    /// backgrounds. A missing surface brush falls back to a fixed light color, and a missing
    /// background brush falls back to the surface.
    /// </summary>
    private Color BackgroundColor()
    {
        Color surface = BrushToScott(TryFindBrush("SurfaceBrush"), new Color(246, 248, 250));
        Color panel = BrushToScott(TryFindBrush("BackgroundBrush"), surface);
        return Luma(surface) < Luma(panel) ? panel : surface;
    }

    /// <summary>
    /// Counts the theme as light if any of the surface, background or card colors has a channel sum
    /// of 380 or more.
    /// </summary>
    private bool IsLightSurface()
    {
        Color surface = BackgroundColor();
        Color bg = BrushToScott(TryFindBrush("BackgroundBrush"), surface);
        Color card = BrushToScott(TryFindBrush("CardBrush"), surface);
        return Luma(surface) >= 380 || Luma(bg) >= 380 || Luma(card) >= 380;
    }

    /// <summary>
    /// If the stored theme preference cannot be resolved and throws, the brightness of the resource
    /// brushes decides instead.
    /// </summary>
    private bool IsDarkTheme()
    {
        try
        {
            return ThemePreference.ResolveIsDarkMode();
        }
        catch
        {
            return !IsLightSurface();
        }
    }

    /// <summary>
    /// A visible but dark text brush (channel sum under 300) always gives the fixed dark text
    /// color. Otherwise a dark theme uses the text brush, replaced by a fixed light color when it
    /// is missing or dark, and a light theme always uses the fixed dark color.
    /// </summary>
    private Color ForegroundColor()
    {
        Color fg = BrushToScott(TryFindBrush("TextPrimaryBrush"), new Color(0, 0, 0, 0));
        if (fg.A > 0 && Luma(fg) < 300)
        {
            return new Color(15, 23, 42);
        }

        return IsDarkTheme()
            ? (Luma(fg) < 300 ? new Color(230, 237, 243) : fg)
            : new Color(15, 23, 42);
    }

    /// <summary>
    /// Light themes get a fixed dark brush; dark themes use the text resource, or a near-white
    /// brush if it is missing.
    /// </summary>
    private Brush UiWpfForeground()
    {
        if (!IsDarkTheme())
        {
            return new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x0F, 0x17, 0x2A));
        }

        return TryFindBrush("TextPrimaryBrush") ?? Brushes.WhiteSmoke;
    }

    private Brush UiWpfMuted()
    {
        if (!IsDarkTheme())
        {
            return new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x1E, 0x29, 0x3B));
        }

        return TryFindBrush("TextSecondaryBrush") ?? TryFindBrush("TextPrimaryBrush") ?? Brushes.Gainsboro;
    }

    /// <summary>
    /// Recolors every registered title, caption, legend and the lifetime text with one foreground
    /// brush. Card brushes are only replaced when the resource exists, so a missing key leaves the
    /// previous brush in place.
    /// </summary>
    private void ApplyDashboardChrome()
    {
        Brush primary = UiWpfForeground();

        foreach (TextBlock title in _chromeTitles)
        {
            title.Foreground = primary;
        }

        foreach (TextBlock caption in _chromeCaptions)
        {
            caption.Foreground = primary;
        }

        _lifetimeTotalText.Foreground = primary;

        Brush? surface = TryFindBrush("SurfaceBrush");
        Brush? border = TryFindBrush("BorderBrush");
        foreach (Border card in _chromeCards)
        {
            if (surface is not null)
            {
                card.Background = surface;
            }

            if (border is not null)
            {
                card.BorderBrush = border;
            }
        }

        foreach (WpfPlot plot in AllPlots())
        {
            ApplyPlotControlChrome(plot);
        }
    }

    /// <summary>
    /// Plain sum of the three channels, 0 to 765, ignoring alpha. Every brightness threshold in
    /// this class compares against this sum.
    /// </summary>
    private static int Luma(Color c) => c.R + c.G + c.B;

    private IEnumerable<WpfPlot> AllPlots()
    {
        yield return _progressPlot;
        yield return _ratePlot;
        yield return _sizePlot;
        yield return _remainingPlot;
    }

    private void RefreshAll()
    {
        foreach (WpfPlot plot in AllPlots())
        {
            plot.Refresh();
        }
    }

    private static void Clear(WpfPlot plot) => plot.Plot.Clear();

    /// <summary>
    /// Mouse and keyboard input are turned off so users cannot pan or zoom away from the limits the
    /// update methods set.
    /// </summary>
    private static WpfPlot CreatePlot()
    {
        var plot = new WpfPlot
        {
            Margin = new Thickness(0),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
            MinHeight = 0
        };
        plot.UserInputProcessor.IsEnabled = false;
        plot.Background = TryFindBrush("SurfaceBrush") ?? Brushes.Transparent;
        return plot;
    }

    /// <summary>
    /// Captions wrap and trim with an ellipsis when space runs out, so long localized text cannot
    /// push the plot out of its card.
    /// </summary>
    private static TextBlock CreateCaption() => new()
    {
        FontSize = 11,
        FontWeight = FontWeights.SemiBold,
        Margin = new Thickness(4, 0, 4, 1),
        TextTrimming = TextTrimming.CharacterEllipsis,
        TextWrapping = TextWrapping.Wrap
    };

    private static TextBlock CreateLifetimeTotalText() => new()
    {
        Text = QPS.Main_TotalConversionsZero,
        FontSize = 12,
        FontWeight = FontWeights.SemiBold,
        HorizontalAlignment = HorizontalAlignment.Center,
        TextAlignment = TextAlignment.Center,
        TextTrimming = TextTrimming.CharacterEllipsis,
        TextWrapping = TextWrapping.NoWrap
    };

    /// <summary>
    /// Stacks a title, an optional caption and an optional legend in auto rows, with the plot in
    /// the star row below them, and wraps everything in a rounded card. Row indexes advance only
    /// for the parts given, so the plot always lands in the last row.
    /// </summary>
    private Border WrapPlot(string title, WpfPlot plot, TextBlock? caption = null, TextBlock? legend = null)
    {
        var inner = new Grid();
        inner.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        if (caption is not null)
        {
            inner.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }

        if (legend is not null)
        {
            inner.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }

        inner.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        var titleBlock = new TextBlock
        {
            Text = title,
            FontSize = 12,
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(4, 0, 4, 2)
        };
        _chromeTitles.Add(titleBlock);
        Grid.SetRow(titleBlock, 0);
        inner.Children.Add(titleBlock);

        int row = 1;
        if (caption is not null)
        {
            // Legends go in the captions list, so they are recolored along with the captions.
            _chromeCaptions.Add(caption);
            Grid.SetRow(caption, row);
            row += 1;
            inner.Children.Add(caption);
        }

        if (legend is not null)
        {
            _chromeCaptions.Add(legend);
            legend.Margin = new Thickness(4, 0, 4, 2);
            Grid.SetRow(legend, row);
            row += 1;
            inner.Children.Add(legend);
        }

        Grid.SetRow(plot, row);
        inner.Children.Add(plot);

        var border = new Border
        {
            Child = inner,
            Margin = new Thickness(4),
            Background = TryFindBrush("SurfaceBrush"),
            BorderBrush = TryFindBrush("BorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(10),
            Padding = new Thickness(4)
        };
        _chromeCards.Add(border);
        return border;
    }

    private static void AddCell(Grid grid, UIElement element, int row, int col)
    {
        Grid.SetRow(element, row);
        Grid.SetColumn(element, col);
        grid.Children.Add(element);
    }

    /// <summary>
    /// Uses the theme accent brush, or steel blue when it is missing. Channel sums under 200 count
    /// as dark for both the accent and the background.
    /// </summary>
    private Color AccentScottColor()
    {
        Color accent = BrushToScott(TryFindBrush("AccentBrush"), Colors.SteelBlue);
        Color bg = BackgroundColor();
        bool bgDark = Luma(bg) < 200;
        bool accentDark = Luma(accent) < 200;
        // Dark plot backgrounds need a readable accent; theme resources alone can still be too dark.
        return bgDark && accentDark ? new Color(88, 166, 255) : accent;
    }

    /// <summary>
    /// Colors repeat every eight indexes; index 9 gets the same color as index 1.
    /// </summary>
    private static Color PaletteColor(int index)
    {
        Color[] palette =
        [
            Colors.SteelBlue,
            Colors.MediumSeaGreen,
            Colors.GoldenRod,
            Colors.Coral,
            Colors.MediumPurple,
            Colors.CadetBlue,
            Colors.Tomato,
            Colors.DarkCyan
        ];
        return palette[index % palette.Length];
    }

    /// <summary>
    /// Uses binary units with one decimal place. For example, 1536 gives "1.5 KB/s" and 3145728
    /// gives "3.0 MB/s"; anything under 1024 is shown as whole bytes.
    /// </summary>
    private static string FormatBytesPerSec(double bytesPerSecond)
    {
        if (bytesPerSecond >= 1024 * 1024)
        {
            return $"{bytesPerSecond / 1048576:0.0} MB/s";
        }

        if (bytesPerSecond >= 1024)
        {
            return $"{bytesPerSecond / 1024:0.0} KB/s";
        }

        return $"{bytesPerSecond:0} B/s";
    }

    /// <summary>
    /// Returns null when there is no running application, the key is absent, the resource is not a
    /// Brush, or the lookup throws. Every caller supplies its own fallback.
    /// </summary>
    private static Brush? TryFindBrush(string key)
    {
        try
        {
            return System.Windows.Application.Current?.TryFindResource(key) as Brush;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Only solid brushes convert, since they have a single color. Gradient, image or null brushes
    /// return the fallback. The order changes because ScottPlot takes alpha last.
    /// </summary>
    private static Color BrushToScott(Brush? brush, Color fallback)
    {
        if (brush is SolidColorBrush solid)
        {
            var c = solid.Color;
            return new Color(c.R, c.G, c.B, c.A);
        }

        return fallback;
    }
}
