using WpdConverter.Core.Conversion;
using WpdConverter.Core.Models;

namespace WpdConverter.Core.Services;

/// <summary>Named presets, kept in presets.json under the product's storage folder.</summary>
public static class PresetManager
{
    private static readonly object Lock = new();

    public static IEnumerable<ConversionPreset> GetAll(ProductConfiguration product)
    {
        lock (Lock)
            return Load(product);
    }

    /// <summary>The preset of that name (case-insensitive), or null.</summary>
    public static ConversionPreset? GetByName(string name, ProductConfiguration product) =>
        GetAll(product).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>Adds the preset, replacing one of the same name in its place.</summary>
    public static void Save(ConversionPreset preset, ProductConfiguration product)
    {
        lock (Lock)
        {
            var presets = Load(product);
            var index = presets.FindIndex(p => string.Equals(p.Name, preset.Name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
                presets[index] = preset;
            else
                presets.Add(preset);
            JsonStore.Write(PathOf(product), presets);
        }
    }

    public static void Delete(string name, ProductConfiguration product)
    {
        lock (Lock)
        {
            var presets = Load(product);
            if (presets.RemoveAll(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) > 0)
                JsonStore.Write(PathOf(product), presets);
        }
    }

    private static List<ConversionPreset> Load(ProductConfiguration product) =>
        JsonStore.Read<List<ConversionPreset>>(PathOf(product)) ?? new();

    private static string PathOf(ProductConfiguration product) => Path.Combine(product.StorageDirectory, "presets.json");
}
