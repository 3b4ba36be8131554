/*
 * Fills the About window from the running assembly's version and the app's licence flags. It also
 * records whether the user asked for the onboarding again, so the owner can act on that after the
 * window closes.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using QuattroProConverter.App.Localization;
using WpdConverter.Core.Licensing;

namespace QuattroProConverter.App.Views;

/// <summary>Product name, version, licence state and third-party notices; "Get started" asks for the onboarding again.</summary>
public partial class AboutWindow : Window
{
    public AboutWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        var version = Assembly.GetExecutingAssembly().GetName().Version ?? new Version(1, 0, 0);
        VersionText.Text = string.Format(Strings.About_VersionFormat, version.ToString(3));
        ShowLicenseState();
    }

    /// <summary>True when the user clicked "Get started"; the owner then runs the onboarding.</summary>
    public bool RestartOnboardingRequested { get; private set; }

    private void ShowLicenseState()
    {
        var plusKeySaved = App.PlusLicenseManager.IsLicensed;
        // Plus is checked before Standard, so a holder of both sees the combined text. Trial
        // status is read only when neither entitlement is held.
        if (App.HasPlusEntitlement)
            LicenseText.Text = Strings.About_LicensedStandardPlus;
        else if (App.HasStandardEntitlement)
            LicenseText.Text = Strings.About_LicensedStandard;
        else
        {
            var status = App.LicenseManager.GetStatus();
            if (status.State == LicenseState.Trial)
                LicenseText.Text = string.Format(Strings.About_TrialFormat, status.TrialFilesRemaining, App.LicenseManager.TrialFileLimit)
                    + (plusKeySaved ? Strings.About_PlusKeyNeedsStandardSuffix : "");
            else
                LicenseText.Text = plusKeySaved ? Strings.About_TrialExpiredPlusKeySaved : Strings.About_TrialExpired;
        }
        // The colour depends on HasStandardEntitlement alone, not on the Plus flag: that
        // entitlement gets the success brush and every other state gets the secondary text brush.
        LicenseText.Foreground = (Brush)FindResource(App.HasStandardEntitlement ? "SuccessBrush" : "TextSecondaryBrush");
    }

    private void GetStarted_Click(object sender, RoutedEventArgs e)
    {
        // The flag is set before Close so the owner can read it once the window has closed.
        RestartOnboardingRequested = true;
        Close();
    }
}
