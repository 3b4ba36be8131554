/*
 * Shows the post-conversion completion dialog through an external Preview library host, records
 * the batch for the main window's recent-library strip, and supplies the host with callbacks for
 * reports, logs and purchases. Show builds a summary from the ConversionResult and a set of host
 * actions, then records the batch before the dialog opens. Purchase and banner text are recomputed
 * from current entitlement and pricing options each time they are asked for. The PDF and CSV saves
 * share RunSaveOffUiAsync, which runs the file work on a worker thread behind a busy overlay and
 * then offers to open the saved file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Licensing;
using QuattroProConverter.App.Localization;
using PmdConverter.Purchasing;

namespace QuattroProConverter.App.Views;

public static class CompletionDialog
{
    /// <summary>
    /// Returns whatever ConversionLibraryHost.ShowCompletion returns. trialSkippedCount drives the
    /// trial banner text, and format is passed only to the PDF report.
    /// </summary>
    public static bool? Show(
        Window owner,
        ConversionResult result,
        TimeSpan elapsed,
        string outputFolder,
        OutputFormat format = OutputFormat.Xlsx,
        int trialSkippedCount = 0)
    {
        // Every public entry point and RunSaveOffUiAsync make this call before using the Preview
        // types.
        App.EnsurePreviewConfigured();
        try
        {
            // Blocks on the pricing refresh so the price properties read below see refreshed
            // options. Any failure is swallowed so the dialog still opens.
            PurchaseBootstrap.RefreshPricingAsync(default, true).GetAwaiter().GetResult();
        }
        catch
        {
        }

        // Whether this log file exists decides whether ViewLog is offered at all.
        var logFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "QuattroProConverter",
            "conversion_log.txt");
        // Mirrors the mapping in RememberResultAndRefreshRecents, so both summaries carry the same
        // fields. SuccessfulOutputPaths is materialised into a list at this point.
        var summary = new PmdConverter.Preview.ConversionCompleteSummary
        {
            TotalCount = result.TotalCount,
            SuccessCount = result.SuccessCount,
            FailureCount = result.FailureCount,
            SkippedCount = result.SkippedCount,
            Elapsed = elapsed,
            InputBytes = result.SuccessfulInputSize,
            OutputBytes = result.TotalOutputSize,
            OutputFolder = outputFolder,
            SuccessfulOutputPaths = result.SuccessfulFiles.Select(f => f.OutputPath).ToList()
        };

        var hostActions = new PmdConverter.Preview.ConversionCompleteHostActions
        {
            LeaveReview = () => new ReviewWindow { Owner = owner }.ShowDialog(),
            // Offered only for a non-empty folder that exists; any launch failure is ignored.
            ViewOutputFolder = !string.IsNullOrEmpty(outputFolder) && Directory.Exists(outputFolder)
                ? () =>
                {
                    // Shows the folder in Explorer. Launch errors are swallowed.
                    try { System.Diagnostics.Process.Start("explorer.exe", outputFolder); }
                    catch { }
                }
                : null,
            SavePdfReport = () => SavePdfReport(owner, result, elapsed, outputFolder, format),
            SaveCsv = () => SaveCsv(owner, result),
            ViewLog = File.Exists(logFilePath)
                ? () =>
                {
                    try
                    {
                        // UseShellExecute opens the log in its associated program. The existence
                        // check is made only when the actions are built, not when the user clicks.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = logFilePath,
                            UseShellExecute = true
                        });
                    }
                    catch { }
                }
                : null,
            PlusMarketingUrl = PlusUpsellWindow.MarketingUrl,
            PlusPromoVideoPath = ResolvePlusPromoVideoPath(),
            PlusPriceDisplay = PurchaseFlow.PlusPriceDisplayForEntitlement(App.HasStandardEntitlement),
            BuyPlusAsync = App.HasPlusEntitlement
                ? null
                : async dialogOwner =>
                {
                    // Returns the entitlement after checkout so the host can tell whether the
                    // purchase took effect. When Plus is already owned, this action is null and
                    // the host receives no buy callback.
                    await MainWindow.OpenPlusCheckoutAsync(dialogOwner).ConfigureAwait(true);
                    return App.HasPlusEntitlement;
                },
            EnterPlusKey = App.HasPlusEntitlement
                ? null
                : dialogOwner =>
                {
                    // The license window is modal. The entitlement read after it closes reports
                    // whether a key was accepted.
                    new LicenseWindow { Owner = dialogOwner }.ShowDialog();
                    return App.HasPlusEntitlement;
                },
            TrialBannerText = BuildTrialBannerText(trialSkippedCount),
            StandardBuyButtonText = PurchaseFlow.UpgradeButtonTextWithPrice,
            BuyStandardLicenseAsync = App.HasStandardEntitlement
                ? null
                : async dialogOwner =>
                {
                    // Like the Plus callback, this returns the post-flow Standard entitlement. It
                    // is null when Standard is already owned.
                    await PurchaseFlow.StartUpgradeAsync(dialogOwner, QuattroProConverter.App.Purchasing.AppPurchaseSetup.RunStorePurchaseAsync, true).ConfigureAwait(true);
                    return App.HasStandardEntitlement;
                },
            GetPurchaseCtas = () => BuildPurchaseCtas(trialSkippedCount),
            HideUnentitledLibraryMarketing = () =>
                QuattroProConverter.App.Purchasing.PurchaseChromeSettings.ShouldHideUnentitledMarketing,
            ShowHideOffersButton = () =>
                QuattroProConverter.App.Purchasing.PurchaseChromeSettings.CanCollapse &&
                !QuattroProConverter.App.Purchasing.PurchaseChromeSettings.ShouldHideUnentitledMarketing,
            HideOffers = () =>
            {
                // Collapsing is a no-op unless the settings allow it.
                if (!QuattroProConverter.App.Purchasing.PurchaseChromeSettings.CanCollapse)
                    return;

                // After the collapsed flag is set, only a MainWindow owner gets its trial banner
                // refreshed. Other owners are left unchanged.
                QuattroProConverter.App.Purchasing.PurchaseChromeSettings.IsCollapsed = true;
                if (owner is MainWindow main)
                    main.UpdateTrialBanner();
            },
            EnterStandardLicenseKey = dialogOwner =>
            {
                new LicenseWindow { Owner = owner }.ShowDialog();
            }
        };

        // Runs before the dialog opens, so the recents strip is already updated while the modal
        // completion dialog is showing.
        RememberBatchAndRefreshRecents(owner, summary);

        // This call blocks until the completion dialog closes.
        return PmdConverter.Preview.ConversionLibraryHost.ShowCompletion(owner, summary, hostActions);
    }

    /// <summary>
    /// Shared by Show and RememberResultAndRefreshRecents. The batch is stored first, then the main
    /// window reloads its recents.
    /// </summary>
    public static void RememberBatchAndRefreshRecents(Window owner, PmdConverter.Preview.ConversionCompleteSummary summary)
    {
        App.EnsurePreviewConfigured();
        PmdConverter.Preview.ConversionLibraryHost.RememberConversionBatch(summary);
        RefreshMainWindowLibraryRecents(owner);
    }

    /// <summary>Record a batch for the main window “Your XLSX Library” strip without opening the completion carousel.</summary>
    public static void RememberResultAndRefreshRecents(Window owner, ConversionResult result, TimeSpan elapsed, string outputFolder)
    {
        RememberBatchAndRefreshRecents(owner, new PmdConverter.Preview.ConversionCompleteSummary
        {
            TotalCount = result.TotalCount,
            SuccessCount = result.SuccessCount,
            FailureCount = result.FailureCount,
            SkippedCount = result.SkippedCount,
            Elapsed = elapsed,
            InputBytes = result.SuccessfulInputSize,
            OutputBytes = result.TotalOutputSize,
            OutputFolder = outputFolder,
            SuccessfulOutputPaths = result.SuccessfulFiles.Select(f => f.OutputPath).ToList()
        });
    }

    /// <summary>
    /// Searches for the main window in order: the owner itself, then the owner's owner, then the
    /// application's main window. It refreshes the first match only and does nothing if none of
    /// them is a MainWindow.
    /// </summary>
    public static void RefreshMainWindowLibraryRecents(Window owner = null)
    {
        if (owner is MainWindow m)
        {
            m.RefreshLibraryRecents();
            return;
        }

        if (owner?.Owner is MainWindow withOwner)
        {
            withOwner.RefreshLibraryRecents();
            return;
        }

        if (System.Windows.Application.Current?.MainWindow is MainWindow main)
            main.RefreshLibraryRecents();
    }

    /// <summary>
    /// Uses the pricing option when it is non-blank and falls back to a built-in string otherwise.
    /// A null Options object also triggers the fallback.
    /// </summary>
    private static string StandardPriceDisplay
    {
        get
        {
            if (string.IsNullOrWhiteSpace(PmdConverter.Purchasing.PurchaseBootstrap.Options?.LicensePriceDisplay))
                return "$39.95";

            return PmdConverter.Purchasing.PurchaseBootstrap.Options.LicensePriceDisplay;
        }
    }

    /// <summary>
    /// Uses the same fallback rule as StandardPriceDisplay, applied to the Plus add-on price.
    /// </summary>
    private static string PlusAddonPriceDisplay
    {
        get
        {
            if (string.IsNullOrWhiteSpace(PmdConverter.Purchasing.PurchaseBootstrap.Options?.PlusAddonPriceDisplay))
                return "$29.95";

            return PmdConverter.Purchasing.PurchaseBootstrap.Options.PlusAddonPriceDisplay;
        }
    }

    /// <summary>
    /// Picks the option or the default, then passes it through NormalizePlusBundleDisplayPrice,
    /// with the same default supplied as the second argument.
    /// </summary>
    private static string PlusBundlePriceDisplay
        => PmdConverter.Purchasing.RemotePricing.NormalizePlusBundleDisplayPrice(
            !string.IsNullOrWhiteSpace(PmdConverter.Purchasing.PurchaseBootstrap.Options?.PlusBundlePriceDisplay)
                ? PmdConverter.Purchasing.PurchaseBootstrap.Options.PlusBundlePriceDisplay!
                : "$69.90",
            "$69.90");

    /// <summary>
    /// Called by the host on demand, so entitlements are read fresh each time rather than captured
    /// when Show runs.
    /// </summary>
    private static PmdConverter.Preview.PurchaseCtaState BuildPurchaseCtas(int trialSkippedCount)
    {
        // Whether the Standard license is owned decides both the Plus button text and its price.
        var hasStandard = App.HasStandardEntitlement;
        var hasPlus = App.HasPlusEntitlement;

        return new PmdConverter.Preview.PurchaseCtaState
        {
            ShowStandard = !hasStandard,
            ShowPlus = !hasPlus,
            StandardButtonText = PurchaseFlow.UpgradeButtonTextWithPrice,
            PlusButtonText = PurchaseFlow.PlusUpgradeButtonTextForEntitlement(hasStandard),
            PlusPriceDisplay = PurchaseFlow.PlusPriceDisplayForEntitlement(hasStandard),
            TrialBannerText = BuildTrialBannerText(trialSkippedCount),
            EnterKeyButtonText = hasStandard && !hasPlus ? Strings.Main_EnterPlusKey : Strings.Main_EnterKey
        };
    }

    private static string BuildTrialBannerText(int trialSkippedCount)
    {
        // Reads the license status once. The three prices are computed up front even on branches
        // that use only one of them.
        var status = App.LicenseManager.GetStatus();
        var price = StandardPriceDisplay;
        var plusPrice = PlusAddonPriceDisplay;
        var plusBundlePrice = PlusBundlePriceDisplay;

        // A licensed user with Plus gets null, meaning no banner. A licensed user without Plus
        // gets the Plus add-on offer.
        if (status.State == LicenseState.Licensed)
        {
            return App.HasPlusEntitlement
                ? null!
                : string.Format(Strings.Completion_StandardActivePlusFormat, plusPrice);
        }

        // For trial users, skipped files take priority over the remaining-files message. For
        // example, 1 uses the singular format, and 3 uses the many format with 3, the Standard
        // price and the bundle price. Zero or a negative count falls through.
        if (trialSkippedCount > 0)
        {
            return trialSkippedCount == 1
                ? string.Format(Strings.Completion_TrialSkippedOneFormat, price, plusBundlePrice)
                : string.Format(Strings.Completion_TrialSkippedManyFormat, trialSkippedCount, price, plusBundlePrice);
        }

        // Shows the remaining trial files out of TrialFileLimit, along with the Standard and
        // bundle prices.
        return string.Format(
            Strings.Completion_TrialRemainingFormat,
            status.TrialFilesRemaining,
            App.LicenseManager.TrialFileLimit,
            price,
            plusBundlePrice);
    }

    /// <summary>
    /// Returns the first candidate file that exists, in the listed order, or null if none exist.
    /// </summary>
    private static string ResolvePlusPromoVideoPath()
    {
        var candidates = new[]
        {
            Path.Combine(AppContext.BaseDirectory, "Assets", "ConversionLibraryPromo.mp4"),
            Path.Combine(AppContext.BaseDirectory, "Assets", "Conversion-Library-Slideshow.mp4"),
            Path.Combine(AppContext.BaseDirectory, "Assets", "plus-experience.mp4")
        };
        return candidates.FirstOrDefault(File.Exists);
    }

    /// <summary>
    /// async void because it is invoked from a host Action. Exceptions from the save itself are
    /// caught inside RunSaveOffUiAsync.
    /// </summary>
    private static async void SavePdfReport(
        Window owner,
        ConversionResult result,
        TimeSpan elapsed,
        string outputFolder,
        OutputFormat format)
    {
        // The suggested file name carries a local timestamp down to seconds, so repeated saves do
        // not clash by default.
        var saveFile = new SaveFileWindow(Strings.SaveFile_Heading, Strings.Completion_SaveReportDescription, $"ConversionReport_{DateTime.Now:yyyy-MM-dd_HHmmss}.pdf", ".pdf", "PDF Files (*.pdf)|*.pdf")
        {
            Owner = owner
        };
        // Stops when the user cancels or no path was chosen.
        if (saveFile.ShowDialog() != true || saveFile.SelectedFilePath == null)
            return;

        // Captures the path in a local so the worker lambda and the success prompt use the same
        // value.
        var path = saveFile.SelectedFilePath;
        await RunSaveOffUiAsync(owner,
            Strings.Completion_SavingReport,
            () => QuattroProConverter.App.Services.ReportService.GenerateConversionReport(path, result, elapsed, outputFolder, format),
            () => PromptOpenSavedFile(owner, path, Strings.Completion_ReportSavedPrompt, Strings.Completion_ReportSavedTitle),
            Strings.Error,
            Strings.Completion_ReportFailedFormat).ConfigureAwait(true);
    }

    /// <summary>
    /// Same pattern as SavePdfReport, but the work is WriteConversionCsv.
    /// </summary>
    private static async void SaveCsv(Window owner, ConversionResult result)
    {
        var saveFile = new SaveFileWindow(
            Strings.Completion_SaveCsvTitle,
            Strings.Completion_SaveCsvDescription,
            $"ConversionLog_{DateTime.Now:yyyy-MM-dd_HHmmss}.csv",
            ".csv",
            "CSV Files (*.csv)|*.csv") { Owner = owner };
        if (saveFile.ShowDialog() != true || saveFile.SelectedFilePath == null)
            return;

        var path = saveFile.SelectedFilePath;
        await RunSaveOffUiAsync(owner,
            Strings.Completion_SavingCsv,
            () => WriteConversionCsv(path, result),
            () => PromptOpenSavedFile(owner, path, Strings.Completion_CsvSavedPrompt, Strings.Completion_CsvSavedTitle),
            Strings.Error,
            Strings.Completion_CsvFailedFormat).ConfigureAwait(true);
    }

    /// <summary>
    /// Disables the owner while work runs on a thread-pool thread, then restores the owner's
    /// previous IsEnabled state even if the work throws. If the user cancels the overlay, the work
    /// still finishes but both the success prompt and the error message are suppressed.
    /// </summary>
    private static async Task RunSaveOffUiAsync(Window owner, string busyMessage, Action work, Action onSuccess, string errorTitle, string errorFormat)
    {
        App.EnsurePreviewConfigured();
        var busy = PmdConverter.Preview.Views.LibraryProgressDialog.Show(owner, busyMessage, busyMessage);
        var wasEnabled = owner.IsEnabled;
        owner.IsEnabled = false;
        try
        {
            // Awaited on the UI context, so onSuccess and the dialogs below run on the UI thread.
            await Task.Run(work);
            if (busy.CancellationToken.IsCancellationRequested)
                return;
            onSuccess();
        }
        catch (Exception ex)
        {
            // The error dialog shows ex.Message through errorFormat, for example as the first
            // format argument.
            if (!busy.CancellationToken.IsCancellationRequested)
                PmdConverter.Preview.Views.LibraryMessageDialog.ShowInfo(owner, errorTitle, string.Format(errorFormat, ex.Message));
        }
        finally
        {
            try
            {
                // Closed before the owner is re-enabled.
                busy.Close();
            }
            catch
            {
                // busy overlay may already be closed or owner torn down
            }
            owner.IsEnabled = wasEnabled;
        }
    }

    /// <summary>
    /// The file is opened only if the user picks Open. Launch errors are ignored.
    /// </summary>
    private static void PromptOpenSavedFile(Window owner, string path, string message, string title)
    {
        var openNow = PmdConverter.Preview.Views.LibraryMessageDialog.Confirm(
            owner,
            title,
            message,
            Strings.Open,
            Strings.Close);

        if (!openNow)
            return;

        try
        {
            // Uses the shell so the file opens in its associated viewer.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = path,
                UseShellExecute = true
            });
        }
        catch
        {
            // Best effort only.
        }
    }

    /// <summary>Build CSV on a worker thread (caller shows progress).</summary>
    private static void WriteConversionCsv(string path, ConversionResult result)
    {
        // Builds the whole file in memory and writes it once at the end. Rows come in three
        // groups: successes, then failures, then skips, each with the header's eight columns.
        var sb = new System.Text.StringBuilder();
        sb.AppendLine("Status,Source Path,Source File,Source Size (bytes),Output Path,Output File,Output Size (bytes),Error");

        foreach (var file in result.SuccessfulFiles)
        {
            // Numeric sizes are written unescaped. The Error column is empty for successes.
            sb.AppendLine(string.Join(",",
                "Success",
                CsvEsc(file.SourceFile.FullPath),
                CsvEsc(file.SourceFile.FileName),
                file.SourceFile.FileSize,
                CsvEsc(file.OutputPath),
                CsvEsc(file.OutputFileName),
                file.OutputFileSize,
                ""));
        }

        // Failed rows name the intended output path and file name but leave the output size blank.
        foreach (var (source, outputPath, error) in result.FailedFiles)
        {
            sb.AppendLine(string.Join(",",
                "Failed",
                CsvEsc(source.FullPath),
                CsvEsc(source.FileName),
                source.FileSize,
                CsvEsc(outputPath),
                CsvEsc(Path.GetFileName(outputPath)),
                "",
                CsvEsc(error)));
        }

        // Skipped rows leave all three output columns blank and put the skip reason in Error.
        foreach (var (source, reason) in result.SkippedFiles)
        {
            sb.AppendLine(string.Join(",",
                "Skipped",
                CsvEsc(source.FullPath),
                CsvEsc(source.FileName),
                source.FileSize,
                "",
                "",
                "",
                CsvEsc(reason)));
        }

        // Encoding.UTF8 makes WriteAllText emit a byte order mark. Any existing file at the path
        // is overwritten.
        File.WriteAllText(path, sb.ToString(), System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// Null or empty becomes an empty field. A value containing a comma, quote or newline is
    /// wrapped in quotes with inner quotes doubled, so a"b turns into "a""b". Anything else passes
    /// through unchanged.
    /// </summary>
    private static string CsvEsc(string? value)
    {
        if (string.IsNullOrEmpty(value)) return "";
        if (value.Contains(',') || value.Contains('"') || value.Contains('\n'))
            return $"\"{value.Replace("\"", "\"\"")}\"";
        return value;
    }
}
