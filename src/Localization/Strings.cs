/*
 * Supplies the app's interface text as static string properties, each returning one entry looked
 * up by key in the resources embedded under this namespace. A single ResourceManager, created on
 * first use and then kept, serves every lookup. The shared Culture value, when set, decides which
 * translation every getter reads; when it is left null, each lookup follows the calling thread's
 * current UI culture. Getters read afresh on every access and keep no strings of their own. When a
 * key resolves to nothing, the getter returns the key name itself, so a missing translation shows
 * up as a visible key instead of null.
 */
namespace QuattroProConverter.App.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class Strings {
        
        /// <summary>
        /// Holds the shared ResourceManager once the ResourceManager property has been read, and
        /// stays null until then. It is private, so only that getter can set it, and every string
        /// property reaches the resources through that getter.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString call below. It is null by default, which makes
        /// ResourceManager resolve each lookup against the thread's CurrentUICulture at the moment
        /// of the call. Two threads with different UI cultures can therefore get different text
        /// from the same property while this stays null.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            // Builds the manager on first access and returns the same instance afterwards. Only
            // the lookup object is created here and no string is loaded, so the first property
            // read pays for construction and later reads skip it.
            get {
                // ReferenceEquals compares the field with null directly, without any == operator.
                // Only a null field leads to construction; once a manager is stored, this branch
                // is never taken again.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name has to match the manifest name of the embedded .resources file
                    // built for this class. If it does not, no neutral resources are found, and
                    // GetString throws MissingManifestResourceException instead of returning null,
                    // so the key fallback in the properties never runs. Passing this class's own
                    // assembly makes satellite assemblies for other cultures load relative to it.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuattroProConverter.App.Localization.Strings", typeof(Strings).Assembly);
                    // Storing the new manager in the field makes later reads pass the null check
                    // above and reuse this instance instead of building another.
                    resourceMan = temp;
                }
                // Returns the cached instance. A caller that needs an entry with no matching
                // property below can call GetString on it directly, and should pass Culture to get
                // the same culture choice the properties use.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            // Returns whatever was last assigned, or null if nothing has been. Null here does not
            // mean the invariant culture: it means each lookup uses the calling thread's UI
            // culture.
            get {
                return resourceCulture;
            }
            // The setter stores the value without checks. Because the field is static, the new
            // culture applies to later property reads on every thread. For example, after Culture
            // is set to fr-CA, a read of Cancel tries the fr-CA entry, then fr, then the neutral
            // resources, and takes the first one that has the key. Assigning null brings back the
            // per-thread behaviour.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property has the same shape: GetString with its key and resourceCulture, then ??
        /// with the key as a literal. Worked example: if no resource set in the culture chain holds
        /// About_Copyright, GetString returns null and the property returns the text
        /// "About_Copyright".
        /// </summary>
        public static string About_Copyright {
            get {
                // The lookup key and the fallback literal are separate strings. Renaming the
                // property changes neither of them, and editing one without the other makes a
                // missing entry show a different key from the one that was looked up.
                return ResourceManager.GetString("About_Copyright", resourceCulture) ?? "About_Copyright";
            }
        }
        
        /// <summary>
        /// An entry that exists but is empty comes back from GetString as an empty string, not
        /// null. The ?? operator keeps it, so the property returns "" rather than
        /// "About_GetStarted".
        /// </summary>
        public static string About_GetStarted {
            get {
                return ResourceManager.GetString("About_GetStarted", resourceCulture) ?? "About_GetStarted";
            }
        }
        
        /// <summary>
        /// The value is read again on every access. Text that a caller stored before a change to
        /// Culture keeps the old language until it is read again from here.
        /// </summary>
        public static string About_GetStartedTip {
            get {
                return ResourceManager.GetString("About_GetStartedTip", resourceCulture) ?? "About_GetStartedTip";
            }
        }
        
        public static string About_ImageMagickNote {
            get {
                return ResourceManager.GetString("About_ImageMagickNote", resourceCulture) ?? "About_ImageMagickNote";
            }
        }
        
        /// <summary>
        /// Like its neighbours, this getter only returns display text. It starts no process, checks
        /// for no installed program and opens no link.
        /// </summary>
        public static string About_LibreOfficeSource {
            get {
                return ResourceManager.GetString("About_LibreOfficeSource", resourceCulture) ?? "About_LibreOfficeSource";
            }
        }
        
        public static string About_LibreOfficeTrademark {
            get {
                return ResourceManager.GetString("About_LibreOfficeTrademark", resourceCulture) ?? "About_LibreOfficeTrademark";
            }
        }
        
        public static string About_License {
            get {
                return ResourceManager.GetString("About_License", resourceCulture) ?? "About_License";
            }
        }
        
        public static string About_Licensed {
            get {
                return ResourceManager.GetString("About_Licensed", resourceCulture) ?? "About_Licensed";
            }
        }
        
        /// <summary>
        /// This entry and the two below are separate keys. The getters have no state and no
        /// branches, so which of the three is shown is decided entirely by the caller; nothing in
        /// this class reads any licence state.
        /// </summary>
        public static string About_LicensedStandard {
            get {
                return ResourceManager.GetString("About_LicensedStandard", resourceCulture) ?? "About_LicensedStandard";
            }
        }
        
        public static string About_LicensedStandardPlus {
            get {
                return ResourceManager.GetString("About_LicensedStandardPlus", resourceCulture) ?? "About_LicensedStandardPlus";
            }
        }
        
        /// <summary>
        /// The longest of the three About_Licensed variants, fetched in the same way. A missing
        /// entry returns "About_LicensedStandardPlusKeyPresent" verbatim, which stands out on
        /// screen.
        /// </summary>
        public static string About_LicensedStandardPlusKeyPresent {
            get {
                return ResourceManager.GetString("About_LicensedStandardPlusKeyPresent", resourceCulture) ?? "About_LicensedStandardPlusKeyPresent";
            }
        }
        
        public static string About_LogoTip {
            get {
                return ResourceManager.GetString("About_LogoTip", resourceCulture) ?? "About_LogoTip";
            }
        }
        
        public static string About_OpenSourceLicenses {
            get {
                return ResourceManager.GetString("About_OpenSourceLicenses", resourceCulture) ?? "About_OpenSourceLicenses";
            }
        }
        
        public static string About_OssLibreOffice {
            get {
                return ResourceManager.GetString("About_OssLibreOffice", resourceCulture) ?? "About_OssLibreOffice";
            }
        }
        
        /// <summary>
        /// The name ends in Suffix, but the getter returns the entry on its own and does not join
        /// it to another string. Any joining is done by the caller.
        /// </summary>
        public static string About_PlusKeyNeedsStandardSuffix {
            get {
                return ResourceManager.GetString("About_PlusKeyNeedsStandardSuffix", resourceCulture) ?? "About_PlusKeyNeedsStandardSuffix";
            }
        }
        
        public static string About_PlusLocalNote {
            get {
                return ResourceManager.GetString("About_PlusLocalNote", resourceCulture) ?? "About_PlusLocalNote";
            }
        }
        
        /// <summary>
        /// Resolved like every other key. The getter fetches only the text and holds no terms,
        /// links or documents itself.
        /// </summary>
        public static string About_PlusMicrosoftTerms {
            get {
                return ResourceManager.GetString("About_PlusMicrosoftTerms", resourceCulture) ?? "About_PlusMicrosoftTerms";
            }
        }
        
        public static string About_PlusNuGetLicense {
            get {
                return ResourceManager.GetString("About_PlusNuGetLicense", resourceCulture) ?? "About_PlusNuGetLicense";
            }
        }
        
        public static string About_PlusOpenSource {
            get {
                return ResourceManager.GetString("About_PlusOpenSource", resourceCulture) ?? "About_PlusOpenSource";
            }
        }
        
        public static string About_PlusPublicDomain {
            get {
                return ResourceManager.GetString("About_PlusPublicDomain", resourceCulture) ?? "About_PlusPublicDomain";
            }
        }
        
        public static string About_PlusUses {
            get {
                return ResourceManager.GetString("About_PlusUses", resourceCulture) ?? "About_PlusUses";
            }
        }
        
        public static string About_PlusViaSqlite {
            get {
                return ResourceManager.GetString("About_PlusViaSqlite", resourceCulture) ?? "About_PlusViaSqlite";
            }
        }
        
        /// <summary>
        /// Product display text comes from resources like every other entry, so each culture may
        /// carry its own form of it. If the entry is missing everywhere, "About_ProductName" is
        /// returned.
        /// </summary>
        public static string About_ProductName {
            get {
                return ResourceManager.GetString("About_ProductName", resourceCulture) ?? "About_ProductName";
            }
        }
        
        public static string About_Title {
            get {
                return ResourceManager.GetString("About_Title", resourceCulture) ?? "About_Title";
            }
        }
        
        /// <summary>
        /// This and About_TrialExpiredPlusKeySaved below are independent keys. A translation may
        /// supply one without the other, and the missing one then falls back to its own key name.
        /// </summary>
        public static string About_TrialExpired {
            get {
                return ResourceManager.GetString("About_TrialExpired", resourceCulture) ?? "About_TrialExpired";
            }
        }
        
        public static string About_TrialExpiredPlusKeySaved {
            get {
                return ResourceManager.GetString("About_TrialExpiredPlusKeySaved", resourceCulture) ?? "About_TrialExpiredPlusKeySaved";
            }
        }
        
        /// <summary>
        /// Keys ending in Format come back as raw text, placeholders and all; the getter fills
        /// nothing in. If the entry is missing, the returned "About_TrialFormat" has no braces, so
        /// string.Format on it with any arguments gives back "About_TrialFormat" unchanged.
        /// </summary>
        public static string About_TrialFormat {
            get {
                return ResourceManager.GetString("About_TrialFormat", resourceCulture) ?? "About_TrialFormat";
            }
        }
        
        /// <summary>
        /// If a translation uses a placeholder index higher than the number of arguments the caller
        /// passes, string.Format throws FormatException. The getter cannot detect that, so every
        /// translation of this entry needs the same placeholder indices as the neutral one.
        /// </summary>
        public static string About_VersionFormat {
            get {
                return ResourceManager.GetString("About_VersionFormat", resourceCulture) ?? "About_VersionFormat";
            }
        }
        
