/*
 * Collects a feedback type, a description and an optional email, then posts them as JSON through
 * PostAsync and reports the outcome in a status line. ReviewWindow reuses PostAsync, ShowStatus
 * and AppVersion from here.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Views;

/// <summary>Sends a bug report, feature request or general remark to the site's feedback endpoint.</summary>
public partial class FeedbackWindow : Window
{
    /// <summary>
    /// One static client with a 15-second timeout serves every post made through PostAsync; a
    /// timeout surfaces there as TaskCanceledException.
    /// </summary>
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(15) };

    public FeedbackWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);
        Loaded += (_, _) => DescriptionBox.Focus();
    }

    private async void Submit_Click(object sender, RoutedEventArgs e)
    {
        var description = DescriptionBox.Text.Trim();
        // A whitespace-only description counts as empty after Trim.
        if (description.Length == 0)
        {
            ShowStatus(this, StatusText, Strings.Feedback_NeedDescription, "ErrorBrush");
            return;
        }

        // The button stays disabled while the post runs, which blocks double sends; it is
        // re-enabled only on failure.
        SubmitButton.IsEnabled = false;
        ShowStatus(this, StatusText, Strings.Feedback_Sending, "TextSecondaryBrush");
        // The type falls back to "general" when nothing is selected or the item has no string Tag.
        // The language is the localization culture if one is set, else the UI culture.
        var error = await PostAsync("/api/feedback", new
        {
            type = (TypeBox.SelectedItem as ComboBoxItem)?.Tag as string ?? "general",
            description,
            email = EmailBox.Text.Trim(),
            product = App.Product.StorageBaseName,
            version = AppVersion,
            language = Strings.Culture?.Name ?? System.Globalization.CultureInfo.CurrentUICulture.Name,
        }, Strings.Feedback_ServerUnreachable, Strings.Feedback_Timeout, Strings.Feedback_FailedFormat);

        if (error != null)
        {
            ShowStatus(this, StatusText, error, "ErrorBrush");
            SubmitButton.IsEnabled = true;
            return;
        }
        StyledMessageBox.Show(Strings.Feedback_Thanks, Strings.Feedback_Title, MessageBoxButton.OK, MessageBoxImage.Information, this);
        // Setting DialogResult closes the window; this works only when the window was opened with
        // ShowDialog.
        DialogResult = true;
    }

    internal static string AppVersion => Assembly.GetExecutingAssembly().GetName().Version?.ToString(3) ?? "";

    /// <summary>
    /// POSTs <paramref name="body"/> as JSON to the site; returns null on success, else the message
    /// for an unreachable server, a time-out or a refusal (<paramref name="failedFormat"/> gets the reason).
    /// </summary>
    internal static async Task<string?> PostAsync(string path, object body, string unreachable, string timeout, string failedFormat)
    {
        try
        {
            // A trailing slash is trimmed from the base URL, so joining it with a path that starts
            // with "/" leaves a single slash.
            using var response = await Http.PostAsJsonAsync(Settings.Default.SiteBaseUrl.TrimEnd('/') + path, body);
            // A non-success response fills failedFormat with the code and reason, for example "503
            // Service Unavailable".
            return response.IsSuccessStatusCode
                ? null
                : string.Format(failedFormat, $"{(int)response.StatusCode} {response.ReasonPhrase}");
        }
        catch (TaskCanceledException)
        {
            return timeout;
        }
        catch (HttpRequestException)
        {
            return unreachable;
        }
    }

    /// <summary>
    /// The brush is looked up through owner so that window's theme resources apply; an unknown key
    /// throws.
    /// </summary>
    internal static void ShowStatus(FrameworkElement owner, TextBlock target, string text, string brushKey)
    {
        target.Text = text;
        target.Foreground = (Brush)owner.FindResource(brushKey);
        target.Visibility = Visibility.Visible;
    }
}
