// Stand-in for the product's web services: serves the site's API on a local address for manual runs.
// Usage: dotnet run --project stubs/SiteServer -- --urls http://127.0.0.1:5080 [--data <folder>]
namespace SiteServer;

/// <summary>Runs the site stand-in until stopped; data (settings, feedback, reviews) in --data or site-data beside the program (under bin/).</summary>
public static class Program
{
    public static async Task Main(string[] args)
    {
        var dataIndex = Array.IndexOf(args, "--data");
        var dataDirectory = dataIndex >= 0 && dataIndex + 1 < args.Length
            ? args[dataIndex + 1]
            : Path.Combine(AppContext.BaseDirectory, "site-data");
        var builder = WebApplication.CreateSlimBuilder(args);
        var app = builder.Build();
        SiteRoutes.Map(app, dataDirectory);
        Console.WriteLine($"Site stand-in; data in {Path.GetFullPath(dataDirectory)}");
        await app.RunAsync();
    }
}
