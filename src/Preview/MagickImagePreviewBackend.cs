/*
 * Recognizes image files by extension and locates a magick.exe executable for the preview service,
 * probing once per instance. The search walks bundled folders next to the app, ancestor
 * directories and PATH entries in a fixed order, and the first existing file wins. The outcome,
 * including a failed search, is cached in two fields that FindMagickPath reads on later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PmdConverter.Preview.Abstractions;

namespace QuattroProConverter.App.Preview;

/// <summary>
/// App-side preview backend for the shared preview service: recognizes image-format
/// extensions and resolves the ImageMagick executable once, caching the result.
/// </summary>
public sealed class MagickImagePreviewBackend : IImagePreviewBackend
{
    private static readonly string[] ImageExtensions =
    {
        ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff", ".webp", ".heic", ".heif", ".avif",
    };

    private string? _cachedMagickPath;
    /// <summary>
    /// Kept separately from the path so that a search that found nothing is also remembered and is
    /// not repeated.
    /// </summary>
    private bool _resolved;

    /// <summary>
    /// Only the extension is checked, case-insensitively, so "scan.TIFF" counts as an image and a
    /// name without an extension does not.
    /// </summary>
    public bool IsImage(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return false;
        }

        var ext = Path.GetExtension(path);
        if (string.IsNullOrEmpty(ext))
        {
            return false;
        }

        foreach (var imageExt in ImageExtensions)
        {
            if (string.Equals(ext, imageExt, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    public string? FindMagickPath()
    {
        if (_resolved)
        {
            return _cachedMagickPath;
        }

        _cachedMagickPath = ResolveMagickPath();
        _resolved = true;
        return _cachedMagickPath;
    }

    /// <summary>
    /// Candidates are produced lazily, so probing stops at the first existing file; a candidate
    /// whose check throws is skipped and the next one is tried.
    /// </summary>
    private static string? ResolveMagickPath()
    {
        foreach (var candidate in EnumerateMagickCandidates())
        {
            try
            {
                if (File.Exists(candidate))
                {
                    return Path.GetFullPath(candidate);
                }
            }
            catch
            {
            }
        }

        return null;
    }

    private static IEnumerable<string> EnumerateMagickCandidates()
    {
        // Order is bundled x64 then x86 under the app folder, then up to eight directories
        // starting at the app folder and climbing parents, then each PATH entry.
        var baseDir = AppContext.BaseDirectory;

        yield return Path.Combine(baseDir, "ImageMagick", "x64", "magick.exe");
        yield return Path.Combine(baseDir, "ImageMagick", "x86", "magick.exe");

        DirectoryInfo? dir;
        try
        {
            dir = new DirectoryInfo(baseDir);
        }
        catch
        {
            dir = null;
        }

        // Depth 0 is the base directory itself, so its x64 candidate is yielded again here; the
        // loop ends early when the root's parent is null.
        for (var depth = 0; depth < 8 && dir != null; depth++)
        {
            yield return Path.Combine(dir.FullName, "ImageMagick", "x64", "magick.exe");
            yield return Path.Combine(
                dir.FullName,
                "HEIC",
                "HEICConverter",
                "Assets",
                "ImageMagick-7.1.2-32-portable-Q16-HDRI-x64",
                "magick.exe");
            dir = dir.Parent;
        }

        var path = Environment.GetEnvironmentVariable("PATH") ?? "";
        // Blank PATH segments, such as the one between two adjacent separators, are skipped so no
        // bare "magick.exe" relative path is tried.
        foreach (var entry in path.Split(Path.PathSeparator))
        {
            if (string.IsNullOrWhiteSpace(entry))
            {
                continue;
            }

            yield return Path.Combine(entry, "magick.exe");
        }
    }
}
