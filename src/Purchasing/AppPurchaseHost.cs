/*
 * Connects the shared purchase library to this app by implementing its host interface. License
 * activation is routed to either the Plus or the standard license manager, and the result is
 * turned into the library's result type, while state-change and dialog-styling callbacks are
 * forwarded to the app.
 */
using System;
using System.Windows;
using WpdConverter.Core.Licensing;

namespace QuattroProConverter.App.Purchasing;

/// <summary>Bridges the shared <see cref="PmdConverter.Purchasing"/> library to this app's LicenseManager and UI helpers.</summary>
internal sealed class AppPurchaseHost : PmdConverter.Purchasing.IPurchaseHost
{
    public PmdConverter.Purchasing.PurchaseActivationResult ActivateLicense(string licenseKey)
    {
        // Hyphens are stripped and letters upper-cased only to compare the prefix; the key as
        // typed is what gets passed to Activate.
        var normalized = licenseKey.Replace("-", string.Empty).ToUpperInvariant();
        var result = normalized.StartsWith(App.PlusLicenseManager.LicensePrefix, StringComparison.Ordinal)
            ? App.PlusLicenseManager.Activate(licenseKey)
            : App.LicenseManager.Activate(licenseKey);
        // A failure carries the app's localized invalid-key message, and success carries no
        // message.
        return new PmdConverter.Purchasing.PurchaseActivationResult(
            result.Success,
            result.Success ? null : QuattroProConverter.App.Localization.Strings.License_InvalidKey);
    }

    public void NotifyLicenseStateChanged() => App.OnLicenseStateChanged();

    public void ApplyDialogChrome(Window window) => App.HookTitleBarTheme(window);
}
