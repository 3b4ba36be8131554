namespace PmdConverter.Purchasing;

/// <summary>The host's answer to a licence key the checkout brought back.</summary>
public sealed class PurchaseActivationResult(bool success, string? message)
{
    public bool Success { get; } = success;

    /// <summary>Why the key was refused; null on success.</summary>
    public string? Message { get; } = message;
}
