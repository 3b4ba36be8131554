using System.Windows;

namespace QuattroProConverter.App.Views;

/// <summary>The little surprise behind a click on the main window's logo.</summary>
public partial class EasterEggWindow : Window
{
    public EasterEggWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);
    }
}
