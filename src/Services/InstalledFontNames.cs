/*
 * Lists the installed font family names once, on the first read of All, with case-insensitive
 * duplicates removed and the rest sorted case-insensitively; later reads reuse that list.
 */
using System.Windows.Media;

namespace QuattroProConverter.App.Services;

/// <summary>Sorted list of installed font family names.</summary>
public static class InstalledFontNames
{
    private static readonly Lazy<IReadOnlyList<string>> Cached =
        new(Load);

    public static IReadOnlyList<string> All => Cached.Value;

    private static IReadOnlyList<string> Load()
    {
        return Fonts.SystemFontFamilies
            .Select(family => family.Source)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
            .ToList();
    }
}
