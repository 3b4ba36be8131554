using System.Windows;

namespace PmdConverter.Preview;

/// <summary>
/// What the host program lets the completion window do. A null action hides its button; the
/// purchase actions return whether the entitlement is held afterwards.
/// </summary>
public sealed class ConversionCompleteHostActions
{
    public Action? LeaveReview { get; set; }
    public Action? ViewOutputFolder { get; set; }
    public Action? SavePdfReport { get; set; }
    public Action? SaveCsv { get; set; }
    public Action? ViewLog { get; set; }

    public string PlusMarketingUrl { get; set; } = "";
    public string? PlusPromoVideoPath { get; set; }
    public string PlusPriceDisplay { get; set; } = "";
    public Func<Window, Task<bool>>? BuyPlusAsync { get; set; }
    public Func<Window, bool>? EnterPlusKey { get; set; }
    public string? TrialBannerText { get; set; }
    public string StandardBuyButtonText { get; set; } = "";
    public Func<Window, Task<bool>>? BuyStandardLicenseAsync { get; set; }
    public Action<Window>? EnterStandardLicenseKey { get; set; }

    /// <summary>Asked afresh each time the offers are drawn (entitlements change after a purchase in the window).</summary>
    public Func<PurchaseCtaState>? GetPurchaseCtas { get; set; }
    public Func<bool>? HideUnentitledLibraryMarketing { get; set; }
    public Func<bool>? ShowHideOffersButton { get; set; }
    public Action? HideOffers { get; set; }
}

/// <summary>Which purchase offers the completion window shows, and their texts.</summary>
public sealed class PurchaseCtaState
{
    public bool ShowStandard { get; set; }
    public bool ShowPlus { get; set; }
    public string StandardButtonText { get; set; } = "";
    public string PlusButtonText { get; set; } = "";
    public string PlusPriceDisplay { get; set; } = "";
    public string? TrialBannerText { get; set; }
    public string EnterKeyButtonText { get; set; } = "";
}
