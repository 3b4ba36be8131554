using System.Windows;
using PmdConverter.Preview.Views;

namespace PmdConverter.Preview;

public static partial class ConversionLibraryHost
{
    /// <summary>Shows the completion window for a finished batch; true when closed with its Close button.</summary>
    public static bool? ShowCompletion(Window owner, ConversionCompleteSummary summary, ConversionCompleteHostActions actions) =>
        new CompletionWindow(owner, summary, actions).ShowDialog();

    /// <summary>Shows the library window for a folder (modal; <paramref name="owner"/> may be null at a library-only start).</summary>
    public static void OpenLibrary(Window? owner, string folderPath) =>
        new LibraryWindow(owner, NormalizeFolder(folderPath)).ShowDialog();
}
