/*
 * Stores whether the purchase and activation area on the main page is collapsed, as a per-user
 * registry value under the product's storage key. IsCollapsed reads the registry once and caches
 * the result, while writes update the cache and the registry together. The derived flags allow
 * hiding only for users with the standard license who lack Plus.
 */
using System;
using Microsoft.Win32;

namespace QuattroProConverter.App.Purchasing;

/// <summary>Per-user collapse state for purchase/activation chrome on the Main page.</summary>
internal static class PurchaseChromeSettings
{
    public const string ValueName = "PurchaseChromeCollapsed";

    /// <summary>
    /// Null until the first read or write; afterwards the getter no longer reads the registry.
    /// </summary>
    private static bool? _cached;

    public static bool IsCollapsed
    {
        get
        {
            if (_cached.HasValue) return _cached.Value;
            _cached = Read();
            return _cached.Value;
        }
        set
        {
            // The cache is updated before the write, so the new value holds for this process even
            // when the registry write fails.
            _cached = value;
            Write(value);
        }
    }

    /// <summary>
    /// True only with the standard entitlement and without Plus, so other users never get the
    /// collapsed view.
    /// </summary>
    public static bool CanCollapse =>
        App.HasStandardEntitlement && !App.HasPlusEntitlement;

    public static bool ShouldHideUnentitledMarketing =>
        CanCollapse && IsCollapsed;

    private static string KeyPath => "SOFTWARE\\" + App.Product.StorageBaseName;

    /// <summary>
    /// A missing key or value, an unexpected type or any exception all read as not collapsed; a
    /// DWORD counts as collapsed when it is nonzero, and a string only when it is "1" or "true" in
    /// any case.
    /// </summary>
    private static bool Read()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(KeyPath);
            var raw = key?.GetValue(ValueName);
            return raw switch
            {
                int i => i != 0,
                string s => s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase),
                _ => false,
            };
        }
        catch
        {
            return false;
        }
    }

    private static void Write(bool collapsed)
    {
        try
        {
            using var key = Registry.CurrentUser.CreateSubKey(KeyPath);
            // Always stored as a DWORD of 1 or 0, which the integer branch of Read understands.
            key?.SetValue(ValueName, collapsed ? 1 : 0, RegistryValueKind.DWord);
        }
        catch
        {
        }
    }
}
