/*
 * Checks the program's localized strings and those of the preview and purchasing libraries. Every
 * property must have a resource entry, and format strings must take the arguments their
 * placeholders ask for. Each of twelve translations must hold every English entry with the same
 * placeholders and the same leading and trailing spaces. The last test also checks which culture
 * each library's strings follow.
 */
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using QuattroProConverter.App.Localization;
using Xunit;
using PreviewStrings = PmdConverter.Preview.Localization.Strings;
using PurchasingStrings = PmdConverter.Purchasing.Localization.Strings;

namespace QuattroProConverter.Tests.Localization;

public sealed class StringsTests
{
    // Keys ending in "Format" that are not composite formats: .NET date patterns and plain labels.
    private static readonly HashSet<string> NotComposite =
        ["History_DateTimeFormat", "Main_MonthYearFormat", "Main_TokenFormat", "Charts_SizeByFormat", "Msg_NoFormat", "Quick_OutputFormat"];

    /// <summary>
    /// Reads every public static string property of Strings under the invariant culture, then
    /// restores the previous culture in finally so later tests are not affected.
    /// </summary>
    private static Dictionary<string, string> ReadAll()
    {
        var previous = Strings.Culture;
        Strings.Culture = CultureInfo.InvariantCulture;
        try
        {
            return typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string))
                .ToDictionary(p => p.Name, p => (string)p.GetValue(null)!);
        }
        finally { Strings.Culture = previous; }
    }

    [Fact]
    public void Every_property_reads_its_text_from_the_embedded_resource()
    {
        var all = ReadAll();
        // The count pins the set of properties, so adding or removing one means updating it.
        Assert.Equal(692, all.Count);
        // A missing entry makes the property fall back to its key; words such as "OK" equal their
        // key, so the resource set itself is asked whether it holds each entry.
        var set = Strings.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true)!;
        Assert.Empty(all.Where(kv => string.IsNullOrEmpty(set.GetString(kv.Key)) || set.GetString(kv.Key) != kv.Value).Select(kv => kv.Key));
        // A value equal to its own key that holds an underscore is a key shown in place of text.
        Assert.Empty(all.Where(kv => kv.Value == kv.Key && kv.Key.Contains('_')).Select(kv => kv.Key));
        Assert.Equal("Quattro Pro Converter", all["About_ProductName"]);
    }

    [Fact]
    public void Every_format_value_formats_with_the_arguments_its_placeholders_ask_for()
    {
        var bad = new List<string>();
        foreach (var (key, value) in ReadAll().Where(kv => kv.Key.EndsWith("Format") && !NotComposite.Contains(kv.Key)))
        {
            // Escaped braces are removed first so '{{0}}' is not taken for a placeholder. The
            // indexes are the numbers right after each remaining '{'.
            var indexes = Regex.Matches(value.Replace("{{", "").Replace("}}", ""), @"\{(\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            if (indexes.Count == 0) { bad.Add(key + ": no placeholder"); continue; }
            // One argument is built per index up to the highest. For '{0} of {2}' the indexes are
            // 0 and 2, giving three arguments 7, 14 and 21 and the text '7 of 21'.
            var args = Enumerable.Range(1, indexes.Max() + 1).Select(i => (object)(i * 7)).ToArray();
            // A brace left in the result, or a FormatException, is recorded rather than thrown, so
            // one run lists every bad key.
            try { Assert.DoesNotContain("{", string.Format(CultureInfo.InvariantCulture, value, args)); }
            catch (Exception e) { bad.Add(key + ": " + e.Message); }
        }
        Assert.Empty(bad);
    }

    [Fact]
    public void Every_culture_of_the_program_and_its_two_libraries_holds_every_text_with_the_English_placeholders_and_edge_spaces()
    {
        string[] cultures = ["da", "nl", "fi", "fr", "de", "it", "ja", "ko", "nb", "pt", "es", "sv"];
        // Placeholders keeps each '{n...}' token with its format part and sorts them, so
        // translations may reorder placeholders but not change them.
        static string Placeholders(string s) => string.Join(" ", Regex.Matches(s, @"\{\d+[^}]*\}").Select(m => m.Value).Order());
        // Edges joins the leading and trailing whitespace around '|', so '  Hi ' gives '  | '.
        static string Edges(string s) => s[..(s.Length - s.TrimStart().Length)] + "|" + s[s.TrimEnd().Length..];
        var bad = new List<string>();
        foreach (var manager in new[] { Strings.ResourceManager, PurchasingStrings.ResourceManager, PreviewStrings.ResourceManager })
        {
            var english = manager.GetResourceSet(CultureInfo.InvariantCulture, true, false)!;
            foreach (var culture in cultures)
            {
                // Parents are not tried, so a culture without its own resources yields null rather
                // than the English text, and every entry is then reported for it.
                var set = manager.GetResourceSet(CultureInfo.GetCultureInfo(culture), true, false);
                foreach (DictionaryEntry entry in english)
                {
                    var (en, text) = ((string)entry.Value!, set?.GetString((string)entry.Key));
                    // A blank translation counts as missing.
                    if (string.IsNullOrWhiteSpace(text) || Placeholders(text) != Placeholders(en) || Edges(text) != Edges(en))
                        bad.Add($"{manager.BaseName} {culture} {entry.Key}");
                }
            }
        }
        Assert.Empty(bad);

        // The host's UI culture picks the language; the purchasing library's own Culture, when set, wins.
        var previous = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("fr");
            Assert.Equal(PreviewStrings.ResourceManager.GetString("OpenOutputFolder", CultureInfo.GetCultureInfo("fr")), PreviewStrings.OpenOutputFolder);
            // Setting the purchasing library's Culture to German overrides the French UI culture
            // for that library only.
            PurchasingStrings.Culture = CultureInfo.GetCultureInfo("de");
            Assert.Equal(PurchasingStrings.ResourceManager.GetString("BuyLicense", CultureInfo.GetCultureInfo("de")), PurchasingStrings.BuyLicense);
            // The German text must differ from the English one, or the check above would pass
            // without the override.
            Assert.NotEqual(PurchasingStrings.ResourceManager.GetString("BuyLicense", CultureInfo.InvariantCulture), PurchasingStrings.BuyLicense);
        }
        finally
        {
            // Culture goes back to null so the purchasing strings follow the UI culture again in
            // later tests.
            PurchasingStrings.Culture = null;
            CultureInfo.CurrentUICulture = previous;
        }
    }
}
