/*
 * Keeps a Start menu shortcut that opens the app with the library argument present only while the
 * user is entitled to Plus. Sync creates or deletes the shortcut under the per-user Programs
 * folder. Creation drives the WScript.Shell COM object through late-bound reflection calls, and
 * any failure leaves things as they were without an error.
 */
using System;
using System.IO;
using QuattroProConverter.App.Localization;

namespace QuattroProConverter.App.Purchasing;

/// <summary>Start menu shortcut to the Conversion Library (Plus-only).</summary>
internal static class LibraryStartMenuShortcut
{
    public const string Arguments = "--library";

    private const string FolderName = "Quattro Pro Converter";
    private const string ShortcutName = "Conversion Library.lnk";

    /// <summary>
    /// Every exception is swallowed, so a missing COM class or a locked file never reaches the
    /// caller.
    /// </summary>
    public static void Sync(bool plusEntitled)
    {
        try
        {
            if (plusEntitled)
                Create();
            else
                Remove();
        }
        catch { }
    }

    private static string GetShortcutPath() =>
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Programs),
            FolderName,
            ShortcutName);

    private static void Create()
    {
        var processPath = Environment.ProcessPath;
        // Without a real executable path, there is no target to point the shortcut at, so nothing
        // is created.
        if (string.IsNullOrWhiteSpace(processPath) || !File.Exists(processPath)) return;

        var linkPath = GetShortcutPath();
        var dir = Path.GetDirectoryName(linkPath);
        if (!string.IsNullOrWhiteSpace(dir))
            Directory.CreateDirectory(dir);

        // The shell object is created from its ProgID at runtime, so no COM interop reference is
        // needed; a missing registration simply ends creation.
        var shellType = Type.GetTypeFromProgID("WScript.Shell");
        if (shellType == null) return;

        var shell = Activator.CreateInstance(shellType);
        if (shell == null) return;

        var shortcut = shellType.InvokeMember(
            "CreateShortcut",
            System.Reflection.BindingFlags.InvokeMethod,
            null,
            shell,
            new object[] { linkPath });
        if (shortcut == null) return;

        var shortcutType = shortcut.GetType();
        Set(shortcutType, shortcut, "TargetPath", processPath);
        Set(shortcutType, shortcut, "Arguments", Arguments);
        Set(shortcutType, shortcut, "WorkingDirectory", Path.GetDirectoryName(processPath) ?? "");
        // A WindowStyle of 1 opens the app in a normal window.
        Set(shortcutType, shortcut, "WindowStyle", 1);
        Set(shortcutType, shortcut, "Description", Strings.Shortcut_LibraryDescription);
        // The ",0" suffix selects the first icon resource in the executable.
        Set(shortcutType, shortcut, "IconLocation", processPath + ",0");
        // Nothing is written to disk until Save is invoked; if a setter before it throws, no
        // shortcut file is created.
        shortcutType.InvokeMember("Save", System.Reflection.BindingFlags.InvokeMethod, null, shortcut, null);
    }

    private static void Remove()
    {
        var path = GetShortcutPath();
        if (File.Exists(path))
            File.Delete(path);
    }

    /// <summary>
    /// Wraps the single value in an argument array as InvokeMember requires for a property set.
    /// </summary>
    private static void Set(Type type, object target, string property, object value) =>
        type.InvokeMember(property, System.Reflection.BindingFlags.SetProperty, null, target, new[] { value });
}
