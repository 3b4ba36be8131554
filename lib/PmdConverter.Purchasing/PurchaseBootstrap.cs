using System.Diagnostics.CodeAnalysis;

namespace PmdConverter.Purchasing;

public static partial class PurchaseBootstrap
{
    /// <summary>The application's host; null before <see cref="Configure"/>.</summary>
    public static IPurchaseHost? Host { get; private set; }

    /// <summary>Sets the host and options every purchase flow uses.</summary>
    [MemberNotNull(nameof(Host), nameof(Options))]
    public static void Configure(IPurchaseHost host, PurchaseProductOptions options)
    {
        ArgumentNullException.ThrowIfNull(host);
        ArgumentNullException.ThrowIfNull(options);
        Host = host;
        SetOptions(options);
    }
}
