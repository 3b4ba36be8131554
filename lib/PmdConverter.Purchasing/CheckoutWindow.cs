using System.IO;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using PmdConverter.Purchasing.Localization;

namespace PmdConverter.Purchasing;

/// <summary>
/// The payment page in WebView2. It closes itself when the page reaches a success path and then
/// tells whether it did and which checkout session the page named; it grants nothing.
/// </summary>
internal sealed class CheckoutWindow : Window
{
    private readonly PurchaseProductOptions _options;
    private readonly string _paymentLink;
    private readonly WebView2 _webView = new();

    public CheckoutWindow(PurchaseProductOptions options, string paymentLink)
    {
        _options = options;
        _paymentLink = paymentLink;
        Title = Strings.Format(Strings.CheckoutTitleFormat, options.ProductDisplayName);
        Width = 980;
        Height = 780;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        Content = _webView;
        Loaded += async (_, _) => await StartAsync();
        Closed += (_, _) => _webView.Dispose();
    }

    /// <summary>True when the page reached a success path before the window closed.</summary>
    public bool SuccessReached { get; private set; }

    /// <summary>The checkout session named by the success page, if any.</summary>
    public string? SessionId { get; private set; }

    private async Task StartAsync()
    {
        try
        {
            var userData = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                _options.WebView2UserDataFolderName);
            var environmentOptions = new CoreWebView2EnvironmentOptions();
            var locale = _options.CheckoutUiLocale?.Invoke();
            if (!string.IsNullOrWhiteSpace(locale))
                environmentOptions.Language = locale;
            var environment = await CoreWebView2Environment.CreateAsync(null, userData, environmentOptions);
            await _webView.EnsureCoreWebView2Async(environment);
            _webView.CoreWebView2.NavigationStarting += OnNavigationStarting;
            _webView.CoreWebView2.Navigate(_paymentLink);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, Strings.Format(Strings.CheckoutFailedFormat, ex.Message), Strings.PurchaseTitle,
                MessageBoxButton.OK, MessageBoxImage.Warning);
            Close();
        }
    }

    private void OnNavigationStarting(object? sender, CoreWebView2NavigationStartingEventArgs e)
    {
        if (SuccessReached || !CheckoutSite.IsSuccessPage(e.Uri, _options.AdditionalCheckoutSuccessPathContains, out var sessionId))
            return;
        SuccessReached = true;
        SessionId = sessionId;
        e.Cancel = true;
        Dispatcher.BeginInvoke(Close);
    }
}
