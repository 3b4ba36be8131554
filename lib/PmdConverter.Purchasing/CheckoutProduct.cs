namespace PmdConverter.Purchasing;

/// <summary>What a checkout sells.</summary>
public enum CheckoutProduct
{
    /// <summary>The standard licence.</summary>
    Standard,

    /// <summary>Plus for someone who already holds the standard licence.</summary>
    PlusAddon,

    /// <summary>Standard and Plus together.</summary>
    PlusBundle,
}
