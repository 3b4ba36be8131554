/*
 * Lets the user pick a 1-5 star rating from star buttons whose string Tag holds their value. It
 * then posts the rating and comment through FeedbackWindow.PostAsync, showing progress and errors
 * in the same kind of status line.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Views;

/// <summary>A 1-5 star rating with an optional comment, sent to the site's review endpoint.</summary>
public partial class ReviewWindow : Window
{
    /// <summary>
    /// 0 means no star has been picked yet, and Submit refuses to send until a star sets it.
    /// </summary>
    private int _rating;

    public ReviewWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        // Every Button child of StarPanel is styled and treated as a star.
        foreach (var star in StarPanel.Children.OfType<Button>())
        {
            star.FontSize = 28;
            star.Padding = new Thickness(4, 0, 4, 0);
            star.Background = Brushes.Transparent;
            star.BorderThickness = new Thickness(0);
            star.Cursor = System.Windows.Input.Cursors.Hand;
        }
        PaintStars();
    }

    private void Star_Click(object sender, RoutedEventArgs e)
    {
        // The Tag must be a numeric string; a missing or non-numeric Tag throws here.
        _rating = int.Parse((string)((Button)sender).Tag);
        // Picking a star hides any earlier need-a-rating or error text.
        StatusText.Visibility = Visibility.Collapsed;
        PaintStars();
    }

    private void PaintStars()
    {
        var filled = (Brush)FindResource("WarningBrush");
        var empty = (Brush)FindResource("BorderBrush");
        // A star is filled when its value is at most the rating, so a rating of 3 fills stars 1-3
        // and leaves 4 and 5 empty.
        foreach (var star in StarPanel.Children.OfType<Button>())
            star.Foreground = int.Parse((string)star.Tag) <= _rating ? filled : empty;
    }

    private async void Submit_Click(object sender, RoutedEventArgs e)
    {
        if (_rating == 0)
        {
            FeedbackWindow.ShowStatus(this, StatusText, Strings.Review_NeedRating, "ErrorBrush");
            return;
        }

        SubmitButton.IsEnabled = false;
        FeedbackWindow.ShowStatus(this, StatusText, Strings.Feedback_Sending, "TextSecondaryBrush");
        // There is no review-specific time-out text; the feedback one says the same.
        var error = await FeedbackWindow.PostAsync("/api/reviews", new
        {
            rating = _rating,
            comment = CommentBox.Text.Trim(),
            product = App.Product.StorageBaseName,
            version = FeedbackWindow.AppVersion,
        }, Strings.Review_ServerUnreachable, Strings.Feedback_Timeout, Strings.Review_FailedFormat);

        if (error != null)
        {
            FeedbackWindow.ShowStatus(this, StatusText, error, "ErrorBrush");
            SubmitButton.IsEnabled = true;
            return;
        }
        StyledMessageBox.Show(Strings.Review_Thanks, Strings.Review_Title, MessageBoxButton.OK, MessageBoxImage.Information, this);
        DialogResult = true;
    }
}
