using WpdConverter.Core.Conversion;

namespace WpdConverter.Core.Services;

/// <summary>The lifetime count of successful format jobs, in lifetime_stats.json under the product's storage folder.</summary>
public static class ConversionLifetimeStats
{
    private static readonly object Lock = new();

    public static long GetSuccessfulFormatJobs(ProductConfiguration product)
    {
        lock (Lock)
            return JsonStore.Read<Stats>(PathOf(product))?.SuccessfulFormatJobs ?? 0;
    }

    public static void AddSuccessfulFormatJobs(ProductConfiguration product, int successCount)
    {
        if (successCount <= 0)
            return;
        lock (Lock)
        {
            var stats = JsonStore.Read<Stats>(PathOf(product)) ?? new Stats();
            stats.SuccessfulFormatJobs += successCount;
            JsonStore.Write(PathOf(product), stats);
        }
    }

    private static string PathOf(ProductConfiguration product) => Path.Combine(product.StorageDirectory, "lifetime_stats.json");

    private sealed class Stats
    {
        public long SuccessfulFormatJobs { get; set; }
    }
}
