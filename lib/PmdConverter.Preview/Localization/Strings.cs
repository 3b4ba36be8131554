using System.Resources;

namespace PmdConverter.Preview.Localization;

/// <summary>
/// The Preview library's own texts, from Strings.restext (English) and Strings.&lt;culture&gt;.restext beside it,
/// in the UI culture that the host sets at start.
/// </summary>
internal static class Strings
{
    internal static ResourceManager ResourceManager { get; } = new("PmdConverter.Preview.Localization.Strings", typeof(Strings).Assembly);

    public static string ConversionComplete => Get(nameof(ConversionComplete));
    public static string ConversionFinishedWithErrors => Get(nameof(ConversionFinishedWithErrors));
    public static string OpenOutputFolder => Get(nameof(OpenOutputFolder));
    public static string SavePdfReport => Get(nameof(SavePdfReport));
    public static string SaveCsv => Get(nameof(SaveCsv));
    public static string ViewLog => Get(nameof(ViewLog));
    public static string LeaveReview => Get(nameof(LeaveReview));
    public static string Close => Get(nameof(Close));
    public static string FilesConvertedFormat => Get(nameof(FilesConvertedFormat));
    public static string SecondsFormat => Get(nameof(SecondsFormat));
    public static string FailedFormat => Get(nameof(FailedFormat));
    public static string SkippedFormat => Get(nameof(SkippedFormat));
    public static string InputOutputFormat => Get(nameof(InputOutputFormat));
    public static string GetPlus => Get(nameof(GetPlus));
    public static string EnterLicenceKey => Get(nameof(EnterLicenceKey));
    public static string LearnAboutPlus => Get(nameof(LearnAboutPlus));
    public static string LearnAboutPlusWithPriceFormat => Get(nameof(LearnAboutPlusWithPriceFormat));
    public static string WatchPlusVideo => Get(nameof(WatchPlusVideo));
    public static string HideOffers => Get(nameof(HideOffers));
    public static string Purchase => Get(nameof(Purchase));
    public static string OK => Get(nameof(OK));
    public static string Cancel => Get(nameof(Cancel));
    public static string ConversionLibrary => Get(nameof(ConversionLibrary));
    public static string LibraryTitleFormat => Get(nameof(LibraryTitleFormat));
    public static string SearchPrompt => Get(nameof(SearchPrompt));
    public static string OpenFile => Get(nameof(OpenFile));
    public static string OpenFolder => Get(nameof(OpenFolder));
    public static string Loading => Get(nameof(Loading));
    public static string FilesCountFormat => Get(nameof(FilesCountFormat));
    public static string MatchesCountFormat => Get(nameof(MatchesCountFormat));
    public static string CouldNotOpenFormat => Get(nameof(CouldNotOpenFormat));

    private static string Get(string name) => ResourceManager.GetString(name) ?? name;
}
