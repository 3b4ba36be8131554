using System.Windows;

namespace PmdConverter.Purchasing;

/// <summary>What the application gives the purchasing library: its licence managers and its window look.</summary>
public interface IPurchaseHost
{
    /// <summary>Activates a key the checkout brought back (the host's licence server decides).</summary>
    PurchaseActivationResult ActivateLicense(string licenseKey);

    /// <summary>Tells the application its licence state changed.</summary>
    void NotifyLicenseStateChanged();

    /// <summary>Gives a library window the application's title bar and theme.</summary>
    void ApplyDialogChrome(Window window);
}
