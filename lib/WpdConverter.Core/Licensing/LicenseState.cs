namespace WpdConverter.Core.Licensing;

/// <summary>Whether the product is licensed, in its trial, or past the trial's file limit.</summary>
public enum LicenseState
{
    Licensed,
    Trial,
    TrialExpired,
}

/// <summary>A licence manager's state and, during the trial, the files still allowed.</summary>
public sealed record LicenseStatus(LicenseState State, int TrialFilesRemaining);

/// <summary>Outcome of an activation attempt; <see cref="Message"/> says why it failed.</summary>
public sealed record LicenseActivationResult(bool Success, string? Message);

/// <summary>How many files of a conversion pass count against the trial.</summary>
public static class TrialPassAccounting
{
    /// <summary>
    /// A trial run is charged once per user file: the successes of its first pass. Later passes
    /// (other formats of the same files) and licensed runs charge nothing.
    /// </summary>
    public static int FilesToRecord(bool isTrial, bool isFirstPass, int successCount) =>
        isTrial && isFirstPass ? Math.Max(0, successCount) : 0;
}