        /// <summary>
        /// This key is a plain word with no prefix, so when it is missing the fallback "Accept"
        /// looks like ordinary text. A gap in a translation is harder to spot here than for a
        /// prefixed key such as About_Title.
        /// </summary>
        public static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture) ?? "Accept";
            }
        }
        
        /// <summary>
        /// Nothing in this class sets ResourceManager.IgnoreCase, so lookups are case-sensitive:
        /// "All" must match the resource key exactly, and an entry stored as "all" would not be
        /// found.
        /// </summary>
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture) ?? "All";
            }
        }
        
        /// <summary>
        /// Another raw format entry, returned with its placeholders unfilled. It sits under the
        /// App_ prefix, which has only this entry and the one below.
        /// </summary>
        public static string App_PlusAddonOnlyFormat {
            get {
                return ResourceManager.GetString("App_PlusAddonOnlyFormat", resourceCulture) ?? "App_PlusAddonOnlyFormat";
            }
        }
        
        /// <summary>
        /// Independent of App_PlusAddonOnlyFormat. Each of the two can be translated or missing on
        /// its own, and a missing one yields its own key.
        /// </summary>
        public static string App_PlusFeatureFormat {
            get {
                return ResourceManager.GetString("App_PlusFeatureFormat", resourceCulture) ?? "App_PlusFeatureFormat";
            }
        }
        
        /// <summary>
        /// Same pattern as Accept: a bare word whose fallback reads like real text. With Culture
        /// set to de-DE and no German entry, the neutral resource value is returned, not the key,
        /// provided the neutral set holds "Back".
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture) ?? "Back";
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture) ?? "Browse";
            }
        }
        
        /// <summary>
        /// A lookup walks the culture chain before it returns null. With Culture set to pt-BR, the
        /// order is pt-BR, then pt, then the neutral resources; "Cancel" is returned only when none
        /// of the three has the key.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture) ?? "Cancel";
            }
        }
        
        /// <summary>
        /// Start of the Charts_ entries. All of them are plain lookups; the getters hold no chart
        /// data, sizes or rates, only labels and formats for text.
        /// </summary>
        public static string Charts_BySize {
            get {
                return ResourceManager.GetString("Charts_BySize", resourceCulture) ?? "Charts_BySize";
            }
        }
        
        /// <summary>
        /// Returns the text only. The getter does no unit conversion or size formatting of any byte
        /// count.
        /// </summary>
        public static string Charts_Bytes {
            get {
                return ResourceManager.GetString("Charts_Bytes", resourceCulture) ?? "Charts_Bytes";
            }
        }
        
        public static string Charts_ConversionRate {
            get {
                return ResourceManager.GetString("Charts_ConversionRate", resourceCulture) ?? "Charts_ConversionRate";
            }
        }
        
        /// <summary>
        /// This entry, Charts_FailFormat and Charts_SkipFormat are three separate format keys. Each
        /// is returned with its placeholders unfilled and falls back to its own name when missing.
        /// </summary>
        public static string Charts_DoneFormat {
            get {
                return ResourceManager.GetString("Charts_DoneFormat", resourceCulture) ?? "Charts_DoneFormat";
            }
        }
        
        /// <summary>
        /// The getter measures nothing. Any elapsed-time value shown next to this label is produced
        /// by the caller.
        /// </summary>
        public static string Charts_ElapsedSeconds {
            get {
                return ResourceManager.GetString("Charts_ElapsedSeconds", resourceCulture) ?? "Charts_ElapsedSeconds";
            }
        }
        
        /// <summary>
        /// Fetched independently of Charts_DoneFormat. If only one of them is translated for a
        /// culture, the other comes from the neutral resources or, failing that, from its key.
        /// </summary>
        public static string Charts_FailFormat {
            get {
                return ResourceManager.GetString("Charts_FailFormat", resourceCulture) ?? "Charts_FailFormat";
            }
        }
        
        /// <summary>
        /// Placeholders are filled by the caller. A missing entry returns "Charts_FileIndexFormat",
        /// which has no braces, so any index the caller passes is dropped when formatting.
        /// </summary>
        public static string Charts_FileIndexFormat {
            get {
                return ResourceManager.GetString("Charts_FileIndexFormat", resourceCulture) ?? "Charts_FileIndexFormat";
            }
        }
        
        public static string Charts_FilesMiddleFormat {
            get {
                return ResourceManager.GetString("Charts_FilesMiddleFormat", resourceCulture) ?? "Charts_FilesMiddleFormat";
            }
        }
        
        /// <summary>
        /// The 10s in the name belongs to the key only. The getter holds no interval or timer.
        /// </summary>
        public static string Charts_FilesPer10s {
            get {
                return ResourceManager.GetString("Charts_FilesPer10s", resourceCulture) ?? "Charts_FilesPer10s";
            }
        }
        
        /// <summary>
        /// Paired in name with Charts_FileIndexFormat, but the two are resolved separately and may
        /// differ in placeholder layout between cultures.
        /// </summary>
        public static string Charts_FormatIndexFormat {
            get {
                return ResourceManager.GetString("Charts_FormatIndexFormat", resourceCulture) ?? "Charts_FormatIndexFormat";
            }
        }
        
        public static string Charts_FormatsOutputsFormat {
            get {
                return ResourceManager.GetString("Charts_FormatsOutputsFormat", resourceCulture) ?? "Charts_FormatsOutputsFormat";
            }
        }
        
        public static string Charts_InnerFile {
            get {
                return ResourceManager.GetString("Charts_InnerFile", resourceCulture) ?? "Charts_InnerFile";
            }
        }
        
        public static string Charts_InnerFormats {
            get {
                return ResourceManager.GetString("Charts_InnerFormats", resourceCulture) ?? "Charts_InnerFormats";
            }
        }
        
        /// <summary>
        /// Separate from Charts_FilesPer10s. The getters do not choose between files and jobs; they
        /// return whichever key the caller reads.
        /// </summary>
        public static string Charts_JobsPer10s {
            get {
                return ResourceManager.GetString("Charts_JobsPer10s", resourceCulture) ?? "Charts_JobsPer10s";
            }
        }
        
        /// <summary>
        /// One of four Last10s keys: many files, many jobs, one file and one job. No getter takes a
        /// count, so nothing here chooses singular or plural; the caller reads the property that
        /// fits its number.
        /// </summary>
        public static string Charts_Last10sManyFilesFormat {
            get {
                return ResourceManager.GetString("Charts_Last10sManyFilesFormat", resourceCulture) ?? "Charts_Last10sManyFilesFormat";
            }
        }
        
        public static string Charts_Last10sManyJobsFormat {
            get {
                return ResourceManager.GetString("Charts_Last10sManyJobsFormat", resourceCulture) ?? "Charts_Last10sManyJobsFormat";
            }
        }
        
        /// <summary>
        /// The singular counterpart of Charts_Last10sManyFilesFormat. Each culture needs both
        /// entries, because a missing one falls back to the key rather than to its sibling.
        /// </summary>
        public static string Charts_Last10sOneFileFormat {
            get {
                return ResourceManager.GetString("Charts_Last10sOneFileFormat", resourceCulture) ?? "Charts_Last10sOneFileFormat";
            }
        }
        
        public static string Charts_Last10sOneJobFormat {
            get {
                return ResourceManager.GetString("Charts_Last10sOneJobFormat", resourceCulture) ?? "Charts_Last10sOneJobFormat";
            }
        }
        
        public static string Charts_MiddleFiles {
            get {
                return ResourceManager.GetString("Charts_MiddleFiles", resourceCulture) ?? "Charts_MiddleFiles";
            }
        }
        
        public static string Charts_MiddleWaveFormat {
            get {
                return ResourceManager.GetString("Charts_MiddleWaveFormat", resourceCulture) ?? "Charts_MiddleWaveFormat";
            }
        }
        
        /// <summary>
        /// Format text with placeholders left for the caller. If the translated entry is empty,
        /// string.Format on "" returns "" whatever arguments it is given.
        /// </summary>
        public static string Charts_OriginalPairFormat {
            get {
                return ResourceManager.GetString("Charts_OriginalPairFormat", resourceCulture) ?? "Charts_OriginalPairFormat";
            }
        }
        
        /// <summary>
        /// A bare label under a prefix. Its fallback "Charts_Other" would appear wherever the
        /// caller shows this label for a culture that lacks it.
        /// </summary>
        public static string Charts_Other {
            get {
                return ResourceManager.GetString("Charts_Other", resourceCulture) ?? "Charts_Other";
            }
        }
        
        public static string Charts_OuterLegend {
            get {
                return ResourceManager.GetString("Charts_OuterLegend", resourceCulture) ?? "Charts_OuterLegend";
            }
        }
        
        public static string Charts_OuterProgressFormat {
            get {
                return ResourceManager.GetString("Charts_OuterProgressFormat", resourceCulture) ?? "Charts_OuterProgressFormat";
            }
        }
        
        public static string Charts_Progress {
            get {
                return ResourceManager.GetString("Charts_Progress", resourceCulture) ?? "Charts_Progress";
            }
        }
        
        /// <summary>
        /// This and Charts_RateOne below form a plural pair. As with the Last10s keys, the choice
        /// between them happens outside this class.
        /// </summary>
        public static string Charts_RateMany {
            get {
                return ResourceManager.GetString("Charts_RateMany", resourceCulture) ?? "Charts_RateMany";
            }
        }
        
        public static string Charts_RateOne {
            get {
                return ResourceManager.GetString("Charts_RateOne", resourceCulture) ?? "Charts_RateOne";
            }
        }
        
        /// <summary>
        /// Label text only. Any per-type counts shown with it come from the caller.
        /// </summary>
        public static string Charts_RemainingByType {
            get {
                return ResourceManager.GetString("Charts_RemainingByType", resourceCulture) ?? "Charts_RemainingByType";
            }
        }
        
        public static string Charts_RemainingFormat {
            get {
                return ResourceManager.GetString("Charts_RemainingFormat", resourceCulture) ?? "Charts_RemainingFormat";
            }
        }
        
        /// <summary>
        /// Charts_Sampling, Charts_Waiting, Charts_WaitingBatch, Charts_WaitingCompletions and
        /// Charts_Warmup are five separate state labels. The getters do not track which state is
        /// current.
        /// </summary>
        public static string Charts_Sampling {
            get {
                return ResourceManager.GetString("Charts_Sampling", resourceCulture) ?? "Charts_Sampling";
            }
        }
        
        public static string Charts_SizeByFormat {
            get {
                return ResourceManager.GetString("Charts_SizeByFormat", resourceCulture) ?? "Charts_SizeByFormat";
            }
        }
        
        public static string Charts_SkipFormat {
            get {
                return ResourceManager.GetString("Charts_SkipFormat", resourceCulture) ?? "Charts_SkipFormat";
            }
        }
        
        public static string Charts_ThisFormatMiddleFormat {
            get {
                return ResourceManager.GetString("Charts_ThisFormatMiddleFormat", resourceCulture) ?? "Charts_ThisFormatMiddleFormat";
            }
        }
        
        public static string Charts_Waiting {
            get {
                return ResourceManager.GetString("Charts_Waiting", resourceCulture) ?? "Charts_Waiting";
            }
        }
        
        public static string Charts_WaitingBatch {
            get {
                return ResourceManager.GetString("Charts_WaitingBatch", resourceCulture) ?? "Charts_WaitingBatch";
            }
        }
        
        public static string Charts_WaitingCompletions {
            get {
                return ResourceManager.GetString("Charts_WaitingCompletions", resourceCulture) ?? "Charts_WaitingCompletions";
            }
        }
        
        /// <summary>
        /// Last of the Charts_ entries. Like the rest, a read costs one ResourceManager lookup and
        /// allocates nothing in this class.
        /// </summary>
        public static string Charts_Warmup {
            get {
                return ResourceManager.GetString("Charts_Warmup", resourceCulture) ?? "Charts_Warmup";
            }
        }
        
        /// <summary>
        /// A bare-word key distinct from History_Clear. The two resolve independently, so a
        /// translation of one does not carry over to the other.
        /// </summary>
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture) ?? "Clear";
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture) ?? "Close";
            }
        }
        
        /// <summary>
        /// Format entry for a failure message. The getter receives no exception or path, so
        /// whatever detail fills the placeholders is supplied by the caller.
        /// </summary>
        public static string Completion_CsvFailedFormat {
            get {
                return ResourceManager.GetString("Completion_CsvFailedFormat", resourceCulture) ?? "Completion_CsvFailedFormat";
            }
        }
        
        /// <summary>
        /// The Completion_ entries run in Title, Prompt and Description groups for CSV and report
        /// saving. Each is a separate key and can be missing on its own.
        /// </summary>
        public static string Completion_CsvSavedPrompt {
            get {
                return ResourceManager.GetString("Completion_CsvSavedPrompt", resourceCulture) ?? "Completion_CsvSavedPrompt";
            }
        }
        
        public static string Completion_CsvSavedTitle {
            get {
                return ResourceManager.GetString("Completion_CsvSavedTitle", resourceCulture) ?? "Completion_CsvSavedTitle";
            }
        }
        
        /// <summary>
        /// Parallel to Completion_CsvFailedFormat. Both keep placeholder text raw, and both return
        /// their own key names when missing.
        /// </summary>
        public static string Completion_ReportFailedFormat {
            get {
                return ResourceManager.GetString("Completion_ReportFailedFormat", resourceCulture) ?? "Completion_ReportFailedFormat";
            }
        }
        
        public static string Completion_ReportSavedPrompt {
            get {
                return ResourceManager.GetString("Completion_ReportSavedPrompt", resourceCulture) ?? "Completion_ReportSavedPrompt";
            }
        }
        
        public static string Completion_ReportSavedTitle {
            get {
                return ResourceManager.GetString("Completion_ReportSavedTitle", resourceCulture) ?? "Completion_ReportSavedTitle";
            }
        }
        
        public static string Completion_SaveCsvDescription {
            get {
                return ResourceManager.GetString("Completion_SaveCsvDescription", resourceCulture) ?? "Completion_SaveCsvDescription";
            }
        }
        
        public static string Completion_SaveCsvTitle {
            get {
                return ResourceManager.GetString("Completion_SaveCsvTitle", resourceCulture) ?? "Completion_SaveCsvTitle";
            }
        }
        
        public static string Completion_SaveReportDescription {
            get {
                return ResourceManager.GetString("Completion_SaveReportDescription", resourceCulture) ?? "Completion_SaveReportDescription";
            }
        }
        
        /// <summary>
        /// This status label and Completion_SavingReport are returned as stored. The getters do no
        /// saving and report no progress.
        /// </summary>
        public static string Completion_SavingCsv {
            get {
                return ResourceManager.GetString("Completion_SavingCsv", resourceCulture) ?? "Completion_SavingCsv";
            }
        }
        
        public static string Completion_SavingReport {
            get {
                return ResourceManager.GetString("Completion_SavingReport", resourceCulture) ?? "Completion_SavingReport";
            }
        }
        
        /// <summary>
        /// Format text with unfilled placeholders. The getter checks no licence or trial state, so
        /// the same text is returned whatever that state is.
        /// </summary>
        public static string Completion_StandardActivePlusFormat {
            get {
                return ResourceManager.GetString("Completion_StandardActivePlusFormat", resourceCulture) ?? "Completion_StandardActivePlusFormat";
            }
        }
        
        public static string Completion_TrialRemainingFormat {
            get {
                return ResourceManager.GetString("Completion_TrialRemainingFormat", resourceCulture) ?? "Completion_TrialRemainingFormat";
            }
        }
        
        /// <summary>
        /// Plural partner of Completion_TrialSkippedOneFormat below. No count is passed in, so the
        /// caller chooses which of the two to read.
        /// </summary>
        public static string Completion_TrialSkippedManyFormat {
            get {
                return ResourceManager.GetString("Completion_TrialSkippedManyFormat", resourceCulture) ?? "Completion_TrialSkippedManyFormat";
            }
        }
        
        public static string Completion_TrialSkippedOneFormat {
            get {
                return ResourceManager.GetString("Completion_TrialSkippedOneFormat", resourceCulture) ?? "Completion_TrialSkippedOneFormat";
            }
        }
        
        /// <summary>
        /// Copy, Cut and Paste are bare-word keys like Accept. Their fallbacks are the words
        /// themselves, which hides a missing entry on screen.
        /// </summary>
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture) ?? "Copy";
            }
        }
        
        public static string Cut {
            get {
                return ResourceManager.GetString("Cut", resourceCulture) ?? "Cut";
            }
        }
        
        public static string Decline {
            get {
                return ResourceManager.GetString("Decline", resourceCulture) ?? "Decline";
            }
        }
        
        /// <summary>
        /// Distinct from SelectAll and SelectNone further down. Each of the three is looked up by
        /// its own key.
        /// </summary>
        public static string DeselectAll {
            get {
                return ResourceManager.GetString("DeselectAll", resourceCulture) ?? "DeselectAll";
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture) ?? "Done";
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture) ?? "Download";
            }
        }
        
        /// <summary>
        /// Fetched like any other key. Nothing in the getter limits when or how often it can be
        /// read.
        /// </summary>
        public static string EasterEgg_Body {
            get {
                return ResourceManager.GetString("EasterEgg_Body", resourceCulture) ?? "EasterEgg_Body";
            }
        }
        
        public static string EasterEgg_Nice {
            get {
                return ResourceManager.GetString("EasterEgg_Nice", resourceCulture) ?? "EasterEgg_Nice";
            }
        }
        
        public static string EasterEgg_Title {
            get {
                return ResourceManager.GetString("EasterEgg_Title", resourceCulture) ?? "EasterEgg_Title";
            }
        }
        
        /// <summary>
        /// The Short suffix belongs to the key name only; the getter does not shorten text.
        /// Whatever length the resource entry has is returned.
        /// </summary>
        public static string Engine_NotFoundShort {
            get {
                return ResourceManager.GetString("Engine_NotFoundShort", resourceCulture) ?? "Engine_NotFoundShort";
            }
        }
        
        /// <summary>
        /// A generic bare-word key. When it is missing in every culture, "Error" is returned,
        /// indistinguishable from a real entry with that value.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture) ?? "Error";
            }
        }
        
        /// <summary>
        /// Start of the Eula_ entries. The getter returns only text and records no acceptance.
        /// </summary>
        public static string Eula_AcceptCheck {
            get {
                return ResourceManager.GetString("Eula_AcceptCheck", resourceCulture) ?? "Eula_AcceptCheck";
            }
        }
        
        public static string Eula_Heading {
            get {
                return ResourceManager.GetString("Eula_Heading", resourceCulture) ?? "Eula_Heading";
            }
        }
        
        public static string Eula_Subtitle {
            get {
                return ResourceManager.GetString("Eula_Subtitle", resourceCulture) ?? "Eula_Subtitle";
            }
        }
        
        public static string Eula_Title {
            get {
                return ResourceManager.GetString("Eula_Title", resourceCulture) ?? "Eula_Title";
            }
        }
        
        /// <summary>
        /// The Feedback_ entries are labels, headings and messages for one feature area. Each
        /// getter returns its text without sending, timing or validating anything.
        /// </summary>
        public static string Feedback_BugReport {
            get {
                return ResourceManager.GetString("Feedback_BugReport", resourceCulture) ?? "Feedback_BugReport";
            }
        }
        
        public static string Feedback_Description {
            get {
                return ResourceManager.GetString("Feedback_Description", resourceCulture) ?? "Feedback_Description";
            }
        }
        
        public static string Feedback_EmailOptional {
            get {
                return ResourceManager.GetString("Feedback_EmailOptional", resourceCulture) ?? "Feedback_EmailOptional";
            }
        }
        
        /// <summary>
        /// Format text whose placeholders the caller fills. A missing entry returns
        /// "Feedback_FailedFormat", and formatting it gives that key back unchanged.
        /// </summary>
        public static string Feedback_FailedFormat {
            get {
                return ResourceManager.GetString("Feedback_FailedFormat", resourceCulture) ?? "Feedback_FailedFormat";
            }
        }
        
        public static string Feedback_FeatureRequest {
            get {
                return ResourceManager.GetString("Feedback_FeatureRequest", resourceCulture) ?? "Feedback_FeatureRequest";
            }
        }
        
        public static string Feedback_General {
            get {
                return ResourceManager.GetString("Feedback_General", resourceCulture) ?? "Feedback_General";
            }
        }
        
        public static string Feedback_Heading {
            get {
                return ResourceManager.GetString("Feedback_Heading", resourceCulture) ?? "Feedback_Heading";
            }
        }
        
        public static string Feedback_NeedDescription {
            get {
                return ResourceManager.GetString("Feedback_NeedDescription", resourceCulture) ?? "Feedback_NeedDescription";
            }
        }
        
        public static string Feedback_Sending {
            get {
                return ResourceManager.GetString("Feedback_Sending", resourceCulture) ?? "Feedback_Sending";
            }
        }
        
        /// <summary>
        /// Separate from Feedback_Timeout and Feedback_FailedFormat below and above. Each is a
        /// fixed key; nothing here inspects an error to choose one of them.
        /// </summary>
        public static string Feedback_ServerUnreachable {
            get {
                return ResourceManager.GetString("Feedback_ServerUnreachable", resourceCulture) ?? "Feedback_ServerUnreachable";
            }
        }
        
        public static string Feedback_Subtitle {
            get {
                return ResourceManager.GetString("Feedback_Subtitle", resourceCulture) ?? "Feedback_Subtitle";
            }
        }
        
        public static string Feedback_Thanks {
            get {
                return ResourceManager.GetString("Feedback_Thanks", resourceCulture) ?? "Feedback_Thanks";
            }
        }
        
        public static string Feedback_Timeout {
            get {
                return ResourceManager.GetString("Feedback_Timeout", resourceCulture) ?? "Feedback_Timeout";
            }
        }
        
        public static string Feedback_Title {
            get {
                return ResourceManager.GetString("Feedback_Title", resourceCulture) ?? "Feedback_Title";
            }
        }
        
        public static string Feedback_Type {
            get {
                return ResourceManager.GetString("Feedback_Type", resourceCulture) ?? "Feedback_Type";
            }
        }
        
        /// <summary>
        /// Start of the FileBrowser_ entries. The getters browse and detect nothing and only hand
        /// over text.
        /// </summary>
        public static string FileBrowser_DetectSubtitle {
            get {
                return ResourceManager.GetString("FileBrowser_DetectSubtitle", resourceCulture) ?? "FileBrowser_DetectSubtitle";
            }
        }
        
        /// <summary>
        /// Plural form, paired with FileBrowser_FileCountOne below. As elsewhere, the caller picks
        /// one by its count, because the getters take no arguments.
        /// </summary>
        public static string FileBrowser_FileCountMany {
            get {
                return ResourceManager.GetString("FileBrowser_FileCountMany", resourceCulture) ?? "FileBrowser_FileCountMany";
            }
        }
        
        public static string FileBrowser_FileCountOne {
            get {
                return ResourceManager.GetString("FileBrowser_FileCountOne", resourceCulture) ?? "FileBrowser_FileCountOne";
            }
        }
        
        public static string FileBrowser_Folders {
            get {
                return ResourceManager.GetString("FileBrowser_Folders", resourceCulture) ?? "FileBrowser_Folders";
            }
        }
        
        public static string FileBrowser_Heading {
            get {
                return ResourceManager.GetString("FileBrowser_Heading", resourceCulture) ?? "FileBrowser_Heading";
            }
        }
        
        public static string FileBrowser_NoDetected {
            get {
                return ResourceManager.GetString("FileBrowser_NoDetected", resourceCulture) ?? "FileBrowser_NoDetected";
            }
        }
        
        public static string FileBrowser_NoFiles {
            get {
                return ResourceManager.GetString("FileBrowser_NoFiles", resourceCulture) ?? "FileBrowser_NoFiles";
            }
        }
        
        public static string FileBrowser_SelectFiles {
            get {
                return ResourceManager.GetString("FileBrowser_SelectFiles", resourceCulture) ?? "FileBrowser_SelectFiles";
            }
        }
        
        public static string FileBrowser_Selected {
            get {
                return ResourceManager.GetString("FileBrowser_Selected", resourceCulture) ?? "FileBrowser_Selected";
            }
        }
        
        /// <summary>
        /// Format entry left raw for the caller to fill with a count. A missing entry drops the
        /// count, because the key fallback has no placeholders.
        /// </summary>
        public static string FileBrowser_SelectedCountFormat {
            get {
                return ResourceManager.GetString("FileBrowser_SelectedCountFormat", resourceCulture) ?? "FileBrowser_SelectedCountFormat";
            }
        }
        
        public static string FileBrowser_Subtitle {
            get {
                return ResourceManager.GetString("FileBrowser_Subtitle", resourceCulture) ?? "FileBrowser_Subtitle";
            }
        }
        
        public static string FileBrowser_Title {
            get {
                return ResourceManager.GetString("FileBrowser_Title", resourceCulture) ?? "FileBrowser_Title";
            }
        }
        
        public static string FileBrowser_WpdFiles {
            get {
                return ResourceManager.GetString("FileBrowser_WpdFiles", resourceCulture) ?? "FileBrowser_WpdFiles";
            }
        }
        
        /// <summary>
        /// The FolderBrowser_ entries are a separate key set from FileBrowser_ and Folder_. Sharing
        /// words such as Heading or Title does not make them share values.
        /// </summary>
        public static string FolderBrowser_Heading {
            get {
                return ResourceManager.GetString("FolderBrowser_Heading", resourceCulture) ?? "FolderBrowser_Heading";
            }
        }
        
        public static string FolderBrowser_LibraryTitle {
            get {
                return ResourceManager.GetString("FolderBrowser_LibraryTitle", resourceCulture) ?? "FolderBrowser_LibraryTitle";
            }
        }
        
        public static string FolderBrowser_NewFolder {
            get {
                return ResourceManager.GetString("FolderBrowser_NewFolder", resourceCulture) ?? "FolderBrowser_NewFolder";
            }
        }
        
        public static string FolderBrowser_Preview {
            get {
                return ResourceManager.GetString("FolderBrowser_Preview", resourceCulture) ?? "FolderBrowser_Preview";
            }
        }
        
        public static string FolderBrowser_SelectFolder {
            get {
                return ResourceManager.GetString("FolderBrowser_SelectFolder", resourceCulture) ?? "FolderBrowser_SelectFolder";
            }
        }
        
        public static string FolderBrowser_Subtitle {
            get {
                return ResourceManager.GetString("FolderBrowser_Subtitle", resourceCulture) ?? "FolderBrowser_Subtitle";
            }
        }
        
        public static string FolderBrowser_Title {
            get {
                return ResourceManager.GetString("FolderBrowser_Title", resourceCulture) ?? "FolderBrowser_Title";
            }
        }
        
        /// <summary>
        /// This entry and the Many and One keys below are three variants that sit side by side. The
        /// getters never compare numbers, so selecting a variant is up to the caller.
        /// </summary>
        public static string Folder_AlreadyHereCapFormat {
            get {
                return ResourceManager.GetString("Folder_AlreadyHereCapFormat", resourceCulture) ?? "Folder_AlreadyHereCapFormat";
            }
        }
        
        public static string Folder_AlreadyHereManyFormat {
            get {
                return ResourceManager.GetString("Folder_AlreadyHereManyFormat", resourceCulture) ?? "Folder_AlreadyHereManyFormat";
            }
        }
        
        public static string Folder_AlreadyHereOneFormat {
            get {
                return ResourceManager.GetString("Folder_AlreadyHereOneFormat", resourceCulture) ?? "Folder_AlreadyHereOneFormat";
            }
        }
        
        /// <summary>
        /// A format string for an access failure. The getter does no file-system access itself, so
        /// it never raises the failure it describes.
        /// </summary>
        public static string Folder_CannotAccessFormat {
            get {
                return ResourceManager.GetString("Folder_CannotAccessFormat", resourceCulture) ?? "Folder_CannotAccessFormat";
            }
        }
        
        public static string Folder_CreateDialogTitle {
            get {
                return ResourceManager.GetString("Folder_CreateDialogTitle", resourceCulture) ?? "Folder_CreateDialogTitle";
            }
        }
        
        public static string Folder_CreateFailedFormat {
            get {
                return ResourceManager.GetString("Folder_CreateFailedFormat", resourceCulture) ?? "Folder_CreateFailedFormat";
            }
        }
        
        public static string Folder_CreateTitle {
            get {
                return ResourceManager.GetString("Folder_CreateTitle", resourceCulture) ?? "Folder_CreateTitle";
            }
        }
        
        /// <summary>
        /// A prompt text only. Validation of any name the user types does not happen in this
        /// getter.
        /// </summary>
        public static string Folder_EnterNamePrompt {
            get {
                return ResourceManager.GetString("Folder_EnterNamePrompt", resourceCulture) ?? "Folder_EnterNamePrompt";
            }
        }
        
        /// <summary>
        /// This and Folder_FileCountOneFormat below are a count pair of format strings, each
        /// resolved and falling back separately.
        /// </summary>
        public static string Folder_FileCountFormat {
            get {
                return ResourceManager.GetString("Folder_FileCountFormat", resourceCulture) ?? "Folder_FileCountFormat";
            }
        }
        
        public static string Folder_FileCountOneFormat {
            get {
                return ResourceManager.GetString("Folder_FileCountOneFormat", resourceCulture) ?? "Folder_FileCountOneFormat";
            }
        }
        
        public static string Folder_HereAndSubFormat {
            get {
                return ResourceManager.GetString("Folder_HereAndSubFormat", resourceCulture) ?? "Folder_HereAndSubFormat";
            }
        }
        
        /// <summary>
        /// A static message. The getter does not know which name was rejected, so nothing about the
        /// name can appear in the text unless a caller adds it.
        /// </summary>
        public static string Folder_InvalidName {
            get {
                return ResourceManager.GetString("Folder_InvalidName", resourceCulture) ?? "Folder_InvalidName";
            }
        }
        
        public static string Folder_LibraryDescription {
            get {
                return ResourceManager.GetString("Folder_LibraryDescription", resourceCulture) ?? "Folder_LibraryDescription";
            }
        }
        
        public static string Folder_Loading {
            get {
                return ResourceManager.GetString("Folder_Loading", resourceCulture) ?? "Folder_Loading";
            }
        }
        
        public static string Folder_NewFolderPrompt {
            get {
                return ResourceManager.GetString("Folder_NewFolderPrompt", resourceCulture) ?? "Folder_NewFolderPrompt";
            }
        }
        
        public static string Folder_NewFolderTitle {
            get {
                return ResourceManager.GetString("Folder_NewFolderTitle", resourceCulture) ?? "Folder_NewFolderTitle";
            }
        }
        
        /// <summary>
        /// One of several Folder_ format keys with Here, Sub and Source in their names. They are
        /// independent entries and none is built from another.
        /// </summary>
        public static string Folder_NoHereSubFormat {
            get {
                return ResourceManager.GetString("Folder_NoHereSubFormat", resourceCulture) ?? "Folder_NoHereSubFormat";
            }
        }
        
        public static string Folder_NoSourceHereFormat {
            get {
                return ResourceManager.GetString("Folder_NoSourceHereFormat", resourceCulture) ?? "Folder_NoSourceHereFormat";
            }
        }
        
        public static string Folder_NoSourceInFolderFormat {
            get {
                return ResourceManager.GetString("Folder_NoSourceInFolderFormat", resourceCulture) ?? "Folder_NoSourceInFolderFormat";
            }
        }
        
        public static string Folder_OutputDescription {
            get {
                return ResourceManager.GetString("Folder_OutputDescription", resourceCulture) ?? "Folder_OutputDescription";
            }
        }
        
        public static string Folder_PlusSubFormat {
            get {
                return ResourceManager.GetString("Folder_PlusSubFormat", resourceCulture) ?? "Folder_PlusSubFormat";
            }
        }
        
        /// <summary>
        /// Folder_SelectLibrary, Folder_SelectOutput, Folder_SelectParent and Folder_SelectWatch
        /// are four separate prompts. A culture that translates only some of them shows key names
        /// for the rest.
        /// </summary>
        public static string Folder_SelectLibrary {
            get {
                return ResourceManager.GetString("Folder_SelectLibrary", resourceCulture) ?? "Folder_SelectLibrary";
            }
        }
        
        public static string Folder_SelectOutput {
            get {
                return ResourceManager.GetString("Folder_SelectOutput", resourceCulture) ?? "Folder_SelectOutput";
            }
        }
        
        public static string Folder_SelectParent {
            get {
                return ResourceManager.GetString("Folder_SelectParent", resourceCulture) ?? "Folder_SelectParent";
            }
        }
        
        public static string Folder_SelectWatch {
            get {
                return ResourceManager.GetString("Folder_SelectWatch", resourceCulture) ?? "Folder_SelectWatch";
            }
        }
        
        /// <summary>
        /// Display names for special folders. The getter resolves no folder path; it returns text
        /// from resources only.
        /// </summary>
        public static string Folder_SpecialDesktop {
            get {
                return ResourceManager.GetString("Folder_SpecialDesktop", resourceCulture) ?? "Folder_SpecialDesktop";
            }
        }
        
        public static string Folder_SpecialDocuments {
            get {
                return ResourceManager.GetString("Folder_SpecialDocuments", resourceCulture) ?? "Folder_SpecialDocuments";
            }
        }
        
        public static string Folder_SpecialDownloads {
            get {
                return ResourceManager.GetString("Folder_SpecialDownloads", resourceCulture) ?? "Folder_SpecialDownloads";
            }
        }
        
        /// <summary>
        /// A format string kept raw. As with the other Format keys, an empty translation formats to
        /// an empty string whatever arguments it gets.
        /// </summary>
        public static string Folder_WatchDescriptionFormat {
            get {
                return ResourceManager.GetString("Folder_WatchDescriptionFormat", resourceCulture) ?? "Folder_WatchDescriptionFormat";
            }
        }
        
        /// <summary>
        /// Start of the FontMapping_ entries. The getters hold no mapping table and read only text.
        /// </summary>
        public static string FontMapping_AddRow {
            get {
                return ResourceManager.GetString("FontMapping_AddRow", resourceCulture) ?? "FontMapping_AddRow";
            }
        }
        
        public static string FontMapping_Help {
            get {
                return ResourceManager.GetString("FontMapping_Help", resourceCulture) ?? "FontMapping_Help";
            }
        }
        
        public static string FontMapping_RemoveSelected {
            get {
                return ResourceManager.GetString("FontMapping_RemoveSelected", resourceCulture) ?? "FontMapping_RemoveSelected";
            }
        }
        
        public static string FontMapping_ReplaceWith {
            get {
                return ResourceManager.GetString("FontMapping_ReplaceWith", resourceCulture) ?? "FontMapping_ReplaceWith";
            }
        }
        
        /// <summary>
        /// This confirmation text and FontMapping_ResetTitle are separate keys. The getter asks
        /// nothing and removes nothing.
        /// </summary>
        public static string FontMapping_ResetConfirm {
            get {
                return ResourceManager.GetString("FontMapping_ResetConfirm", resourceCulture) ?? "FontMapping_ResetConfirm";
            }
        }
        
        public static string FontMapping_ResetDefaults {
            get {
                return ResourceManager.GetString("FontMapping_ResetDefaults", resourceCulture) ?? "FontMapping_ResetDefaults";
            }
        }
        
        public static string FontMapping_ResetTitle {
            get {
                return ResourceManager.GetString("FontMapping_ResetTitle", resourceCulture) ?? "FontMapping_ResetTitle";
            }
        }
        
        public static string FontMapping_Title {
            get {
                return ResourceManager.GetString("FontMapping_Title", resourceCulture) ?? "FontMapping_Title";
            }
        }
        
        public static string FontMapping_WpFont {
            get {
                return ResourceManager.GetString("FontMapping_WpFont", resourceCulture) ?? "FontMapping_WpFont";
            }
        }
        
        /// <summary>
        /// Start of the History_ entries. They are independent lookups and read no history.
        /// </summary>
        public static string History_Clear {
            get {
                return ResourceManager.GetString("History_Clear", resourceCulture) ?? "History_Clear";
            }
        }
        
        public static string History_ClearConfirm {
            get {
                return ResourceManager.GetString("History_ClearConfirm", resourceCulture) ?? "History_ClearConfirm";
            }
        }
        
        public static string History_ClearTitle {
            get {
                return ResourceManager.GetString("History_ClearTitle", resourceCulture) ?? "History_ClearTitle";
            }
        }
        
        public static string History_Converted {
            get {
                return ResourceManager.GetString("History_Converted", resourceCulture) ?? "History_Converted";
            }
        }
        
        /// <summary>
        /// The name ends in Format like the composite format keys, but the getter does not parse or
        /// check the value. Its text is handed over exactly as stored for the caller to use.
        /// </summary>
        public static string History_DateTimeFormat {
            get {
                return ResourceManager.GetString("History_DateTimeFormat", resourceCulture) ?? "History_DateTimeFormat";
            }
        }
        
        public static string History_DoubleClick {
            get {
                return ResourceManager.GetString("History_DoubleClick", resourceCulture) ?? "History_DoubleClick";
            }
        }
        
        public static string History_DoubleClickTip {
            get {
                return ResourceManager.GetString("History_DoubleClickTip", resourceCulture) ?? "History_DoubleClickTip";
            }
        }
        
        public static string History_Empty {
            get {
                return ResourceManager.GetString("History_Empty", resourceCulture) ?? "History_Empty";
            }
        }
        
        public static string History_ExportDetails {
            get {
                return ResourceManager.GetString("History_ExportDetails", resourceCulture) ?? "History_ExportDetails";
            }
        }
        
        /// <summary>
        /// The Description and Title entries for the details and sessions exports are four separate
        /// keys, each with its own fallback.
        /// </summary>
        public static string History_ExportDetailsDialogDescription {
            get {
                return ResourceManager.GetString("History_ExportDetailsDialogDescription", resourceCulture) ?? "History_ExportDetailsDialogDescription";
            }
        }
        
        public static string History_ExportDetailsDialogTitle {
            get {
                return ResourceManager.GetString("History_ExportDetailsDialogTitle", resourceCulture) ?? "History_ExportDetailsDialogTitle";
            }
        }
        
        public static string History_ExportDetailsTip {
            get {
                return ResourceManager.GetString("History_ExportDetailsTip", resourceCulture) ?? "History_ExportDetailsTip";
            }
        }
        
        public static string History_ExportErrorTitle {
            get {
                return ResourceManager.GetString("History_ExportErrorTitle", resourceCulture) ?? "History_ExportErrorTitle";
            }
        }
        
        /// <summary>
        /// A format string with raw placeholders. Error detail is not passed in here; the caller
        /// supplies it when formatting.
        /// </summary>
        public static string History_ExportFailedFormat {
            get {
                return ResourceManager.GetString("History_ExportFailedFormat", resourceCulture) ?? "History_ExportFailedFormat";
            }
        }
        
        public static string History_ExportSessions {
            get {
                return ResourceManager.GetString("History_ExportSessions", resourceCulture) ?? "History_ExportSessions";
            }
        }
        
        public static string History_ExportSessionsDialogDescription {
            get {
                return ResourceManager.GetString("History_ExportSessionsDialogDescription", resourceCulture) ?? "History_ExportSessionsDialogDescription";
            }
        }
        
        public static string History_ExportSessionsDialogTitle {
            get {
                return ResourceManager.GetString("History_ExportSessionsDialogTitle", resourceCulture) ?? "History_ExportSessionsDialogTitle";
            }
        }
        
        public static string History_ExportSessionsTip {
            get {
                return ResourceManager.GetString("History_ExportSessionsTip", resourceCulture) ?? "History_ExportSessionsTip";
            }
        }
        
        public static string History_ExportTitle {
            get {
                return ResourceManager.GetString("History_ExportTitle", resourceCulture) ?? "History_ExportTitle";
            }
        }
        
        public static string History_Failed {
            get {
                return ResourceManager.GetString("History_Failed", resourceCulture) ?? "History_Failed";
            }
        }
        
        public static string History_FilesConverted {
            get {
                return ResourceManager.GetString("History_FilesConverted", resourceCulture) ?? "History_FilesConverted";
            }
        }
        
        public static string History_FormatStatsFormat {
            get {
                return ResourceManager.GetString("History_FormatStatsFormat", resourceCulture) ?? "History_FormatStatsFormat";
            }
        }
        
        public static string History_Heading {
            get {
                return ResourceManager.GetString("History_Heading", resourceCulture) ?? "History_Heading";
            }
        }
        
        public static string History_NoExport {
            get {
                return ResourceManager.GetString("History_NoExport", resourceCulture) ?? "History_NoExport";
            }
        }
        
        public static string History_NoLogTitle {
            get {
                return ResourceManager.GetString("History_NoLogTitle", resourceCulture) ?? "History_NoLogTitle";
            }
        }
        
        public static string History_OpenLogFailed {
            get {
                return ResourceManager.GetString("History_OpenLogFailed", resourceCulture) ?? "History_OpenLogFailed";
            }
        }
        
        /// <summary>
        /// Plural partner of History_SessionCountOne below. Neither getter receives a count.
        /// </summary>
        public static string History_SessionCountMany {
            get {
                return ResourceManager.GetString("History_SessionCountMany", resourceCulture) ?? "History_SessionCountMany";
            }
        }
        
        public static string History_SessionCountOne {
            get {
                return ResourceManager.GetString("History_SessionCountOne", resourceCulture) ?? "History_SessionCountOne";
            }
        }
        
        public static string History_Sessions {
            get {
                return ResourceManager.GetString("History_Sessions", resourceCulture) ?? "History_Sessions";
            }
        }
        
        public static string History_Skipped {
            get {
                return ResourceManager.GetString("History_Skipped", resourceCulture) ?? "History_Skipped";
            }
        }
        
        /// <summary>
        /// A bare title key under the History_ prefix. A missing entry shows "History_Title"
        /// verbatim.
        /// </summary>
        public static string History_Title {
            get {
                return ResourceManager.GetString("History_Title", resourceCulture) ?? "History_Title";
            }
        }
        
        public static string History_TotalOutput {
            get {
                return ResourceManager.GetString("History_TotalOutput", resourceCulture) ?? "History_TotalOutput";
            }
        }
        
        public static string History_TotalTime {
            get {
                return ResourceManager.GetString("History_TotalTime", resourceCulture) ?? "History_TotalTime";
            }
        }
        
        /// <summary>
        /// Start of the Input_ entries. Returning the text reads no input.
        /// </summary>
        public static string Input_EnterValue {
            get {
                return ResourceManager.GetString("Input_EnterValue", resourceCulture) ?? "Input_EnterValue";
            }
        }
        
        public static string Input_PresetName {
            get {
                return ResourceManager.GetString("Input_PresetName", resourceCulture) ?? "Input_PresetName";
            }
        }
        
        public static string Input_Title {
            get {
                return ResourceManager.GetString("Input_Title", resourceCulture) ?? "Input_Title";
            }
        }
        
        /// <summary>
        /// First of thirteen LanguageExonym_ keys; the Language_ group below has keys for the same
        /// thirteen language names. Every one of them is resolved in resourceCulture, so the text
        /// returned depends on Culture, not on the language the key names.
        /// </summary>
        public static string LanguageExonym_Danish {
            get {
                return ResourceManager.GetString("LanguageExonym_Danish", resourceCulture) ?? "LanguageExonym_Danish";
            }
        }
        
        public static string LanguageExonym_Dutch {
            get {
                return ResourceManager.GetString("LanguageExonym_Dutch", resourceCulture) ?? "LanguageExonym_Dutch";
            }
        }
        
        /// <summary>
        /// With Culture null, this reads the entry for the thread's UI culture. Switching Culture
        /// changes what this returns on the next read, with no restart inside this class.
        /// </summary>
        public static string LanguageExonym_English {
            get {
                return ResourceManager.GetString("LanguageExonym_English", resourceCulture) ?? "LanguageExonym_English";
            }
        }
        
        public static string LanguageExonym_Finnish {
            get {
                return ResourceManager.GetString("LanguageExonym_Finnish", resourceCulture) ?? "LanguageExonym_Finnish";
            }
        }
        
        public static string LanguageExonym_French {
            get {
                return ResourceManager.GetString("LanguageExonym_French", resourceCulture) ?? "LanguageExonym_French";
            }
        }
        
        public static string LanguageExonym_German {
            get {
                return ResourceManager.GetString("LanguageExonym_German", resourceCulture) ?? "LanguageExonym_German";
            }
        }
        
        public static string LanguageExonym_Italian {
            get {
                return ResourceManager.GetString("LanguageExonym_Italian", resourceCulture) ?? "LanguageExonym_Italian";
            }
        }
        
        public static string LanguageExonym_Japanese {
            get {
                return ResourceManager.GetString("LanguageExonym_Japanese", resourceCulture) ?? "LanguageExonym_Japanese";
            }
        }
        
        public static string LanguageExonym_Korean {
            get {
                return ResourceManager.GetString("LanguageExonym_Korean", resourceCulture) ?? "LanguageExonym_Korean";
            }
        }
        
        public static string LanguageExonym_Norwegian {
            get {
                return ResourceManager.GetString("LanguageExonym_Norwegian", resourceCulture) ?? "LanguageExonym_Norwegian";
            }
        }
        
        public static string LanguageExonym_Portuguese {
            get {
                return ResourceManager.GetString("LanguageExonym_Portuguese", resourceCulture) ?? "LanguageExonym_Portuguese";
            }
        }
        
        public static string LanguageExonym_Spanish {
            get {
                return ResourceManager.GetString("LanguageExonym_Spanish", resourceCulture) ?? "LanguageExonym_Spanish";
            }
        }
        
        public static string LanguageExonym_Swedish {
            get {
                return ResourceManager.GetString("LanguageExonym_Swedish", resourceCulture) ?? "LanguageExonym_Swedish";
            }
        }
        
        /// <summary>
        /// First of the Language_ entries. Besides the thirteen language names, the group holds
        /// Language_Menu, Language_RestartRequired, Language_SystemDefault and Language_Title.
        /// </summary>
        public static string Language_Danish {
            get {
                return ResourceManager.GetString("Language_Danish", resourceCulture) ?? "Language_Danish";
            }
        }
        
        public static string Language_Dutch {
            get {
                return ResourceManager.GetString("Language_Dutch", resourceCulture) ?? "Language_Dutch";
            }
        }
        
        public static string Language_English {
            get {
                return ResourceManager.GetString("Language_English", resourceCulture) ?? "Language_English";
            }
        }
        
        public static string Language_Finnish {
            get {
                return ResourceManager.GetString("Language_Finnish", resourceCulture) ?? "Language_Finnish";
            }
        }
        
        public static string Language_French {
            get {
                return ResourceManager.GetString("Language_French", resourceCulture) ?? "Language_French";
            }
        }
        
        public static string Language_German {
            get {
                return ResourceManager.GetString("Language_German", resourceCulture) ?? "Language_German";
            }
        }
        
        public static string Language_Italian {
            get {
                return ResourceManager.GetString("Language_Italian", resourceCulture) ?? "Language_Italian";
            }
        }
        
        public static string Language_Japanese {
            get {
                return ResourceManager.GetString("Language_Japanese", resourceCulture) ?? "Language_Japanese";
            }
        }
        
        public static string Language_Korean {
            get {
                return ResourceManager.GetString("Language_Korean", resourceCulture) ?? "Language_Korean";
            }
        }
        
        /// <summary>
        /// A menu label key among the language names. Its position in the alphabetical run does not
        /// affect lookup.
        /// </summary>
        public static string Language_Menu {
            get {
                return ResourceManager.GetString("Language_Menu", resourceCulture) ?? "Language_Menu";
            }
        }
        
        public static string Language_Norwegian {
            get {
                return ResourceManager.GetString("Language_Norwegian", resourceCulture) ?? "Language_Norwegian";
            }
        }
        
        public static string Language_Portuguese {
            get {
                return ResourceManager.GetString("Language_Portuguese", resourceCulture) ?? "Language_Portuguese";
            }
        }
        
        /// <summary>
        /// Inside this class, a change to Culture takes effect on the next property read. Text that
        /// callers have already placed is not updated by anything here.
        /// </summary>
        public static string Language_RestartRequired {
            get {
                return ResourceManager.GetString("Language_RestartRequired", resourceCulture) ?? "Language_RestartRequired";
            }
        }
        
        public static string Language_Spanish {
            get {
                return ResourceManager.GetString("Language_Spanish", resourceCulture) ?? "Language_Spanish";
            }
        }
        
        public static string Language_Swedish {
            get {
                return ResourceManager.GetString("Language_Swedish", resourceCulture) ?? "Language_Swedish";
            }
        }
        
        /// <summary>
        /// A label only. The getter does not read or change Culture or any thread's culture.
        /// </summary>
        public static string Language_SystemDefault {
            get {
                return ResourceManager.GetString("Language_SystemDefault", resourceCulture) ?? "Language_SystemDefault";
            }
        }
        
        public static string Language_Title {
            get {
                return ResourceManager.GetString("Language_Title", resourceCulture) ?? "Language_Title";
            }
        }
        
        /// <summary>
        /// LearnMore and LearnMoreLower are separate keys. The getters do not change case, so the
        /// Lower form exists only as much as the resource entry provides it.
        /// </summary>
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture) ?? "LearnMore";
            }
        }
        
        public static string LearnMoreLower {
            get {
                return ResourceManager.GetString("LearnMoreLower", resourceCulture) ?? "LearnMoreLower";
            }
        }
        
        /// <summary>
        /// Start of the License_ entries. All are static texts, and none of the getters validates,
        /// stores or reads a key.
        /// </summary>
        public static string License_ActivatePlus {
            get {
                return ResourceManager.GetString("License_ActivatePlus", resourceCulture) ?? "License_ActivatePlus";
            }
        }
        
        public static string License_ActivateStandard {
            get {
                return ResourceManager.GetString("License_ActivateStandard", resourceCulture) ?? "License_ActivateStandard";
            }
        }
        
        public static string License_ActivatedPlus {
            get {
                return ResourceManager.GetString("License_ActivatedPlus", resourceCulture) ?? "License_ActivatedPlus";
            }
        }
        
        public static string License_ActivatedStandard {
            get {
                return ResourceManager.GetString("License_ActivatedStandard", resourceCulture) ?? "License_ActivatedStandard";
            }
        }
        
        public static string License_ContinueTrial {
            get {
                return ResourceManager.GetString("License_ContinueTrial", resourceCulture) ?? "License_ContinueTrial";
            }
        }
        
        public static string License_EnterPlusKeyPrompt {
            get {
                return ResourceManager.GetString("License_EnterPlusKeyPrompt", resourceCulture) ?? "License_EnterPlusKeyPrompt";
            }
        }
        
        public static string License_EnterStandardKey {
            get {
                return ResourceManager.GetString("License_EnterStandardKey", resourceCulture) ?? "License_EnterStandardKey";
            }
        }
        
        public static string License_Heading {
            get {
                return ResourceManager.GetString("License_Heading", resourceCulture) ?? "License_Heading";
            }
        }
        
        /// <summary>
        /// A fixed message. The rejected key is not passed in, so it cannot appear in the text.
        /// </summary>
        public static string License_InvalidKey {
            get {
                return ResourceManager.GetString("License_InvalidKey", resourceCulture) ?? "License_InvalidKey";
            }
        }
        
        public static string License_KeySavedNeedsStandard {
            get {
                return ResourceManager.GetString("License_KeySavedNeedsStandard", resourceCulture) ?? "License_KeySavedNeedsStandard";
            }
        }
        
        public static string License_LibraryUnlockHint {
            get {
                return ResourceManager.GetString("License_LibraryUnlockHint", resourceCulture) ?? "License_LibraryUnlockHint";
            }
        }
        
        public static string License_NotLicensed {
            get {
                return ResourceManager.GetString("License_NotLicensed", resourceCulture) ?? "License_NotLicensed";
            }
        }
        
        public static string License_PlusLibrary {
            get {
                return ResourceManager.GetString("License_PlusLibrary", resourceCulture) ?? "License_PlusLibrary";
            }
        }
        
        public static string License_PlusSavedNeedsStandard {
            get {
                return ResourceManager.GetString("License_PlusSavedNeedsStandard", resourceCulture) ?? "License_PlusSavedNeedsStandard";
            }
        }
        
        public static string License_StandardActivatedWithPlus {
            get {
                return ResourceManager.GetString("License_StandardActivatedWithPlus", resourceCulture) ?? "License_StandardActivatedWithPlus";
            }
        }
        
        public static string License_StandardConversions {
            get {
                return ResourceManager.GetString("License_StandardConversions", resourceCulture) ?? "License_StandardConversions";
            }
        }
        
        public static string License_Subtitle {
            get {
                return ResourceManager.GetString("License_Subtitle", resourceCulture) ?? "License_Subtitle";
            }
        }
        
        public static string License_Title {
            get {
                return ResourceManager.GetString("License_Title", resourceCulture) ?? "License_Title";
            }
        }
        
        /// <summary>
        /// A format string with unfilled placeholders. A missing entry returns
        /// "License_TrialEndedStoreFormat", and a caller that formats it loses whatever arguments
        /// it passes.
        /// </summary>
        public static string License_TrialEndedStoreFormat {
            get {
                return ResourceManager.GetString("License_TrialEndedStoreFormat", resourceCulture) ?? "License_TrialEndedStoreFormat";
            }
        }
        
        public static string License_TrialExpiredEnterKey {
            get {
                return ResourceManager.GetString("License_TrialExpiredEnterKey", resourceCulture) ?? "License_TrialExpiredEnterKey";
            }
        }
        
        public static string License_UpgradeRequired {
            get {
                return ResourceManager.GetString("License_UpgradeRequired", resourceCulture) ?? "License_UpgradeRequired";
            }
        }
        
        public static string License_UpgradeStore {
            get {
                return ResourceManager.GetString("License_UpgradeStore", resourceCulture) ?? "License_UpgradeStore";
            }
        }
        
        /// <summary>
        /// Start of the Main_ entries, the largest group here. Each is a separate lookup, and the
        /// group shares nothing but its prefix.
        /// </summary>
        public static string Main_About {
            get {
                return ResourceManager.GetString("Main_About", resourceCulture) ?? "Main_About";
            }
        }
        
        public static string Main_AddToSelection {
            get {
                return ResourceManager.GetString("Main_AddToSelection", resourceCulture) ?? "Main_AddToSelection";
            }
        }
        
        /// <summary>
        /// Text only. Whether any options are shown or hidden is decided by the caller.
        /// </summary>
        public static string Main_AdvancedOptions {
            get {
                return ResourceManager.GetString("Main_AdvancedOptions", resourceCulture) ?? "Main_AdvancedOptions";
            }
        }
        
        /// <summary>
        /// Main_AllOff and Main_AllOn are two separate keys. The getter flips no state.
        /// </summary>
        public static string Main_AllOff {
            get {
                return ResourceManager.GetString("Main_AllOff", resourceCulture) ?? "Main_AllOff";
            }
        }
        
        public static string Main_AllOn {
            get {
                return ResourceManager.GetString("Main_AllOn", resourceCulture) ?? "Main_AllOn";
            }
        }
        
        public static string Main_AlsoExportAs {
            get {
                return ResourceManager.GetString("Main_AlsoExportAs", resourceCulture) ?? "Main_AlsoExportAs";
            }
        }
        
        public static string Main_ApplyFontMappings {
            get {
                return ResourceManager.GetString("Main_ApplyFontMappings", resourceCulture) ?? "Main_ApplyFontMappings";
            }
        }
        
        /// <summary>
        /// Tip entries such as this one are separate keys from their labels. A culture may
        /// translate Main_ApplyFontMappings but leave the tip missing, which then shows
        /// "Main_ApplyFontMappingsTip".
        /// </summary>
        public static string Main_ApplyFontMappingsTip {
            get {
                return ResourceManager.GetString("Main_ApplyFontMappingsTip", resourceCulture) ?? "Main_ApplyFontMappingsTip";
            }
        }
        
        public static string Main_AutoRename {
            get {
                return ResourceManager.GetString("Main_AutoRename", resourceCulture) ?? "Main_AutoRename";
            }
        }
        
        public static string Main_BrowseFile {
            get {
                return ResourceManager.GetString("Main_BrowseFile", resourceCulture) ?? "Main_BrowseFile";
            }
        }
        
        public static string Main_BrowseFolder {
            get {
                return ResourceManager.GetString("Main_BrowseFolder", resourceCulture) ?? "Main_BrowseFolder";
            }
        }
        
        public static string Main_ChangeSource {
            get {
                return ResourceManager.GetString("Main_ChangeSource", resourceCulture) ?? "Main_ChangeSource";
            }
        }
        
        /// <summary>
        /// This label and Main_ChartsCollapsed below are separate entries. Nothing here tracks
        /// whether charts are collapsed.
        /// </summary>
        public static string Main_Charts {
            get {
                return ResourceManager.GetString("Main_Charts", resourceCulture) ?? "Main_Charts";
            }
        }
        
        public static string Main_ChartsCollapsed {
            get {
                return ResourceManager.GetString("Main_ChartsCollapsed", resourceCulture) ?? "Main_ChartsCollapsed";
            }
        }
        
        public static string Main_Collapse {
            get {
                return ResourceManager.GetString("Main_Collapse", resourceCulture) ?? "Main_Collapse";
            }
        }
        
        public static string Main_ConversionLibrary {
            get {
                return ResourceManager.GetString("Main_ConversionLibrary", resourceCulture) ?? "Main_ConversionLibrary";
            }
        }
        
        public static string Main_ConvertAll {
            get {
                return ResourceManager.GetString("Main_ConvertAll", resourceCulture) ?? "Main_ConvertAll";
            }
        }
        
        public static string Main_Converting {
            get {
                return ResourceManager.GetString("Main_Converting", resourceCulture) ?? "Main_Converting";
            }
        }
        
        public static string Main_DateRange {
            get {
                return ResourceManager.GetString("Main_DateRange", resourceCulture) ?? "Main_DateRange";
            }
        }
        
        /// <summary>
        /// A format string that a caller fills. If two cultures order the placeholders differently,
        /// the caller's argument order still fits, because string.Format places each argument by
        /// its index.
        /// </summary>
        public static string Main_DateRangeFormat {
            get {
                return ResourceManager.GetString("Main_DateRangeFormat", resourceCulture) ?? "Main_DateRangeFormat";
            }
        }
        
        public static string Main_DeletePresetTip {
            get {
                return ResourceManager.GetString("Main_DeletePresetTip", resourceCulture) ?? "Main_DeletePresetTip";
            }
        }
        
        public static string Main_Destination {
            get {
                return ResourceManager.GetString("Main_Destination", resourceCulture) ?? "Main_Destination";
            }
        }
        
        public static string Main_DetectByContent {
            get {
                return ResourceManager.GetString("Main_DetectByContent", resourceCulture) ?? "Main_DetectByContent";
            }
        }
        
        public static string Main_DetectByContentTip {
            get {
                return ResourceManager.GetString("Main_DetectByContentTip", resourceCulture) ?? "Main_DetectByContentTip";
            }
        }
        
        public static string Main_DiscoveredFiles {
            get {
                return ResourceManager.GetString("Main_DiscoveredFiles", resourceCulture) ?? "Main_DiscoveredFiles";
            }
        }
        
        public static string Main_DragAndDrop {
            get {
                return ResourceManager.GetString("Main_DragAndDrop", resourceCulture) ?? "Main_DragAndDrop";
            }
        }
        
        public static string Main_DropMore {
            get {
                return ResourceManager.GetString("Main_DropMore", resourceCulture) ?? "Main_DropMore";
            }
        }
        
        public static string Main_EditFontMappings {
            get {
                return ResourceManager.GetString("Main_EditFontMappings", resourceCulture) ?? "Main_EditFontMappings";
            }
        }
        
        /// <summary>
        /// Returned exactly as stored. The getter does not create or change any character; the text
        /// comes only from the resource entry.
        /// </summary>
        public static string Main_EmDash {
            get {
                return ResourceManager.GetString("Main_EmDash", resourceCulture) ?? "Main_EmDash";
            }
        }
        
        public static string Main_EmbedFonts {
            get {
                return ResourceManager.GetString("Main_EmbedFonts", resourceCulture) ?? "Main_EmbedFonts";
            }
        }
        
        public static string Main_EmbedFontsTip {
            get {
                return ResourceManager.GetString("Main_EmbedFontsTip", resourceCulture) ?? "Main_EmbedFontsTip";
            }
        }
        
        public static string Main_EnterKey {
            get {
                return ResourceManager.GetString("Main_EnterKey", resourceCulture) ?? "Main_EnterKey";
            }
        }
        
        public static string Main_EnterPlusKey {
            get {
                return ResourceManager.GetString("Main_EnterPlusKey", resourceCulture) ?? "Main_EnterPlusKey";
            }
        }
        
        /// <summary>
        /// A tip key like the others. No format conversion happens in the getter.
        /// </summary>
        public static string Main_EpubTip {
            get {
                return ResourceManager.GetString("Main_EpubTip", resourceCulture) ?? "Main_EpubTip";
            }
        }
        
        public static string Main_ExportAs {
            get {
                return ResourceManager.GetString("Main_ExportAs", resourceCulture) ?? "Main_ExportAs";
            }
        }
        
        public static string Main_ExportToFolder {
            get {
                return ResourceManager.GetString("Main_ExportToFolder", resourceCulture) ?? "Main_ExportToFolder";
            }
        }
        
        public static string Main_ExtractMetadata {
            get {
                return ResourceManager.GetString("Main_ExtractMetadata", resourceCulture) ?? "Main_ExtractMetadata";
            }
        }
        
        public static string Main_ExtractMetadataButton {
            get {
                return ResourceManager.GetString("Main_ExtractMetadataButton", resourceCulture) ?? "Main_ExtractMetadataButton";
            }
        }
        
        public static string Main_Feedback {
            get {
                return ResourceManager.GetString("Main_Feedback", resourceCulture) ?? "Main_Feedback";
            }
        }
        
        public static string Main_FileSummary {
            get {
                return ResourceManager.GetString("Main_FileSummary", resourceCulture) ?? "Main_FileSummary";
            }
        }
        
        public static string Main_FilenamePattern {
            get {
                return ResourceManager.GetString("Main_FilenamePattern", resourceCulture) ?? "Main_FilenamePattern";
            }
        }
        
        public static string Main_Files {
            get {
                return ResourceManager.GetString("Main_Files", resourceCulture) ?? "Main_Files";
            }
        }
        
        /// <summary>
        /// Format text with a count placeholder left to the caller. Main_FilesSelectedFormat and
        /// Main_FilesSelectedOfFormat further down are separate keys with their own placeholder
        /// layouts.
        /// </summary>
        public static string Main_FilesFoundFormat {
            get {
                return ResourceManager.GetString("Main_FilesFoundFormat", resourceCulture) ?? "Main_FilesFoundFormat";
            }
        }
        
        /// <summary>
        /// This and Main_TotalConversionsZero below are separate zero-case keys alongside the
        /// formats. The getters do not check whether a count is zero.
        /// </summary>
        public static string Main_FilesProgressZero {
            get {
                return ResourceManager.GetString("Main_FilesProgressZero", resourceCulture) ?? "Main_FilesProgressZero";
            }
        }
        
        public static string Main_FilesSelectedFormat {
            get {
                return ResourceManager.GetString("Main_FilesSelectedFormat", resourceCulture) ?? "Main_FilesSelectedFormat";
            }
        }
        
        public static string Main_FilesSelectedOfFormat {
            get {
                return ResourceManager.GetString("Main_FilesSelectedOfFormat", resourceCulture) ?? "Main_FilesSelectedOfFormat";
            }
        }
        
        public static string Main_FilterFilesPlaceholder {
            get {
                return ResourceManager.GetString("Main_FilterFilesPlaceholder", resourceCulture) ?? "Main_FilterFilesPlaceholder";
            }
        }
        
        /// <summary>
        /// Main_FormatAllSelected and Main_FormatAllSelectedFormat below are two different keys.
        /// One may carry placeholders and the other not; the getter treats both the same way.
        /// </summary>
        public static string Main_FormatAllSelected {
            get {
                return ResourceManager.GetString("Main_FormatAllSelected", resourceCulture) ?? "Main_FormatAllSelected";
            }
        }
        
        public static string Main_FormatAllSelectedFormat {
            get {
                return ResourceManager.GetString("Main_FormatAllSelectedFormat", resourceCulture) ?? "Main_FormatAllSelectedFormat";
            }
        }
        
        /// <summary>
        /// This entry, Main_FormatNoneSelected and Main_FormatOneSelected cover the counts between
        /// none and all. Choosing among them by count happens outside this class.
        /// </summary>
        public static string Main_FormatNSelected {
            get {
                return ResourceManager.GetString("Main_FormatNSelected", resourceCulture) ?? "Main_FormatNSelected";
            }
        }
        
        public static string Main_FormatNoneSelected {
            get {
                return ResourceManager.GetString("Main_FormatNoneSelected", resourceCulture) ?? "Main_FormatNoneSelected";
            }
        }
        
        public static string Main_FormatOneSelected {
            get {
                return ResourceManager.GetString("Main_FormatOneSelected", resourceCulture) ?? "Main_FormatOneSelected";
            }
        }
        
        public static string Main_FormatPassSuffixFormat {
            get {
                return ResourceManager.GetString("Main_FormatPassSuffixFormat", resourceCulture) ?? "Main_FormatPassSuffixFormat";
            }
        }
        
        public static string Main_HideChartsTip {
            get {
                return ResourceManager.GetString("Main_HideChartsTip", resourceCulture) ?? "Main_HideChartsTip";
            }
        }
        
        public static string Main_HideOffers {
            get {
                return ResourceManager.GetString("Main_HideOffers", resourceCulture) ?? "Main_HideOffers";
            }
        }
        
        public static string Main_HideOffersTip {
            get {
                return ResourceManager.GetString("Main_HideOffersTip", resourceCulture) ?? "Main_HideOffersTip";
            }
        }
        
        public static string Main_History {
            get {
                return ResourceManager.GetString("Main_History", resourceCulture) ?? "Main_History";
            }
        }
        
        public static string Main_IncludeSubfolders {
            get {
                return ResourceManager.GetString("Main_IncludeSubfolders", resourceCulture) ?? "Main_IncludeSubfolders";
            }
        }
        
        /// <summary>
        /// A tip for token insertion. The token labels are the Main_Token entries further down,
        /// each a separate key.
        /// </summary>
        public static string Main_InsertTokenTip {
            get {
                return ResourceManager.GetString("Main_InsertTokenTip", resourceCulture) ?? "Main_InsertTokenTip";
            }
        }
        
        public static string Main_KeepFolderStructure {
            get {
                return ResourceManager.GetString("Main_KeepFolderStructure", resourceCulture) ?? "Main_KeepFolderStructure";
            }
        }
        
        public static string Main_Layout {
            get {
                return ResourceManager.GetString("Main_Layout", resourceCulture) ?? "Main_Layout";
            }
        }
        
        /// <summary>
        /// The three layout tips, Columns, Split and Stacked, are separate keys. The getters change
        /// no layout.
        /// </summary>
        public static string Main_LayoutColumnsTip {
            get {
                return ResourceManager.GetString("Main_LayoutColumnsTip", resourceCulture) ?? "Main_LayoutColumnsTip";
            }
        }
        
        public static string Main_LayoutSplitTip {
            get {
                return ResourceManager.GetString("Main_LayoutSplitTip", resourceCulture) ?? "Main_LayoutSplitTip";
            }
        }
        
        public static string Main_LayoutStackedTip {
            get {
                return ResourceManager.GetString("Main_LayoutStackedTip", resourceCulture) ?? "Main_LayoutStackedTip";
            }
        }
        
        public static string Main_LearnAboutPlus {
            get {
                return ResourceManager.GetString("Main_LearnAboutPlus", resourceCulture) ?? "Main_LearnAboutPlus";
            }
        }
        
        public static string Main_LearnAboutPlusTip {
            get {
                return ResourceManager.GetString("Main_LearnAboutPlusTip", resourceCulture) ?? "Main_LearnAboutPlusTip";
            }
        }
        
        public static string Main_Library {
            get {
                return ResourceManager.GetString("Main_Library", resourceCulture) ?? "Main_Library";
            }
        }
        
        public static string Main_LibraryEmpty {
            get {
                return ResourceManager.GetString("Main_LibraryEmpty", resourceCulture) ?? "Main_LibraryEmpty";
            }
        }
        
        public static string Main_LibraryTip {
            get {
                return ResourceManager.GetString("Main_LibraryTip", resourceCulture) ?? "Main_LibraryTip";
            }
        }
        
        public static string Main_LifetimeTip {
            get {
                return ResourceManager.GetString("Main_LifetimeTip", resourceCulture) ?? "Main_LifetimeTip";
            }
        }
        
        /// <summary>
        /// A label only. No metadata is read here.
        /// </summary>
        public static string Main_MetadataOnly {
            get {
                return ResourceManager.GetString("Main_MetadataOnly", resourceCulture) ?? "Main_MetadataOnly";
            }
        }
        
        /// <summary>
        /// Like History_DateTimeFormat, the text is returned unchecked. Whatever pattern or
        /// placeholders it holds are used only by the caller.
        /// </summary>
        public static string Main_MonthYearFormat {
            get {
                return ResourceManager.GetString("Main_MonthYearFormat", resourceCulture) ?? "Main_MonthYearFormat";
            }
        }
        
        public static string Main_MoreFileTypesFormat {
            get {
                return ResourceManager.GetString("Main_MoreFileTypesFormat", resourceCulture) ?? "Main_MoreFileTypesFormat";
            }
        }
        
        /// <summary>
        /// A static message. The getters count no files, so this text is the same whatever the real
        /// count is.
        /// </summary>
        public static string Main_NoFilesFound {
            get {
                return ResourceManager.GetString("Main_NoFilesFound", resourceCulture) ?? "Main_NoFilesFound";
            }
        }
        
        public static string Main_OneFileSelected {
            get {
                return ResourceManager.GetString("Main_OneFileSelected", resourceCulture) ?? "Main_OneFileSelected";
            }
        }
        
        public static string Main_OpenLibrary {
            get {
                return ResourceManager.GetString("Main_OpenLibrary", resourceCulture) ?? "Main_OpenLibrary";
            }
        }
        
        public static string Main_OpenLibraryTip {
            get {
                return ResourceManager.GetString("Main_OpenLibraryTip", resourceCulture) ?? "Main_OpenLibraryTip";
            }
        }
        
        /// <summary>
        /// Main_OutputPlan, Main_OutputPlanFilesFormat and Main_OutputPlanTypedFormat are a label
        /// and two format strings. Only the two Format keys are meant to be filled with
        /// string.Format.
        /// </summary>
        public static string Main_OutputPlan {
            get {
                return ResourceManager.GetString("Main_OutputPlan", resourceCulture) ?? "Main_OutputPlan";
            }
        }
        
        public static string Main_OutputPlanFilesFormat {
            get {
                return ResourceManager.GetString("Main_OutputPlanFilesFormat", resourceCulture) ?? "Main_OutputPlanFilesFormat";
            }
        }
        
        public static string Main_OutputPlanTypedFormat {
            get {
                return ResourceManager.GetString("Main_OutputPlanTypedFormat", resourceCulture) ?? "Main_OutputPlanTypedFormat";
            }
        }
        
        public static string Main_OutputSettings {
            get {
                return ResourceManager.GetString("Main_OutputSettings", resourceCulture) ?? "Main_OutputSettings";
            }
        }
        
        public static string Main_Overwrite {
            get {
                return ResourceManager.GetString("Main_Overwrite", resourceCulture) ?? "Main_Overwrite";
            }
        }
        
        public static string Main_PatternTokensTip {
            get {
                return ResourceManager.GetString("Main_PatternTokensTip", resourceCulture) ?? "Main_PatternTokensTip";
            }
        }
        
        public static string Main_PdfFontOptions {
            get {
                return ResourceManager.GetString("Main_PdfFontOptions", resourceCulture) ?? "Main_PdfFontOptions";
            }
        }
        
        public static string Main_PreserveMetadata {
            get {
                return ResourceManager.GetString("Main_PreserveMetadata", resourceCulture) ?? "Main_PreserveMetadata";
            }
        }
        
        public static string Main_PreserveMetadataTip {
            get {
                return ResourceManager.GetString("Main_PreserveMetadataTip", resourceCulture) ?? "Main_PreserveMetadataTip";
            }
        }
        
        public static string Main_Preset {
            get {
                return ResourceManager.GetString("Main_Preset", resourceCulture) ?? "Main_Preset";
            }
        }
        
        public static string Main_PresetNone {
            get {
                return ResourceManager.GetString("Main_PresetNone", resourceCulture) ?? "Main_PresetNone";
            }
        }
        
        public static string Main_ProductSubtitle {
            get {
                return ResourceManager.GetString("Main_ProductSubtitle", resourceCulture) ?? "Main_ProductSubtitle";
            }
        }
        
        public static string Main_ProductTitle {
            get {
                return ResourceManager.GetString("Main_ProductTitle", resourceCulture) ?? "Main_ProductTitle";
            }
        }
        
        public static string Main_Progress {
            get {
                return ResourceManager.GetString("Main_Progress", resourceCulture) ?? "Main_Progress";
            }
        }
        
        public static string Main_ProgressFormatTip {
            get {
                return ResourceManager.GetString("Main_ProgressFormatTip", resourceCulture) ?? "Main_ProgressFormatTip";
            }
        }
        
        public static string Main_ProgressOverallTip {
            get {
                return ResourceManager.GetString("Main_ProgressOverallTip", resourceCulture) ?? "Main_ProgressOverallTip";
            }
        }
        
        public static string Main_PurchasePlus {
            get {
                return ResourceManager.GetString("Main_PurchasePlus", resourceCulture) ?? "Main_PurchasePlus";
            }
        }
        
        public static string Main_PurchasePlusTip {
            get {
                return ResourceManager.GetString("Main_PurchasePlusTip", resourceCulture) ?? "Main_PurchasePlusTip";
            }
        }
        
        public static string Main_PurchaseStandard {
            get {
                return ResourceManager.GetString("Main_PurchaseStandard", resourceCulture) ?? "Main_PurchaseStandard";
            }
        }
        
        public static string Main_Ready {
            get {
                return ResourceManager.GetString("Main_Ready", resourceCulture) ?? "Main_Ready";
            }
        }
        
        public static string Main_RecentMetaFormat {
            get {
                return ResourceManager.GetString("Main_RecentMetaFormat", resourceCulture) ?? "Main_RecentMetaFormat";
            }
        }
        
        /// <summary>
        /// This label and Main_ReplaceWarning below are independent. A culture missing the warning
        /// shows "Main_ReplaceWarning" next to a translated label.
        /// </summary>
        public static string Main_ReplaceOriginals {
            get {
                return ResourceManager.GetString("Main_ReplaceOriginals", resourceCulture) ?? "Main_ReplaceOriginals";
            }
        }
        
        public static string Main_ReplaceWarning {
            get {
                return ResourceManager.GetString("Main_ReplaceWarning", resourceCulture) ?? "Main_ReplaceWarning";
            }
        }
        
        public static string Main_SameName {
            get {
                return ResourceManager.GetString("Main_SameName", resourceCulture) ?? "Main_SameName";
            }
        }
        
        public static string Main_SaveAlongside {
            get {
                return ResourceManager.GetString("Main_SaveAlongside", resourceCulture) ?? "Main_SaveAlongside";
            }
        }
        
        public static string Main_SavePresetTip {
            get {
                return ResourceManager.GetString("Main_SavePresetTip", resourceCulture) ?? "Main_SavePresetTip";
            }
        }
        
        public static string Main_ScanningSubfolders {
            get {
                return ResourceManager.GetString("Main_ScanningSubfolders", resourceCulture) ?? "Main_ScanningSubfolders";
            }
        }
        
        public static string Main_ShowFewerFileTypes {
            get {
                return ResourceManager.GetString("Main_ShowFewerFileTypes", resourceCulture) ?? "Main_ShowFewerFileTypes";
            }
        }
        
        /// <summary>
        /// Resolved like every other key. If the neutral resources hold it, cultures without their
        /// own entry get that neutral text, not the key.
        /// </summary>
        public static string Main_ShowPlusName {
            get {
                return ResourceManager.GetString("Main_ShowPlusName", resourceCulture) ?? "Main_ShowPlusName";
            }
        }
        
        public static string Main_ShowPlusTip {
            get {
                return ResourceManager.GetString("Main_ShowPlusTip", resourceCulture) ?? "Main_ShowPlusTip";
            }
        }
        
        public static string Main_ShowSourceTip {
            get {
                return ResourceManager.GetString("Main_ShowSourceTip", resourceCulture) ?? "Main_ShowSourceTip";
            }
        }
        
        public static string Main_SkipConflict {
            get {
                return ResourceManager.GetString("Main_SkipConflict", resourceCulture) ?? "Main_SkipConflict";
            }
        }
        
        public static string Main_Source {
            get {
                return ResourceManager.GetString("Main_Source", resourceCulture) ?? "Main_Source";
            }
        }
        
        public static string Main_SourceFilesParenFormat {
            get {
                return ResourceManager.GetString("Main_SourceFilesParenFormat", resourceCulture) ?? "Main_SourceFilesParenFormat";
            }
        }
        
        public static string Main_StandardLicensedBanner {
            get {
                return ResourceManager.GetString("Main_StandardLicensedBanner", resourceCulture) ?? "Main_StandardLicensedBanner";
            }
        }
        
        public static string Main_StopScan {
            get {
                return ResourceManager.GetString("Main_StopScan", resourceCulture) ?? "Main_StopScan";
            }
        }
        
        public static string Main_ThemeDark {
            get {
                return ResourceManager.GetString("Main_ThemeDark", resourceCulture) ?? "Main_ThemeDark";
            }
        }
        
        public static string Main_ThemeLight {
            get {
                return ResourceManager.GetString("Main_ThemeLight", resourceCulture) ?? "Main_ThemeLight";
            }
        }
        
        public static string Main_Title {
            get {
                return ResourceManager.GetString("Main_Title", resourceCulture) ?? "Main_Title";
            }
        }
        
        /// <summary>
        /// First of seven Main_Token labels: Counter, Date, Ext, Format, Name, Parent and Time. The
        /// getters return display text only.
        /// </summary>
        public static string Main_TokenCounter {
            get {
                return ResourceManager.GetString("Main_TokenCounter", resourceCulture) ?? "Main_TokenCounter";
            }
        }
        
        public static string Main_TokenDate {
            get {
                return ResourceManager.GetString("Main_TokenDate", resourceCulture) ?? "Main_TokenDate";
            }
        }
        
        public static string Main_TokenExt {
            get {
                return ResourceManager.GetString("Main_TokenExt", resourceCulture) ?? "Main_TokenExt";
            }
        }
        
        public static string Main_TokenFormat {
            get {
                return ResourceManager.GetString("Main_TokenFormat", resourceCulture) ?? "Main_TokenFormat";
            }
        }
        
        public static string Main_TokenName {
            get {
                return ResourceManager.GetString("Main_TokenName", resourceCulture) ?? "Main_TokenName";
            }
        }
        
        public static string Main_TokenParent {
            get {
                return ResourceManager.GetString("Main_TokenParent", resourceCulture) ?? "Main_TokenParent";
            }
        }
        
        public static string Main_TokenTime {
            get {
                return ResourceManager.GetString("Main_TokenTime", resourceCulture) ?? "Main_TokenTime";
            }
        }
        
        public static string Main_TotalConversionsFormat {
            get {
                return ResourceManager.GetString("Main_TotalConversionsFormat", resourceCulture) ?? "Main_TotalConversionsFormat";
            }
        }
        
        /// <summary>
        /// A zero-count entry paired with Main_TotalConversionsFormat just above. The caller
        /// chooses between them.
        /// </summary>
        public static string Main_TotalConversionsZero {
            get {
                return ResourceManager.GetString("Main_TotalConversionsZero", resourceCulture) ?? "Main_TotalConversionsZero";
            }
        }
        
        public static string Main_TotalSize {
            get {
                return ResourceManager.GetString("Main_TotalSize", resourceCulture) ?? "Main_TotalSize";
            }
        }
        
        /// <summary>
        /// A banner format string. Trial state is not read here, so the getter returns the same
        /// text whether or not a trial is running.
        /// </summary>
        public static string Main_TrialBannerFormat {
            get {
                return ResourceManager.GetString("Main_TrialBannerFormat", resourceCulture) ?? "Main_TrialBannerFormat";
            }
        }
        
        public static string Main_TrialExpiredBanner {
            get {
                return ResourceManager.GetString("Main_TrialExpiredBanner", resourceCulture) ?? "Main_TrialExpiredBanner";
            }
        }
        
        public static string Main_TrialMode {
            get {
                return ResourceManager.GetString("Main_TrialMode", resourceCulture) ?? "Main_TrialMode";
            }
        }
        
        /// <summary>
        /// The update-related keys, Main_UpdateAvailable, Main_UpdateBannerFormat, Main_Updates and
        /// Main_UpdatesTip, are text only. The getters check nothing online.
        /// </summary>
        public static string Main_UpdateAvailable {
            get {
                return ResourceManager.GetString("Main_UpdateAvailable", resourceCulture) ?? "Main_UpdateAvailable";
            }
        }
        
        public static string Main_UpdateBannerFormat {
            get {
                return ResourceManager.GetString("Main_UpdateBannerFormat", resourceCulture) ?? "Main_UpdateBannerFormat";
            }
        }
        
        public static string Main_Updates {
            get {
                return ResourceManager.GetString("Main_Updates", resourceCulture) ?? "Main_Updates";
            }
        }
        
        public static string Main_UpdatesTip {
            get {
                return ResourceManager.GetString("Main_UpdatesTip", resourceCulture) ?? "Main_UpdatesTip";
            }
        }
        
        public static string Main_Watch {
            get {
                return ResourceManager.GetString("Main_Watch", resourceCulture) ?? "Main_Watch";
            }
        }
        
        public static string Main_WatchTip {
            get {
                return ResourceManager.GetString("Main_WatchTip", resourceCulture) ?? "Main_WatchTip";
            }
        }
        
        public static string Main_WpdFilesOrFolders {
            get {
                return ResourceManager.GetString("Main_WpdFilesOrFolders", resourceCulture) ?? "Main_WpdFilesOrFolders";
            }
        }
        
        /// <summary>
        /// Maximize, Message and Minimize are bare-word keys whose fallbacks read as plain English.
        /// </summary>
        public static string Maximize {
            get {
                return ResourceManager.GetString("Maximize", resourceCulture) ?? "Maximize";
            }
        }
        
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture) ?? "Message";
            }
        }
        
        public static string Minimize {
            get {
                return ResourceManager.GetString("Minimize", resourceCulture) ?? "Minimize";
            }
        }
        
        /// <summary>
        /// Start of the Msg_ entries, many of which come as a Format or body key plus a Title key.
        /// Each half falls back on its own.
        /// </summary>
        public static string Msg_CheckoutErrorFormat {
            get {
                return ResourceManager.GetString("Msg_CheckoutErrorFormat", resourceCulture) ?? "Msg_CheckoutErrorFormat";
            }
        }
        
        /// <summary>
        /// A confirmation format string. A missing entry returns the key, so a formatted message
        /// would not contain the item name the caller passes.
        /// </summary>
        public static string Msg_ConfirmDeleteFormat {
            get {
                return ResourceManager.GetString("Msg_ConfirmDeleteFormat", resourceCulture) ?? "Msg_ConfirmDeleteFormat";
            }
        }
        
        public static string Msg_ConfirmDeleteTitle {
            get {
                return ResourceManager.GetString("Msg_ConfirmDeleteTitle", resourceCulture) ?? "Msg_ConfirmDeleteTitle";
            }
        }
        
        public static string Msg_ConversionErrorFormat {
            get {
                return ResourceManager.GetString("Msg_ConversionErrorFormat", resourceCulture) ?? "Msg_ConversionErrorFormat";
            }
        }
        
        public static string Msg_DeletePresetFormat {
            get {
                return ResourceManager.GetString("Msg_DeletePresetFormat", resourceCulture) ?? "Msg_DeletePresetFormat";
            }
        }
        
        public static string Msg_DeletePresetTitle {
            get {
                return ResourceManager.GetString("Msg_DeletePresetTitle", resourceCulture) ?? "Msg_DeletePresetTitle";
            }
        }
        
        public static string Msg_DetectTip {
            get {
                return ResourceManager.GetString("Msg_DetectTip", resourceCulture) ?? "Msg_DetectTip";
            }
        }
        
        /// <summary>
        /// Msg_EngineMissing and Msg_EngineMissingTitle are separate keys from Engine_NotFoundShort
        /// above. No shared value links them.
        /// </summary>
        public static string Msg_EngineMissing {
            get {
                return ResourceManager.GetString("Msg_EngineMissing", resourceCulture) ?? "Msg_EngineMissing";
            }
        }
        
        public static string Msg_EngineMissingTitle {
            get {
                return ResourceManager.GetString("Msg_EngineMissingTitle", resourceCulture) ?? "Msg_EngineMissingTitle";
            }
        }
        
        public static string Msg_LibraryBlurb {
            get {
                return ResourceManager.GetString("Msg_LibraryBlurb", resourceCulture) ?? "Msg_LibraryBlurb";
            }
        }
        
        public static string Msg_LibreOfficeMissingTitle {
            get {
                return ResourceManager.GetString("Msg_LibreOfficeMissingTitle", resourceCulture) ?? "Msg_LibreOfficeMissingTitle";
            }
        }
        
        public static string Msg_MetadataExportedFormat {
            get {
                return ResourceManager.GetString("Msg_MetadataExportedFormat", resourceCulture) ?? "Msg_MetadataExportedFormat";
            }
        }
        
        public static string Msg_MetadataExportedTitle {
            get {
                return ResourceManager.GetString("Msg_MetadataExportedTitle", resourceCulture) ?? "Msg_MetadataExportedTitle";
            }
        }
        
        /// <summary>
        /// This body text and Msg_NoFilesTitle below are separate keys. A dialog built from both
        /// can show one translated part and one key.
        /// </summary>
        public static string Msg_NoFilesSelected {
            get {
                return ResourceManager.GetString("Msg_NoFilesSelected", resourceCulture) ?? "Msg_NoFilesSelected";
            }
        }
        
        public static string Msg_NoFilesTitle {
            get {
                return ResourceManager.GetString("Msg_NoFilesTitle", resourceCulture) ?? "Msg_NoFilesTitle";
            }
        }
        
        public static string Msg_NoFormat {
            get {
                return ResourceManager.GetString("Msg_NoFormat", resourceCulture) ?? "Msg_NoFormat";
            }
        }
        
        public static string Msg_NoFormatTitle {
            get {
                return ResourceManager.GetString("Msg_NoFormatTitle", resourceCulture) ?? "Msg_NoFormatTitle";
            }
        }
        
        public static string Msg_NoValidDropFormat {
            get {
                return ResourceManager.GetString("Msg_NoValidDropFormat", resourceCulture) ?? "Msg_NoValidDropFormat";
            }
        }
        
        public static string Msg_NoValidDropTitle {
            get {
                return ResourceManager.GetString("Msg_NoValidDropTitle", resourceCulture) ?? "Msg_NoValidDropTitle";
            }
        }
        
        public static string Msg_OpenBrowserFormat {
            get {
                return ResourceManager.GetString("Msg_OpenBrowserFormat", resourceCulture) ?? "Msg_OpenBrowserFormat";
            }
        }
        
        public static string Msg_OpenBrowserTitle {
            get {
                return ResourceManager.GetString("Msg_OpenBrowserTitle", resourceCulture) ?? "Msg_OpenBrowserTitle";
            }
        }
        
        public static string Msg_OutputRequired {
            get {
                return ResourceManager.GetString("Msg_OutputRequired", resourceCulture) ?? "Msg_OutputRequired";
            }
        }
        
        public static string Msg_OutputRequiredTitle {
            get {
                return ResourceManager.GetString("Msg_OutputRequiredTitle", resourceCulture) ?? "Msg_OutputRequiredTitle";
            }
        }
        
        public static string Msg_PlusCheckoutErrorFormat {
            get {
                return ResourceManager.GetString("Msg_PlusCheckoutErrorFormat", resourceCulture) ?? "Msg_PlusCheckoutErrorFormat";
            }
        }
        
        /// <summary>
        /// A prompt text. The getter validates no name and stores no preset.
        /// </summary>
        public static string Msg_SavePresetPrompt {
            get {
                return ResourceManager.GetString("Msg_SavePresetPrompt", resourceCulture) ?? "Msg_SavePresetPrompt";
            }
        }
        
        public static string Msg_SavePresetTitle {
            get {
                return ResourceManager.GetString("Msg_SavePresetTitle", resourceCulture) ?? "Msg_SavePresetTitle";
            }
        }
        
        public static string Msg_TrialExpired {
            get {
                return ResourceManager.GetString("Msg_TrialExpired", resourceCulture) ?? "Msg_TrialExpired";
            }
        }
        
        public static string Msg_TrialExpiredPurchase {
            get {
                return ResourceManager.GetString("Msg_TrialExpiredPurchase", resourceCulture) ?? "Msg_TrialExpiredPurchase";
            }
        }
        
        public static string Msg_TrialExpiredTitle {
            get {
                return ResourceManager.GetString("Msg_TrialExpiredTitle", resourceCulture) ?? "Msg_TrialExpiredTitle";
            }
        }
        
        /// <summary>
        /// A format string with a placeholder for the caller. The getter holds no limit value; any
        /// number in the message comes from the caller's argument.
        /// </summary>
        public static string Msg_TrialLimitFormat {
            get {
                return ResourceManager.GetString("Msg_TrialLimitFormat", resourceCulture) ?? "Msg_TrialLimitFormat";
            }
        }
        
        public static string Msg_TrialLimitTitle {
            get {
                return ResourceManager.GetString("Msg_TrialLimitTitle", resourceCulture) ?? "Msg_TrialLimitTitle";
            }
        }
        
        /// <summary>
        /// Next, No, NoneLabel, NotNow and OK are bare or near-bare keys. Only NoneLabel carries a
        /// suffix that makes a missing entry obvious.
        /// </summary>
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture) ?? "Next";
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture) ?? "No";
            }
        }
        
        public static string NoneLabel {
            get {
                return ResourceManager.GetString("NoneLabel", resourceCulture) ?? "NoneLabel";
            }
        }
        
        public static string NotNow {
            get {
                return ResourceManager.GetString("NotNow", resourceCulture) ?? "NotNow";
            }
        }
        
        /// <summary>
        /// The key is all capitals. Because lookups are case-sensitive, a resource stored as "Ok"
        /// would not match and the property would return "OK".
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture) ?? "OK";
            }
        }
        
        /// <summary>
        /// Start of the Onboarding_ entries. None of the getters keeps step state.
        /// </summary>
        public static string Onboarding_ChooseFiles {
            get {
                return ResourceManager.GetString("Onboarding_ChooseFiles", resourceCulture) ?? "Onboarding_ChooseFiles";
            }
        }
        
        public static string Onboarding_ChooseFolder {
            get {
                return ResourceManager.GetString("Onboarding_ChooseFolder", resourceCulture) ?? "Onboarding_ChooseFolder";
            }
        }
        
        public static string Onboarding_ClearSelection {
            get {
                return ResourceManager.GetString("Onboarding_ClearSelection", resourceCulture) ?? "Onboarding_ClearSelection";
            }
        }
        
        public static string Onboarding_DontShow {
            get {
                return ResourceManager.GetString("Onboarding_DontShow", resourceCulture) ?? "Onboarding_DontShow";
            }
        }
        
        public static string Onboarding_ExportEverything {
            get {
                return ResourceManager.GetString("Onboarding_ExportEverything", resourceCulture) ?? "Onboarding_ExportEverything";
            }
        }
        
        /// <summary>
        /// This and Onboarding_FilesListOneFormat below form a format pair. Placeholders stay raw
        /// until the caller fills them.
        /// </summary>
        public static string Onboarding_FilesListFormat {
            get {
                return ResourceManager.GetString("Onboarding_FilesListFormat", resourceCulture) ?? "Onboarding_FilesListFormat";
            }
        }
        
        public static string Onboarding_FilesListOneFormat {
            get {
                return ResourceManager.GetString("Onboarding_FilesListOneFormat", resourceCulture) ?? "Onboarding_FilesListOneFormat";
            }
        }
        
        public static string Onboarding_FilesReadyHelp {
            get {
                return ResourceManager.GetString("Onboarding_FilesReadyHelp", resourceCulture) ?? "Onboarding_FilesReadyHelp";
            }
        }
        
        public static string Onboarding_Finish {
            get {
                return ResourceManager.GetString("Onboarding_Finish", resourceCulture) ?? "Onboarding_Finish";
            }
        }
        
        public static string Onboarding_FolderPrefixFormat {
            get {
                return ResourceManager.GetString("Onboarding_FolderPrefixFormat", resourceCulture) ?? "Onboarding_FolderPrefixFormat";
            }
        }
        
        public static string Onboarding_FormatHelp {
            get {
                return ResourceManager.GetString("Onboarding_FormatHelp", resourceCulture) ?? "Onboarding_FormatHelp";
            }
        }
        
        public static string Onboarding_Heading {
            get {
                return ResourceManager.GetString("Onboarding_Heading", resourceCulture) ?? "Onboarding_Heading";
            }
        }
        
        public static string Onboarding_NoFolder {
            get {
                return ResourceManager.GetString("Onboarding_NoFolder", resourceCulture) ?? "Onboarding_NoFolder";
            }
        }
        
        public static string Onboarding_ReplaceAfter {
            get {
                return ResourceManager.GetString("Onboarding_ReplaceAfter", resourceCulture) ?? "Onboarding_ReplaceAfter";
            }
        }
        
        public static string Onboarding_SaveNextTo {
            get {
                return ResourceManager.GetString("Onboarding_SaveNextTo", resourceCulture) ?? "Onboarding_SaveNextTo";
            }
        }
        
        public static string Onboarding_SkipForNow {
            get {
                return ResourceManager.GetString("Onboarding_SkipForNow", resourceCulture) ?? "Onboarding_SkipForNow";
            }
        }
        
        public static string Onboarding_StartConverting {
            get {
                return ResourceManager.GetString("Onboarding_StartConverting", resourceCulture) ?? "Onboarding_StartConverting";
            }
        }
        
        public static string Onboarding_Step1Help {
            get {
                return ResourceManager.GetString("Onboarding_Step1Help", resourceCulture) ?? "Onboarding_Step1Help";
            }
        }
        
        public static string Onboarding_Step2Hint {
            get {
                return ResourceManager.GetString("Onboarding_Step2Hint", resourceCulture) ?? "Onboarding_Step2Hint";
            }
        }
        
        public static string Onboarding_Step3Hint {
            get {
                return ResourceManager.GetString("Onboarding_Step3Hint", resourceCulture) ?? "Onboarding_Step3Hint";
            }
        }
        
        /// <summary>
        /// A format string, separate from the Prod_Step_1_of_3 entry further down, which has no
        /// Format suffix. The two keys do not depend on each other.
        /// </summary>
        public static string Onboarding_StepFormat {
            get {
                return ResourceManager.GetString("Onboarding_StepFormat", resourceCulture) ?? "Onboarding_StepFormat";
            }
        }
        
        public static string Onboarding_Subtitle {
            get {
                return ResourceManager.GetString("Onboarding_Subtitle", resourceCulture) ?? "Onboarding_Subtitle";
            }
        }
        
        public static string Onboarding_Title {
            get {
                return ResourceManager.GetString("Onboarding_Title", resourceCulture) ?? "Onboarding_Title";
            }
        }
        
        /// <summary>
        /// Start of the Tour_ entries, mostly Body and Title pairs for each stop. Each half is
        /// looked up separately.
        /// </summary>
        public static string Tour_ConvertBody {
            get {
                return ResourceManager.GetString("Tour_ConvertBody", resourceCulture) ?? "Tour_ConvertBody";
            }
        }
        
        public static string Tour_ConvertTitle {
            get {
                return ResourceManager.GetString("Tour_ConvertTitle", resourceCulture) ?? "Tour_ConvertTitle";
            }
        }
        
        public static string Tour_DestinationBody {
            get {
                return ResourceManager.GetString("Tour_DestinationBody", resourceCulture) ?? "Tour_DestinationBody";
            }
        }
        
        public static string Tour_DestinationTitle {
            get {
                return ResourceManager.GetString("Tour_DestinationTitle", resourceCulture) ?? "Tour_DestinationTitle";
            }
        }
        
        public static string Tour_DropBody {
            get {
                return ResourceManager.GetString("Tour_DropBody", resourceCulture) ?? "Tour_DropBody";
            }
        }
        
        public static string Tour_DropTitle {
            get {
                return ResourceManager.GetString("Tour_DropTitle", resourceCulture) ?? "Tour_DropTitle";
            }
        }
        
        public static string Tour_FilesBody {
            get {
                return ResourceManager.GetString("Tour_FilesBody", resourceCulture) ?? "Tour_FilesBody";
            }
        }
        
        public static string Tour_FilesTitle {
            get {
                return ResourceManager.GetString("Tour_FilesTitle", resourceCulture) ?? "Tour_FilesTitle";
            }
        }
        
        public static string Tour_FormatsBody {
            get {
                return ResourceManager.GetString("Tour_FormatsBody", resourceCulture) ?? "Tour_FormatsBody";
            }
        }
        
        public static string Tour_FormatsTitle {
            get {
                return ResourceManager.GetString("Tour_FormatsTitle", resourceCulture) ?? "Tour_FormatsTitle";
            }
        }
        
        /// <summary>
        /// The three Tour_Graphic keys are separate texts. The getter draws nothing.
        /// </summary>
        public static string Tour_GraphicKeepBoth {
            get {
                return ResourceManager.GetString("Tour_GraphicKeepBoth", resourceCulture) ?? "Tour_GraphicKeepBoth";
            }
        }
        
        public static string Tour_GraphicKeepFolders {
            get {
                return ResourceManager.GetString("Tour_GraphicKeepFolders", resourceCulture) ?? "Tour_GraphicKeepFolders";
            }
        }
        
        public static string Tour_GraphicReplace {
            get {
                return ResourceManager.GetString("Tour_GraphicReplace", resourceCulture) ?? "Tour_GraphicReplace";
            }
        }
        
        public static string Tour_WelcomeBody {
            get {
                return ResourceManager.GetString("Tour_WelcomeBody", resourceCulture) ?? "Tour_WelcomeBody";
            }
        }
        
        public static string Tour_WelcomeTitle {
            get {
                return ResourceManager.GetString("Tour_WelcomeTitle", resourceCulture) ?? "Tour_WelcomeTitle";
            }
        }
        
        /// <summary>
        /// This entry and the two below come after the Tour_ keys, out of alphabetical order. Order
        /// in the class has no effect on lookup, since each getter names its own key.
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture) ?? "Open";
            }
        }
        
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture) ?? "Paste";
            }
        }
        
        /// <summary>
        /// A bare key. When it is missing, the fallback "Plus" reads as a normal word.
        /// </summary>
        public static string Plus {
            get {
                return ResourceManager.GetString("Plus", resourceCulture) ?? "Plus";
            }
        }
        
        /// <summary>
        /// Start of the PlusUpsell_ entries. The price-named format keys leave their placeholders
        /// to the caller; the getter holds no prices.
        /// </summary>
        public static string PlusUpsell_AddonPriceFormat {
            get {
                return ResourceManager.GetString("PlusUpsell_AddonPriceFormat", resourceCulture) ?? "PlusUpsell_AddonPriceFormat";
            }
        }
        
        public static string PlusUpsell_BundlePriceFormat {
            get {
                return ResourceManager.GetString("PlusUpsell_BundlePriceFormat", resourceCulture) ?? "PlusUpsell_BundlePriceFormat";
            }
        }
        
        public static string PlusUpsell_BuyAddon {
            get {
                return ResourceManager.GetString("PlusUpsell_BuyAddon", resourceCulture) ?? "PlusUpsell_BuyAddon";
            }
        }
        
        public static string PlusUpsell_BuyBundle {
            get {
                return ResourceManager.GetString("PlusUpsell_BuyBundle", resourceCulture) ?? "PlusUpsell_BuyBundle";
            }
        }
        
        public static string PlusUpsell_Commercial {
            get {
                return ResourceManager.GetString("PlusUpsell_Commercial", resourceCulture) ?? "PlusUpsell_Commercial";
            }
        }
        
        public static string PlusUpsell_EnterPlusKey {
            get {
                return ResourceManager.GetString("PlusUpsell_EnterPlusKey", resourceCulture) ?? "PlusUpsell_EnterPlusKey";
            }
        }
        
        public static string PlusUpsell_FromStartPriceFormat {
            get {
                return ResourceManager.GetString("PlusUpsell_FromStartPriceFormat", resourceCulture) ?? "PlusUpsell_FromStartPriceFormat";
            }
        }
        
        public static string PlusUpsell_Heading {
            get {
                return ResourceManager.GetString("PlusUpsell_Heading", resourceCulture) ?? "PlusUpsell_Heading";
            }
        }
        
        /// <summary>
        /// A format string for a failure to open a page. The getter opens nothing, so it cannot
        /// cause that failure.
        /// </summary>
        public static string PlusUpsell_OpenPageFailedFormat {
            get {
                return ResourceManager.GetString("PlusUpsell_OpenPageFailedFormat", resourceCulture) ?? "PlusUpsell_OpenPageFailedFormat";
            }
        }
        
        public static string PlusUpsell_Personal {
            get {
                return ResourceManager.GetString("PlusUpsell_Personal", resourceCulture) ?? "PlusUpsell_Personal";
            }
        }
        
        public static string PlusUpsell_PlusKeyNeedsStandardMessage {
            get {
                return ResourceManager.GetString("PlusUpsell_PlusKeyNeedsStandardMessage", resourceCulture) ?? "PlusUpsell_PlusKeyNeedsStandardMessage";
            }
        }
        
        public static string PlusUpsell_StandardActiveMessage {
            get {
                return ResourceManager.GetString("PlusUpsell_StandardActiveMessage", resourceCulture) ?? "PlusUpsell_StandardActiveMessage";
            }
        }
        
        public static string PlusUpsell_Subtitle {
            get {
                return ResourceManager.GetString("PlusUpsell_Subtitle", resourceCulture) ?? "PlusUpsell_Subtitle";
            }
        }
        
        public static string PlusUpsell_Title {
            get {
                return ResourceManager.GetString("PlusUpsell_Title", resourceCulture) ?? "PlusUpsell_Title";
            }
        }
        
        /// <summary>
        /// Start of the Prod_ keys, whose names look like phrases cut to a fixed length. A missing
        /// entry returns the cut key exactly as written in the literal.
        /// </summary>
        public static string Prod_Add_on_250 {
            get {
                return ResourceManager.GetString("Prod_Add_on_250", resourceCulture) ?? "Prod_Add_on_250";
            }
        }
        
        public static string Prod_Add_on_29_95 {
            get {
                return ResourceManager.GetString("Prod_Add_on_29_95", resourceCulture) ?? "Prod_Add_on_29_95";
            }
        }
        
        /// <summary>
        /// The key is long but lookups handle it like any other. A change in the resource file's
        /// key spelling would make this return the literal below.
        /// </summary>
        public static string Prod_Are_you_sure_you_want_to_clear_all_conversion_hi {
            get {
                return ResourceManager.GetString("Prod_Are_you_sure_you_want_to_clear_all_conversion_hi", resourceCulture) ?? "Prod_Are_you_sure_you_want_to_clear_all_conversion_hi";
            }
        }
        
        /// <summary>
        /// The key is used as it stands. Lookup matches it character for character against the
        /// resource names.
        /// </summary>
        public static string Prod_Change_source_x25BE {
            get {
                return ResourceManager.GetString("Prod_Change_source_x25BE", resourceCulture) ?? "Prod_Change_source_x25BE";
            }
        }
        
        public static string Prod_Collapse_x25B4 {
            get {
                return ResourceManager.GetString("Prod_Collapse_x25B4", resourceCulture) ?? "Prod_Collapse_x25B4";
            }
        }
        
        public static string Prod_Convert_Quattro_Pro_spreadsheets_and_notebooks_t {
            get {
                return ResourceManager.GetString("Prod_Convert_Quattro_Pro_spreadsheets_and_notebooks_t", resourceCulture) ?? "Prod_Convert_Quattro_Pro_spreadsheets_and_notebooks_t";
            }
        }
        
        public static string Prod_Detect_Quattro_Pro_files_by_content_not_just_by {
            get {
                return ResourceManager.GetString("Prod_Detect_Quattro_Pro_files_by_content_not_just_by", resourceCulture) ?? "Prod_Detect_Quattro_Pro_files_by_content_not_just_by";
            }
        }
        
        public static string Prod_Excel_xlsx_is_the_usual_pick_Add_PDF_HTML_or_CSV {
            get {
                return ResourceManager.GetString("Prod_Excel_xlsx_is_the_usual_pick_Add_PDF_HTML_or_CSV", resourceCulture) ?? "Prod_Excel_xlsx_is_the_usual_pick_Add_PDF_HTML_or_CSV";
            }
        }
        
        public static string Prod_Export_File_Details {
            get {
                return ResourceManager.GetString("Prod_Export_File_Details", resourceCulture) ?? "Prod_Export_File_Details";
            }
        }
        
        public static string Prod_Export_Sessions {
            get {
                return ResourceManager.GetString("Prod_Export_Sessions", resourceCulture) ?? "Prod_Export_Sessions";
            }
        }
        
        public static string Prod_Four_columns_One_notebook_Endless_rows {
            get {
                return ResourceManager.GetString("Prod_Four_columns_One_notebook_Endless_rows", resourceCulture) ?? "Prod_Four_columns_One_notebook_Endless_rows";
            }
        }
        
        public static string Prod_From_the_start_59_90 {
            get {
                return ResourceManager.GetString("Prod_From_the_start_59_90", resourceCulture) ?? "Prod_From_the_start_59_90";
            }
        }
        
        public static string Prod_From_the_start_750 {
            get {
                return ResourceManager.GetString("Prod_From_the_start_750", resourceCulture) ?? "Prod_From_the_start_750";
            }
        }
        
        public static string Prod_Map_legacy_spreadsheet_font_names_to_fonts_insta {
            get {
                return ResourceManager.GetString("Prod_Map_legacy_spreadsheet_font_names_to_fonts_insta", resourceCulture) ?? "Prod_Map_legacy_spreadsheet_font_names_to_fonts_insta";
            }
        }
        
        public static string Prod_No_Quattro_Pro_files_in_this_folder {
            get {
                return ResourceManager.GetString("Prod_No_Quattro_Pro_files_in_this_folder", resourceCulture) ?? "Prod_No_Quattro_Pro_files_in_this_folder";
            }
        }
        
        public static string Prod_No_log_file_available_for_this_session_Logs_are {
            get {
                return ResourceManager.GetString("Prod_No_log_file_available_for_this_session_Logs_are", resourceCulture) ?? "Prod_No_log_file_available_for_this_session_Logs_are";
            }
        }
        
        /// <summary>
        /// Despite the wording in the key, the getter returns fixed text. No selection count is
        /// read.
        /// </summary>
        public static string Prod_Output_format_s_1_selected {
            get {
                return ResourceManager.GetString("Prod_Output_format_s_1_selected", resourceCulture) ?? "Prod_Output_format_s_1_selected";
            }
        }
        
        public static string Prod_QUATTRO_MODE_UNLOCKED {
            get {
                return ResourceManager.GetString("Prod_QUATTRO_MODE_UNLOCKED", resourceCulture) ?? "Prod_QUATTRO_MODE_UNLOCKED";
            }
        }
        
        public static string Prod_Remove_all_custom_font_mappings {
            get {
                return ResourceManager.GetString("Prod_Remove_all_custom_font_mappings", resourceCulture) ?? "Prod_Remove_all_custom_font_mappings";
            }
        }
        
        public static string Prod_Replace_originals_delete_source_files {
            get {
                return ResourceManager.GetString("Prod_Replace_originals_delete_source_files", resourceCulture) ?? "Prod_Replace_originals_delete_source_files";
            }
        }
        
        public static string Prod_Select_Quattro_Pro_Files {
            get {
                return ResourceManager.GetString("Prod_Select_Quattro_Pro_Files", resourceCulture) ?? "Prod_Select_Quattro_Pro_Files";
            }
        }
        
        public static string Prod_Source_font {
            get {
                return ResourceManager.GetString("Prod_Source_font", resourceCulture) ?? "Prod_Source_font";
            }
        }
        
        public static string Prod_Step_1_of_3 {
            get {
                return ResourceManager.GetString("Prod_Step_1_of_3", resourceCulture) ?? "Prod_Step_1_of_3";
            }
        }
        
        /// <summary>
        /// Prod_Text and Prod_Text_2 to Prod_Text_9 are numbered keys. Each is separate, and
        /// nothing here links the numbers to an order of display.
        /// </summary>
        public static string Prod_Text {
            get {
                return ResourceManager.GetString("Prod_Text", resourceCulture) ?? "Prod_Text";
            }
        }
        
        public static string Prod_Text_2 {
            get {
                return ResourceManager.GetString("Prod_Text_2", resourceCulture) ?? "Prod_Text_2";
            }
        }
        
        public static string Prod_Text_3 {
            get {
                return ResourceManager.GetString("Prod_Text_3", resourceCulture) ?? "Prod_Text_3";
            }
        }
        
        public static string Prod_Text_4 {
            get {
                return ResourceManager.GetString("Prod_Text_4", resourceCulture) ?? "Prod_Text_4";
            }
        }
        
        public static string Prod_Text_5 {
            get {
                return ResourceManager.GetString("Prod_Text_5", resourceCulture) ?? "Prod_Text_5";
            }
        }
        
        public static string Prod_Text_6 {
            get {
                return ResourceManager.GetString("Prod_Text_6", resourceCulture) ?? "Prod_Text_6";
            }
        }
        
        public static string Prod_Text_7 {
            get {
                return ResourceManager.GetString("Prod_Text_7", resourceCulture) ?? "Prod_Text_7";
            }
        }
        
        public static string Prod_Text_8 {
            get {
                return ResourceManager.GetString("Prod_Text_8", resourceCulture) ?? "Prod_Text_8";
            }
        }
        
        public static string Prod_Text_9 {
            get {
                return ResourceManager.GetString("Prod_Text_9", resourceCulture) ?? "Prod_Text_9";
            }
        }
        
        public static string Prod_Version_3_1_2 {
            get {
                return ResourceManager.GetString("Prod_Version_3_1_2", resourceCulture) ?? "Prod_Version_3_1_2";
            }
        }
        
        public static string Prod_When_enabled_scans_all_files_for_known_Quattro_P {
            get {
                return ResourceManager.GetString("Prod_When_enabled_scans_all_files_for_known_Quattro_P", resourceCulture) ?? "Prod_When_enabled_scans_all_files_for_known_Quattro_P";
            }
        }
        
        public static string Prod_spreadsheet_qpw {
            get {
                return ResourceManager.GetString("Prod_spreadsheet_qpw", resourceCulture) ?? "Prod_spreadsheet_qpw";
            }
        }
        
        /// <summary>
        /// A format string with placeholders left raw. It is separate from the Quick_ and Status_
        /// progress entries.
        /// </summary>
        public static string Progress_FileConversionsFormat {
            get {
                return ResourceManager.GetString("Progress_FileConversionsFormat", resourceCulture) ?? "Progress_FileConversionsFormat";
            }
        }
        
        /// <summary>
        /// A bare-word key. Like Accept and Cancel, its fallback reads as real text.
        /// </summary>
        public static string Purchase {
            get {
                return ResourceManager.GetString("Purchase", resourceCulture) ?? "Purchase";
            }
        }
        
        /// <summary>
        /// Start of the Quick_ entries. Quick_Cancelled, Quick_Complete and Quick_FinishedErrors
        /// are separate status texts; the getters track no run state.
        /// </summary>
        public static string Quick_Cancelled {
            get {
                return ResourceManager.GetString("Quick_Cancelled", resourceCulture) ?? "Quick_Cancelled";
            }
        }
        
        public static string Quick_Complete {
            get {
                return ResourceManager.GetString("Quick_Complete", resourceCulture) ?? "Quick_Complete";
            }
        }
        
        public static string Quick_Convert {
            get {
                return ResourceManager.GetString("Quick_Convert", resourceCulture) ?? "Quick_Convert";
            }
        }
        
        public static string Quick_Converting {
            get {
                return ResourceManager.GetString("Quick_Converting", resourceCulture) ?? "Quick_Converting";
            }
        }
        
        public static string Quick_ConvertingFilesFormat {
            get {
                return ResourceManager.GetString("Quick_ConvertingFilesFormat", resourceCulture) ?? "Quick_ConvertingFilesFormat";
            }
        }
        
        public static string Quick_FinishedErrors {
            get {
                return ResourceManager.GetString("Quick_FinishedErrors", resourceCulture) ?? "Quick_FinishedErrors";
            }
        }
        
        public static string Quick_Folder {
            get {
                return ResourceManager.GetString("Quick_Folder", resourceCulture) ?? "Quick_Folder";
            }
        }
        
        /// <summary>
        /// This and the One key below are a count pair. Quick_FolderSourceFoundManyFormat and its
        /// One partner further down follow the same pattern.
        /// </summary>
        public static string Quick_FolderCountManyFormat {
            get {
                return ResourceManager.GetString("Quick_FolderCountManyFormat", resourceCulture) ?? "Quick_FolderCountManyFormat";
            }
        }
        
        public static string Quick_FolderCountOneFormat {
            get {
                return ResourceManager.GetString("Quick_FolderCountOneFormat", resourceCulture) ?? "Quick_FolderCountOneFormat";
            }
        }
        
        public static string Quick_FolderScanByContentFormat {
            get {
                return ResourceManager.GetString("Quick_FolderScanByContentFormat", resourceCulture) ?? "Quick_FolderScanByContentFormat";
            }
        }
        
        public static string Quick_FolderSourceFoundManyFormat {
            get {
                return ResourceManager.GetString("Quick_FolderSourceFoundManyFormat", resourceCulture) ?? "Quick_FolderSourceFoundManyFormat";
            }
        }
        
        public static string Quick_FolderSourceFoundOneFormat {
            get {
                return ResourceManager.GetString("Quick_FolderSourceFoundOneFormat", resourceCulture) ?? "Quick_FolderSourceFoundOneFormat";
            }
        }
        
        public static string Quick_Heading {
            get {
                return ResourceManager.GetString("Quick_Heading", resourceCulture) ?? "Quick_Heading";
            }
        }
        
        public static string Quick_Initializing {
            get {
                return ResourceManager.GetString("Quick_Initializing", resourceCulture) ?? "Quick_Initializing";
            }
        }
        
        public static string Quick_ItemsSelectedFormat {
            get {
                return ResourceManager.GetString("Quick_ItemsSelectedFormat", resourceCulture) ?? "Quick_ItemsSelectedFormat";
            }
        }
        
        public static string Quick_Licensed {
            get {
                return ResourceManager.GetString("Quick_Licensed", resourceCulture) ?? "Quick_Licensed";
            }
        }
        
        public static string Quick_OpenFolder {
            get {
                return ResourceManager.GetString("Quick_OpenFolder", resourceCulture) ?? "Quick_OpenFolder";
            }
        }
        
        public static string Quick_OutputFolder {
            get {
                return ResourceManager.GetString("Quick_OutputFolder", resourceCulture) ?? "Quick_OutputFolder";
            }
        }
        
        public static string Quick_OutputFormat {
            get {
                return ResourceManager.GetString("Quick_OutputFormat", resourceCulture) ?? "Quick_OutputFormat";
            }
        }
        
        /// <summary>
        /// A progress format string. Values are filled by the caller, and a missing entry returns
        /// "Quick_ProgressFormat" without any numbers in it.
        /// </summary>
        public static string Quick_ProgressFormat {
            get {
                return ResourceManager.GetString("Quick_ProgressFormat", resourceCulture) ?? "Quick_ProgressFormat";
            }
        }
        
        public static string Quick_ScanningFiles {
            get {
                return ResourceManager.GetString("Quick_ScanningFiles", resourceCulture) ?? "Quick_ScanningFiles";
            }
        }
        
        public static string Quick_Subtitle {
            get {
                return ResourceManager.GetString("Quick_Subtitle", resourceCulture) ?? "Quick_Subtitle";
            }
        }
        
        public static string Quick_Title {
            get {
                return ResourceManager.GetString("Quick_Title", resourceCulture) ?? "Quick_Title";
            }
        }
        
        public static string Quick_TrialExpiredStatus {
            get {
                return ResourceManager.GetString("Quick_TrialExpiredStatus", resourceCulture) ?? "Quick_TrialExpiredStatus";
            }
        }
        
        /// <summary>
        /// A trial format text. The getter receives no count of remaining items or time.
        /// </summary>
        public static string Quick_TrialFormat {
            get {
                return ResourceManager.GetString("Quick_TrialFormat", resourceCulture) ?? "Quick_TrialFormat";
            }
        }
        
        /// <summary>
        /// A bare-word key shared by no other group. Its fallback "Remove" reads as real text.
        /// </summary>
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture) ?? "Remove";
            }
        }
        
        /// <summary>
        /// Start of the Report_ entries. They are labels and format strings; the getters compute no
        /// statistic.
        /// </summary>
        public static string Report_AlongsideOriginals {
            get {
                return ResourceManager.GetString("Report_AlongsideOriginals", resourceCulture) ?? "Report_AlongsideOriginals";
            }
        }
        
        public static string Report_Change {
            get {
                return ResourceManager.GetString("Report_Change", resourceCulture) ?? "Report_Change";
            }
        }
        
        public static string Report_ConversionSummary {
            get {
                return ResourceManager.GetString("Report_ConversionSummary", resourceCulture) ?? "Report_ConversionSummary";
            }
        }
        
        public static string Report_DetailNote {
            get {
                return ResourceManager.GetString("Report_DetailNote", resourceCulture) ?? "Report_DetailNote";
            }
        }
        
        /// <summary>
        /// First of four duration formats: hours, milliseconds, minutes and seconds. Picking one by
        /// the size of a duration is left to the caller; the getters see no time span.
        /// </summary>
        public static string Report_DurationHoursFormat {
            get {
                return ResourceManager.GetString("Report_DurationHoursFormat", resourceCulture) ?? "Report_DurationHoursFormat";
            }
        }
        
        public static string Report_DurationMillisecondsFormat {
            get {
                return ResourceManager.GetString("Report_DurationMillisecondsFormat", resourceCulture) ?? "Report_DurationMillisecondsFormat";
            }
        }
        
        public static string Report_DurationMinutesFormat {
            get {
                return ResourceManager.GetString("Report_DurationMinutesFormat", resourceCulture) ?? "Report_DurationMinutesFormat";
            }
        }
        
        public static string Report_DurationSecondsFormat {
            get {
                return ResourceManager.GetString("Report_DurationSecondsFormat", resourceCulture) ?? "Report_DurationSecondsFormat";
            }
        }
        
        public static string Report_Failed {
            get {
                return ResourceManager.GetString("Report_Failed", resourceCulture) ?? "Report_Failed";
            }
        }
        
        /// <summary>
        /// Report_FailedRateFormat, Report_SkippedRateFormat and Report_SuccessRateFormat are
        /// separate format strings. None computes a rate; each placeholder takes the value the
        /// caller passes.
        /// </summary>
        public static string Report_FailedRateFormat {
            get {
                return ResourceManager.GetString("Report_FailedRateFormat", resourceCulture) ?? "Report_FailedRateFormat";
            }
        }
        
        public static string Report_FailedSectionFormat {
            get {
                return ResourceManager.GetString("Report_FailedSectionFormat", resourceCulture) ?? "Report_FailedSectionFormat";
            }
        }
        
        public static string Report_File {
            get {
                return ResourceManager.GetString("Report_File", resourceCulture) ?? "Report_File";
            }
        }
        
        public static string Report_GeneratedByFormat {
            get {
                return ResourceManager.GetString("Report_GeneratedByFormat", resourceCulture) ?? "Report_GeneratedByFormat";
            }
        }
        
        public static string Report_Input {
            get {
                return ResourceManager.GetString("Report_Input", resourceCulture) ?? "Report_Input";
            }
        }
        
        public static string Report_Output {
            get {
                return ResourceManager.GetString("Report_Output", resourceCulture) ?? "Report_Output";
            }
        }
        
        public static string Report_OutputFile {
            get {
                return ResourceManager.GetString("Report_OutputFile", resourceCulture) ?? "Report_OutputFile";
            }
        }
        
        public static string Report_OutputFormatLabel {
            get {
                return ResourceManager.GetString("Report_OutputFormatLabel", resourceCulture) ?? "Report_OutputFormatLabel";
            }
        }
        
        public static string Report_OutputLocationLabel {
            get {
                return ResourceManager.GetString("Report_OutputLocationLabel", resourceCulture) ?? "Report_OutputLocationLabel";
            }
        }
        
        public static string Report_Reason {
            get {
                return ResourceManager.GetString("Report_Reason", resourceCulture) ?? "Report_Reason";
            }
        }
        
        /// <summary>
        /// A format string. Page numbers appear only if the caller supplies them as arguments.
        /// </summary>
        public static string Report_SectionPageFormat {
            get {
                return ResourceManager.GetString("Report_SectionPageFormat", resourceCulture) ?? "Report_SectionPageFormat";
            }
        }
        
        public static string Report_SizeChange {
            get {
                return ResourceManager.GetString("Report_SizeChange", resourceCulture) ?? "Report_SizeChange";
            }
        }
        
        public static string Report_SizeSummary {
            get {
                return ResourceManager.GetString("Report_SizeSummary", resourceCulture) ?? "Report_SizeSummary";
            }
        }
        
        public static string Report_Skipped {
            get {
                return ResourceManager.GetString("Report_Skipped", resourceCulture) ?? "Report_Skipped";
            }
        }
        
        public static string Report_SkippedRateFormat {
            get {
                return ResourceManager.GetString("Report_SkippedRateFormat", resourceCulture) ?? "Report_SkippedRateFormat";
            }
        }
        
        public static string Report_SkippedSectionFormat {
            get {
                return ResourceManager.GetString("Report_SkippedSectionFormat", resourceCulture) ?? "Report_SkippedSectionFormat";
            }
        }
        
        public static string Report_SourceFile {
            get {
                return ResourceManager.GetString("Report_SourceFile", resourceCulture) ?? "Report_SourceFile";
            }
        }
        
        /// <summary>
        /// This format and Report_SpeedLabel below are separate keys. One can be translated without
        /// the other.
        /// </summary>
        public static string Report_SpeedFormat {
            get {
                return ResourceManager.GetString("Report_SpeedFormat", resourceCulture) ?? "Report_SpeedFormat";
            }
        }
        
        public static string Report_SpeedLabel {
            get {
                return ResourceManager.GetString("Report_SpeedLabel", resourceCulture) ?? "Report_SpeedLabel";
            }
        }
        
        public static string Report_Statistics {
            get {
                return ResourceManager.GetString("Report_Statistics", resourceCulture) ?? "Report_Statistics";
            }
        }
        
        public static string Report_SuccessRateFormat {
            get {
                return ResourceManager.GetString("Report_SuccessRateFormat", resourceCulture) ?? "Report_SuccessRateFormat";
            }
        }
        
        public static string Report_Successful {
            get {
                return ResourceManager.GetString("Report_Successful", resourceCulture) ?? "Report_Successful";
            }
        }
        
        public static string Report_SuccessfulSectionFormat {
            get {
                return ResourceManager.GetString("Report_SuccessfulSectionFormat", resourceCulture) ?? "Report_SuccessfulSectionFormat";
            }
        }
        
        public static string Report_TargetPath {
            get {
                return ResourceManager.GetString("Report_TargetPath", resourceCulture) ?? "Report_TargetPath";
            }
        }
        
        public static string Report_Title {
            get {
                return ResourceManager.GetString("Report_Title", resourceCulture) ?? "Report_Title";
            }
        }
        
        public static string Report_TotalFiles {
            get {
                return ResourceManager.GetString("Report_TotalFiles", resourceCulture) ?? "Report_TotalFiles";
            }
        }
        
        public static string Report_TotalInputSize {
            get {
                return ResourceManager.GetString("Report_TotalInputSize", resourceCulture) ?? "Report_TotalInputSize";
            }
        }
        
        public static string Report_TotalOutputSize {
            get {
                return ResourceManager.GetString("Report_TotalOutputSize", resourceCulture) ?? "Report_TotalOutputSize";
            }
        }
        
        public static string Report_TotalTimeLabel {
            get {
                return ResourceManager.GetString("Report_TotalTimeLabel", resourceCulture) ?? "Report_TotalTimeLabel";
            }
        }
        
        /// <summary>
        /// Start of the Review_ entries. Review_NeedRating and Review_ServerUnreachable are fixed
        /// messages, not results of any check made here.
        /// </summary>
        public static string Review_CommentsOptional {
            get {
                return ResourceManager.GetString("Review_CommentsOptional", resourceCulture) ?? "Review_CommentsOptional";
            }
        }
        
        public static string Review_FailedFormat {
            get {
                return ResourceManager.GetString("Review_FailedFormat", resourceCulture) ?? "Review_FailedFormat";
            }
        }
        
        public static string Review_Heading {
            get {
                return ResourceManager.GetString("Review_Heading", resourceCulture) ?? "Review_Heading";
            }
        }
        
        public static string Review_NeedRating {
            get {
                return ResourceManager.GetString("Review_NeedRating", resourceCulture) ?? "Review_NeedRating";
            }
        }
        
        public static string Review_ServerUnreachable {
            get {
                return ResourceManager.GetString("Review_ServerUnreachable", resourceCulture) ?? "Review_ServerUnreachable";
            }
        }
        
        public static string Review_Submit {
            get {
                return ResourceManager.GetString("Review_Submit", resourceCulture) ?? "Review_Submit";
            }
        }
        
        public static string Review_Subtitle {
            get {
                return ResourceManager.GetString("Review_Subtitle", resourceCulture) ?? "Review_Subtitle";
            }
        }
        
        public static string Review_Thanks {
            get {
                return ResourceManager.GetString("Review_Thanks", resourceCulture) ?? "Review_Thanks";
            }
        }
        
        public static string Review_Title {
            get {
                return ResourceManager.GetString("Review_Title", resourceCulture) ?? "Review_Title";
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture) ?? "Save";
            }
        }
        
        /// <summary>
        /// Start of the SaveFile_ entries. SaveFile_InvalidFileName is a fixed message; the getter
        /// checks no file name.
        /// </summary>
        public static string SaveFile_FileName {
            get {
                return ResourceManager.GetString("SaveFile_FileName", resourceCulture) ?? "SaveFile_FileName";
            }
        }
        
        public static string SaveFile_Heading {
            get {
                return ResourceManager.GetString("SaveFile_Heading", resourceCulture) ?? "SaveFile_Heading";
            }
        }
        
        public static string SaveFile_InvalidFileName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidFileName", resourceCulture) ?? "SaveFile_InvalidFileName";
            }
        }
        
        /// <summary>
        /// A format string with a placeholder for the file the caller names. With a missing entry,
        /// the returned key text carries no file name.
        /// </summary>
        public static string SaveFile_OverwriteFormat {
            get {
                return ResourceManager.GetString("SaveFile_OverwriteFormat", resourceCulture) ?? "SaveFile_OverwriteFormat";
            }
        }
        
        public static string SaveFile_OverwriteTitle {
            get {
                return ResourceManager.GetString("SaveFile_OverwriteTitle", resourceCulture) ?? "SaveFile_OverwriteTitle";
            }
        }
        
        public static string SaveFile_Subtitle {
            get {
                return ResourceManager.GetString("SaveFile_Subtitle", resourceCulture) ?? "SaveFile_Subtitle";
            }
        }
        
        public static string SaveFile_Title {
            get {
                return ResourceManager.GetString("SaveFile_Title", resourceCulture) ?? "SaveFile_Title";
            }
        }
        
        /// <summary>
        /// SelectAll and SelectNone are separate from DeselectAll above. The three keys are
        /// unrelated in resources even though their meanings overlap.
        /// </summary>
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture) ?? "SelectAll";
            }
        }
        
        public static string SelectNone {
            get {
                return ResourceManager.GetString("SelectNone", resourceCulture) ?? "SelectNone";
            }
        }
        
        public static string Shortcut_LibraryDescription {
            get {
                return ResourceManager.GetString("Shortcut_LibraryDescription", resourceCulture) ?? "Shortcut_LibraryDescription";
            }
        }
        
        /// <summary>
        /// A bare-word key among the single-word entries. Its fallback is "Skip" itself.
        /// </summary>
        public static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture) ?? "Skip";
            }
        }
        
        /// <summary>
        /// Startup texts go through the same ResourceManager as everything else. If the resources
        /// cannot be loaded at all, reading this property throws MissingManifestResourceException
        /// as well, so it cannot be used to report that failure.
        /// </summary>
        public static string Startup_ErrorFormat {
            get {
                return ResourceManager.GetString("Startup_ErrorFormat", resourceCulture) ?? "Startup_ErrorFormat";
            }
        }
        
        public static string Startup_ErrorTitle {
            get {
                return ResourceManager.GetString("Startup_ErrorTitle", resourceCulture) ?? "Startup_ErrorTitle";
            }
        }
        
        /// <summary>
        /// Start of the Status_ entries. Each read returns text for the current Culture, so a
        /// status read after a culture change appears in the new language.
        /// </summary>
        public static string Status_AddingItems {
            get {
                return ResourceManager.GetString("Status_AddingItems", resourceCulture) ?? "Status_AddingItems";
            }
        }
        
        public static string Status_Cancelled {
            get {
                return ResourceManager.GetString("Status_Cancelled", resourceCulture) ?? "Status_Cancelled";
            }
        }
        
        public static string Status_Cancelling {
            get {
                return ResourceManager.GetString("Status_Cancelling", resourceCulture) ?? "Status_Cancelling";
            }
        }
        
        public static string Status_CompletedFormat {
            get {
                return ResourceManager.GetString("Status_CompletedFormat", resourceCulture) ?? "Status_CompletedFormat";
            }
        }
        
        public static string Status_ConversionSummary {
            get {
                return ResourceManager.GetString("Status_ConversionSummary", resourceCulture) ?? "Status_ConversionSummary";
            }
        }
        
        /// <summary>
        /// Status_ConvertingFormatNowFormat, Status_ConvertingFormatPassFormat and
        /// Status_ConvertingToFormat are three format keys. Each keeps its placeholders raw until
        /// the caller formats it.
        /// </summary>
        public static string Status_ConvertingFormatNowFormat {
            get {
                return ResourceManager.GetString("Status_ConvertingFormatNowFormat", resourceCulture) ?? "Status_ConvertingFormatNowFormat";
            }
        }
        
        public static string Status_ConvertingFormatPassFormat {
            get {
                return ResourceManager.GetString("Status_ConvertingFormatPassFormat", resourceCulture) ?? "Status_ConvertingFormatPassFormat";
            }
        }
        
        public static string Status_ConvertingToFormat {
            get {
                return ResourceManager.GetString("Status_ConvertingToFormat", resourceCulture) ?? "Status_ConvertingToFormat";
            }
        }
        
        public static string Status_DropToAdd {
            get {
                return ResourceManager.GetString("Status_DropToAdd", resourceCulture) ?? "Status_DropToAdd";
            }
        }
        
        public static string Status_DroppedItems {
            get {
                return ResourceManager.GetString("Status_DroppedItems", resourceCulture) ?? "Status_DroppedItems";
            }
        }
        
        public static string Status_ExtractingMetadata {
            get {
                return ResourceManager.GetString("Status_ExtractingMetadata", resourceCulture) ?? "Status_ExtractingMetadata";
            }
        }
        
        public static string Status_Failed {
            get {
                return ResourceManager.GetString("Status_Failed", resourceCulture) ?? "Status_Failed";
            }
        }
        
        public static string Status_FileNotFound {
            get {
                return ResourceManager.GetString("Status_FileNotFound", resourceCulture) ?? "Status_FileNotFound";
            }
        }
        
        public static string Status_FilesOfFormat {
            get {
                return ResourceManager.GetString("Status_FilesOfFormat", resourceCulture) ?? "Status_FilesOfFormat";
            }
        }
        
        /// <summary>
        /// Status_HideCharts and Status_ShowCharts are separate keys. The getter toggles nothing.
        /// </summary>
        public static string Status_HideCharts {
            get {
                return ResourceManager.GetString("Status_HideCharts", resourceCulture) ?? "Status_HideCharts";
            }
        }
        
        public static string Status_LoadingDropped {
            get {
                return ResourceManager.GetString("Status_LoadingDropped", resourceCulture) ?? "Status_LoadingDropped";
            }
        }
        
        public static string Status_LoadingFile {
            get {
                return ResourceManager.GetString("Status_LoadingFile", resourceCulture) ?? "Status_LoadingFile";
            }
        }
        
        public static string Status_LoadingFiles {
            get {
                return ResourceManager.GetString("Status_LoadingFiles", resourceCulture) ?? "Status_LoadingFiles";
            }
        }
        
        public static string Status_NoMatching {
            get {
                return ResourceManager.GetString("Status_NoMatching", resourceCulture) ?? "Status_NoMatching";
            }
        }
        
        /// <summary>
        /// Status_NoWpdFound and Status_NoWpdInFolder are fixed messages. The getters scan nothing.
        /// </summary>
        public static string Status_NoWpdFound {
            get {
                return ResourceManager.GetString("Status_NoWpdFound", resourceCulture) ?? "Status_NoWpdFound";
            }
        }
        
        public static string Status_NoWpdInFolder {
            get {
                return ResourceManager.GetString("Status_NoWpdInFolder", resourceCulture) ?? "Status_NoWpdInFolder";
            }
        }
        
        public static string Status_PackingArchives {
            get {
                return ResourceManager.GetString("Status_PackingArchives", resourceCulture) ?? "Status_PackingArchives";
            }
        }
        
        public static string Status_PreparingFormatNowFormat {
            get {
                return ResourceManager.GetString("Status_PreparingFormatNowFormat", resourceCulture) ?? "Status_PreparingFormatNowFormat";
            }
        }
        
        public static string Status_PreviewPrefix {
            get {
                return ResourceManager.GetString("Status_PreviewPrefix", resourceCulture) ?? "Status_PreviewPrefix";
            }
        }
        
        public static string Status_ReadyNoNew {
            get {
                return ResourceManager.GetString("Status_ReadyNoNew", resourceCulture) ?? "Status_ReadyNoNew";
            }
        }
        
        public static string Status_ScanStopped {
            get {
                return ResourceManager.GetString("Status_ScanStopped", resourceCulture) ?? "Status_ScanStopped";
            }
        }
        
        public static string Status_Scanning {
            get {
                return ResourceManager.GetString("Status_Scanning", resourceCulture) ?? "Status_Scanning";
            }
        }
        
        public static string Status_ScanningDropped {
            get {
                return ResourceManager.GetString("Status_ScanningDropped", resourceCulture) ?? "Status_ScanningDropped";
            }
        }
        
        public static string Status_ScanningFolder {
            get {
                return ResourceManager.GetString("Status_ScanningFolder", resourceCulture) ?? "Status_ScanningFolder";
            }
        }
        
        public static string Status_ScanningForFiles {
            get {
                return ResourceManager.GetString("Status_ScanningForFiles", resourceCulture) ?? "Status_ScanningForFiles";
            }
        }
        
        /// <summary>
        /// A format string whose placeholder takes a path from the caller. A missing entry returns
        /// the key, which drops the path.
        /// </summary>
        public static string Status_ScanningPathFormat {
            get {
                return ResourceManager.GetString("Status_ScanningPathFormat", resourceCulture) ?? "Status_ScanningPathFormat";
            }
        }
        
        public static string Status_ScanningSubfolders {
            get {
                return ResourceManager.GetString("Status_ScanningSubfolders", resourceCulture) ?? "Status_ScanningSubfolders";
            }
        }
        
        public static string Status_SelectedFiles {
            get {
                return ResourceManager.GetString("Status_SelectedFiles", resourceCulture) ?? "Status_SelectedFiles";
            }
        }
        
        public static string Status_ShowCharts {
            get {
                return ResourceManager.GetString("Status_ShowCharts", resourceCulture) ?? "Status_ShowCharts";
            }
        }
        
        /// <summary>
        /// Status_SkippingFormatFormat and Status_StartingFormatsFormat are format keys. Each
        /// returns raw text for the caller to fill.
        /// </summary>
        public static string Status_SkippingFormatFormat {
            get {
                return ResourceManager.GetString("Status_SkippingFormatFormat", resourceCulture) ?? "Status_SkippingFormatFormat";
            }
        }
        
        public static string Status_Starting {
            get {
                return ResourceManager.GetString("Status_Starting", resourceCulture) ?? "Status_Starting";
            }
        }
        
        public static string Status_StartingFormatsFormat {
            get {
                return ResourceManager.GetString("Status_StartingFormatsFormat", resourceCulture) ?? "Status_StartingFormatsFormat";
            }
        }
        
        public static string Status_Stopping {
            get {
                return ResourceManager.GetString("Status_Stopping", resourceCulture) ?? "Status_Stopping";
            }
        }
        
        /// <summary>
        /// A fixed message. No limit is counted here.
        /// </summary>
        public static string Status_TrialLimitReached {
            get {
                return ResourceManager.GetString("Status_TrialLimitReached", resourceCulture) ?? "Status_TrialLimitReached";
            }
        }
        
        /// <summary>
        /// Submit differs from Review_Submit above. The two keys resolve separately.
        /// </summary>
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture) ?? "Submit";
            }
        }
        
        /// <summary>
        /// Start of the Watch_ entries. The getters start no watcher and read no folder.
        /// </summary>
        public static string Watch_DetectByContent {
            get {
                return ResourceManager.GetString("Watch_DetectByContent", resourceCulture) ?? "Watch_DetectByContent";
            }
        }
        
        /// <summary>
        /// A plural format paired with Watch_DetectedOne below, which has no Format suffix. The
        /// singular is fixed text, so only the plural is meant to take an argument.
        /// </summary>
        public static string Watch_DetectedManyFormat {
            get {
                return ResourceManager.GetString("Watch_DetectedManyFormat", resourceCulture) ?? "Watch_DetectedManyFormat";
            }
        }
        
        public static string Watch_DetectedOne {
            get {
                return ResourceManager.GetString("Watch_DetectedOne", resourceCulture) ?? "Watch_DetectedOne";
            }
        }
        
        public static string Watch_EpubTip {
            get {
                return ResourceManager.GetString("Watch_EpubTip", resourceCulture) ?? "Watch_EpubTip";
            }
        }
        
        public static string Watch_FolderToWatch {
            get {
                return ResourceManager.GetString("Watch_FolderToWatch", resourceCulture) ?? "Watch_FolderToWatch";
            }
        }
        
        public static string Watch_Heading {
            get {
                return ResourceManager.GetString("Watch_Heading", resourceCulture) ?? "Watch_Heading";
            }
        }
        
        /// <summary>
        /// Watch_InvalidPath and Watch_InvalidPathTitle are separate keys. No path is checked here.
        /// </summary>
        public static string Watch_InvalidPath {
            get {
                return ResourceManager.GetString("Watch_InvalidPath", resourceCulture) ?? "Watch_InvalidPath";
            }
        }
        
        public static string Watch_InvalidPathTitle {
            get {
                return ResourceManager.GetString("Watch_InvalidPathTitle", resourceCulture) ?? "Watch_InvalidPathTitle";
            }
        }
        
        /// <summary>
        /// The Watch_Log entries are read when a caller builds a log line. Text written before a
        /// Culture change keeps the language it had when it was read.
        /// </summary>
        public static string Watch_LogConvertedFormat {
            get {
                return ResourceManager.GetString("Watch_LogConvertedFormat", resourceCulture) ?? "Watch_LogConvertedFormat";
            }
        }
        
        public static string Watch_LogConvertingFormat {
            get {
                return ResourceManager.GetString("Watch_LogConvertingFormat", resourceCulture) ?? "Watch_LogConvertingFormat";
            }
        }
        
        public static string Watch_LogEngineMissing {
            get {
                return ResourceManager.GetString("Watch_LogEngineMissing", resourceCulture) ?? "Watch_LogEngineMissing";
            }
        }
        
        public static string Watch_LogErrorFormat {
            get {
                return ResourceManager.GetString("Watch_LogErrorFormat", resourceCulture) ?? "Watch_LogErrorFormat";
            }
        }
        
        /// <summary>
        /// A format string for exception text. The getter receives no exception, so the caller
        /// decides what detail fills the placeholder.
        /// </summary>
        public static string Watch_LogExceptionFormat {
            get {
                return ResourceManager.GetString("Watch_LogExceptionFormat", resourceCulture) ?? "Watch_LogExceptionFormat";
            }
        }
        
        public static string Watch_LogFailedFormat {
            get {
                return ResourceManager.GetString("Watch_LogFailedFormat", resourceCulture) ?? "Watch_LogFailedFormat";
            }
        }
        
        public static string Watch_LogReady {
            get {
                return ResourceManager.GetString("Watch_LogReady", resourceCulture) ?? "Watch_LogReady";
            }
        }
        
        public static string Watch_LogStartedFormat {
            get {
                return ResourceManager.GetString("Watch_LogStartedFormat", resourceCulture) ?? "Watch_LogStartedFormat";
            }
        }
        
        public static string Watch_LogStopped {
            get {
                return ResourceManager.GetString("Watch_LogStopped", resourceCulture) ?? "Watch_LogStopped";
            }
        }
        
        public static string Watch_LogTrialExpired {
            get {
                return ResourceManager.GetString("Watch_LogTrialExpired", resourceCulture) ?? "Watch_LogTrialExpired";
            }
        }
        
        public static string Watch_NotWatching {
            get {
                return ResourceManager.GetString("Watch_NotWatching", resourceCulture) ?? "Watch_NotWatching";
            }
        }
        
        public static string Watch_OutputFolderHint {
            get {
                return ResourceManager.GetString("Watch_OutputFolderHint", resourceCulture) ?? "Watch_OutputFolderHint";
            }
        }
        
        public static string Watch_OutputFormats {
            get {
                return ResourceManager.GetString("Watch_OutputFormats", resourceCulture) ?? "Watch_OutputFormats";
            }
        }
        
        /// <summary>
        /// Watch_OutputFormatsAllSelectedFormat and Watch_OutputFormatsSelectedFormat are two
        /// format keys. Which one is used depends on the caller, not on these getters.
        /// </summary>
        public static string Watch_OutputFormatsAllSelectedFormat {
            get {
                return ResourceManager.GetString("Watch_OutputFormatsAllSelectedFormat", resourceCulture) ?? "Watch_OutputFormatsAllSelectedFormat";
            }
        }
        
        public static string Watch_OutputFormatsSelectedFormat {
            get {
                return ResourceManager.GetString("Watch_OutputFormatsSelectedFormat", resourceCulture) ?? "Watch_OutputFormatsSelectedFormat";
            }
        }
        
        /// <summary>
        /// Watch_Start, Watch_Stop and Watch_StopWatching are three separate labels. A culture can
        /// translate some and leave others falling back to their keys.
        /// </summary>
        public static string Watch_Start {
            get {
                return ResourceManager.GetString("Watch_Start", resourceCulture) ?? "Watch_Start";
            }
        }
        
        public static string Watch_Stop {
            get {
                return ResourceManager.GetString("Watch_Stop", resourceCulture) ?? "Watch_Stop";
            }
        }
        
        public static string Watch_StopWatching {
            get {
                return ResourceManager.GetString("Watch_StopWatching", resourceCulture) ?? "Watch_StopWatching";
            }
        }
        
        public static string Watch_StoppedStatus {
            get {
                return ResourceManager.GetString("Watch_StoppedStatus", resourceCulture) ?? "Watch_StoppedStatus";
            }
        }
        
        public static string Watch_Title {
            get {
                return ResourceManager.GetString("Watch_Title", resourceCulture) ?? "Watch_Title";
            }
        }
        
        /// <summary>
        /// A fixed text with no error detail. The getter receives nothing to describe.
        /// </summary>
        public static string Watch_UnknownError {
            get {
                return ResourceManager.GetString("Watch_UnknownError", resourceCulture) ?? "Watch_UnknownError";
            }
        }
        
        /// <summary>
        /// A format string whose placeholder the caller fills. A missing entry returns
        /// "Watch_WatchingFormat" and drops the argument.
        /// </summary>
        public static string Watch_WatchingFormat {
            get {
                return ResourceManager.GetString("Watch_WatchingFormat", resourceCulture) ?? "Watch_WatchingFormat";
            }
        }
        
        /// <summary>
        /// The last property, a bare-word key. Like Accept and No, its fallback "Yes" reads as real
        /// text, so a gap in a translation stays hard to see.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture) ?? "Yes";
            }
        }
    }
}
