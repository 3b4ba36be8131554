namespace QuattroProConverter.App.Views;

/// <summary>Whether the program shows its dark theme, from the saved preference.</summary>
public static class ThemePreference
{
    public static bool ResolveIsDarkMode() => Settings.Default.DarkMode;
}
