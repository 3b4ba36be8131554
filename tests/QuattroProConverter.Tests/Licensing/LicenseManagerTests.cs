/*
 * Tests the licence manager's trial counting, the remote trial limit, the charging of trial passes
 * and key activation against a local site server. Each step builds a fresh manager over the same
 * test product. Counts that carry over between managers therefore show they are kept in the
 * product's storage, which disposing TestProduct removes.
 */
using SiteServer;
using WpdConverter.Core.Licensing;
using Xunit;

namespace QuattroProConverter.Tests.Licensing;

public sealed class LicenseManagerTests : IDisposable
{
    private readonly TestProduct _test = new();

    // Only the activation test asks a server, the stand-in; the default address is never called.
    private LicenseManager NewManager(string serverBaseUrl = "https://spreadsheet-tools.example") =>
        new(_test.Product, _test.Product.LicensePrefix, _test.Product.TrialFileLimit, serverBaseUrl);

    public void Dispose() => _test.Dispose();

    [Fact]
    public void Trial_counts_down_to_expired_across_managers()
    {
        // A fresh product starts with three trial files left.
        Assert.Equal(new LicenseStatus(LicenseState.Trial, 3), NewManager().GetStatus());

        // Using 2 leaves 1. One more reaches 0, and the state turns to TrialExpired.
        NewManager().RecordConversions(2);
        Assert.Equal(new LicenseStatus(LicenseState.Trial, 1), NewManager().GetStatus());

        NewManager().RecordConversions(1);
        Assert.Equal(new LicenseStatus(LicenseState.TrialExpired, 0), NewManager().GetStatus());
    }

    [Fact]
    public void Remote_trial_limit_replaces_the_products_and_non_positive_is_ignored()
    {
        var manager = NewManager();
        manager.RecordConversions(3);
        // 10 replaces the product's limit while 0 is ignored, so 10 minus the 3 already used
        // leaves 7.
        manager.ApplyRemoteTrialFileLimit(10);
        manager.ApplyRemoteTrialFileLimit(0);

        Assert.Equal(10, manager.TrialFileLimit);
        Assert.Equal(new LicenseStatus(LicenseState.Trial, 7), manager.GetStatus());
    }

    /// <summary>
    /// Only the first pass of a trial run records its successes. Any other case, or zero successes,
    /// records nothing.
    /// </summary>
    [Theory]
    [InlineData(true, true, 4, 4)]
    [InlineData(true, false, 4, 0)]
    [InlineData(false, true, 4, 0)]
    [InlineData(true, true, 0, 0)]
    public void Only_the_first_pass_of_a_trial_run_is_charged(bool isTrial, bool isFirstPass, int successCount, int expected) =>
        Assert.Equal(expected, TrialPassAccounting.FilesToRecord(isTrial: isTrial, isFirstPass: isFirstPass, successCount: successCount));

    [Fact]
    public async Task Keys_are_refused_locally_when_malformed_and_by_the_server_when_well_formed()
    {
        await using var site = await SiteHost.StartAsync();
        var manager = NewManager(site.BaseUrl);

        // Wrong prefix, too short, the Plus prefix, empty: refused before any request.
        foreach (var malformed in new[] { "ABCD-1234-5678-9012", "QPRO-1234-5678", "QPRP-1234-5678-9012", "" })
            Assert.Equal(new LicenseActivationResult(false, "The key is not a licence key of this product."), manager.Activate(malformed));

        // Lowercase letters and a space as separator pass the local check, so this key reaches the
        // server, which refuses it.
        var refused = manager.Activate("qpro-1234 abcd-5678");
        Assert.False(refused.Success);
        Assert.Contains("stand-in", refused.Message);

        // A refused key leaves no licence behind, neither in this manager nor in a new one reading
        // the same storage.
        Assert.False(manager.IsLicensed);
        Assert.Equal(LicenseState.Trial, NewManager(site.BaseUrl).GetStatus().State);
    }
}
