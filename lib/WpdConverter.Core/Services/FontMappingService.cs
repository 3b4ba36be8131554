using WpdConverter.Core.Conversion;

namespace WpdConverter.Core.Services;

/// <summary>A font the source names and the font to use in its place.</summary>
public sealed class FontMappingEntry
{
    public string SourceFont { get; set; } = "";
    public string TargetFont { get; set; } = "";
}

/// <summary>Font mappings, kept in font_mappings.json under the product's storage folder.</summary>
public static class FontMappingService
{
    public static IEnumerable<FontMappingEntry> Load(ProductConfiguration product) =>
        JsonStore.Read<List<FontMappingEntry>>(PathOf(product)) ?? new();

    /// <summary>Replaces the stored mappings with these.</summary>
    public static void Save(ProductConfiguration product, IEnumerable<FontMappingEntry> mappings) =>
        JsonStore.Write(PathOf(product), mappings.ToList());

    private static string PathOf(ProductConfiguration product) => Path.Combine(product.StorageDirectory, "font_mappings.json");
}
