using System.Net.Http.Json;
using System.Text.Json;
using WpdConverter.Core.Conversion;
using WpdConverter.Core.Localization;
using WpdConverter.Core.Services;

namespace WpdConverter.Core.Licensing;

/// <summary>
/// One licence of a product (standard or Plus, told apart by key prefix) and, when it has a trial,
/// the trial's file count. Both persist in the product's storage folder. A key is only stored after
/// the licence server accepts it; nothing here makes or accepts a key by itself.
/// </summary>
public sealed class LicenseManager
{
    /// <summary>Characters after the prefix: three groups of four, as in "PREF-1234-ABCD-5678".</summary>
    private const int KeyBodyLength = 12;

    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(20) };

    private readonly ProductConfiguration _product;
    private readonly string _serverBaseUrl;
    private readonly string _statePath;
    private readonly object _lock = new();
    private StoredLicense _stored;

    /// <param name="product">Product whose storage folder keeps the licence and trial count.</param>
    /// <param name="licensePrefix">Leading letters of this licence's keys.</param>
    /// <param name="trialFileLimit">Files the trial allows; 0 for a licence without a trial.</param>
    /// <param name="serverBaseUrl">Site address; activation posts to {serverBaseUrl}/api/license/activate.</param>
    public LicenseManager(ProductConfiguration product, string licensePrefix, int trialFileLimit, string serverBaseUrl)
    {
        _product = product;
        LicensePrefix = licensePrefix.ToUpperInvariant();
        TrialFileLimit = trialFileLimit;
        _serverBaseUrl = serverBaseUrl.TrimEnd('/');
        _statePath = Path.Combine(product.StorageDirectory, $"license-{LicensePrefix.ToLowerInvariant()}.json");
        _stored = JsonStore.Read<StoredLicense>(_statePath) ?? new StoredLicense();
    }

    public string LicensePrefix { get; }

    /// <summary>Files the trial allows in total; the product's value until the site sends its own.</summary>
    public int TrialFileLimit { get; private set; }

    /// <summary>True once the licence server has accepted a key with this manager's prefix.</summary>
    public bool IsLicensed
    {
        get
        {
            lock (_lock)
                return IsWellFormed(_stored.LicenseKey);
        }
    }

    public LicenseStatus GetStatus()
    {
        if (IsLicensed)
            return new LicenseStatus(LicenseState.Licensed, 0);
        int remaining;
        lock (_lock)
            remaining = Math.Max(0, TrialFileLimit - _stored.TrialFilesUsed);
        return new LicenseStatus(remaining > 0 ? LicenseState.Trial : LicenseState.TrialExpired, remaining);
    }

    /// <summary>Replaces the trial limit with the site's; zero or less is ignored.</summary>
    public void ApplyRemoteTrialFileLimit(int limit)
    {
        if (limit > 0)
            TrialFileLimit = limit;
    }

    /// <summary>Charges converted files to the trial; nothing is charged once licensed.</summary>
    public void RecordConversions(int count)
    {
        if (count <= 0 || IsLicensed)
            return;
        lock (_lock)
        {
            _stored.TrialFilesUsed += count;
            JsonStore.Write(_statePath, _stored);
        }
    }

    /// <summary>
    /// Checks the key's shape (prefix and length, ignoring dashes, spaces and case), then asks the
    /// licence server. Only the server's yes stores the key.
    /// </summary>
    public LicenseActivationResult Activate(string licenseKey)
    {
        var key = new string((licenseKey ?? "").Where(c => c != '-' && !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
        if (!IsWellFormed(key))
            return new LicenseActivationResult(false, CoreMessages.LicenseKeyMalformed);

        LicenseActivationResult answer;
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, _serverBaseUrl + "/api/license/activate")
            {
                Content = JsonContent.Create(new { licenseKey = key, product = _product.StorageBaseName }),
            };
            using var response = Http.Send(request);
            response.EnsureSuccessStatusCode();
            using var body = response.Content.ReadAsStream();
            var reply = JsonSerializer.Deserialize<ActivationReply>(body, JsonSerializerOptions.Web);
            answer = new LicenseActivationResult(reply?.Success == true, reply?.Message);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException or NotSupportedException)
        {
            return new LicenseActivationResult(false, CoreMessages.LicenseServerUnreachable(ex.Message));
        }

        if (answer.Success)
        {
            lock (_lock)
            {
                _stored.LicenseKey = key;
                JsonStore.Write(_statePath, _stored);
            }
        }
        return answer;
    }

    private bool IsWellFormed(string? key) =>
        key is not null
        && key.Length == LicensePrefix.Length + KeyBodyLength
        && key.StartsWith(LicensePrefix, StringComparison.Ordinal)
        && key.All(char.IsAsciiLetterOrDigit);

    private sealed class StoredLicense
    {
        public int TrialFilesUsed { get; set; }
        public string? LicenseKey { get; set; }
    }

    private sealed record ActivationReply(bool Success, string? Message);
}
