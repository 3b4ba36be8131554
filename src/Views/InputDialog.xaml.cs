/*
 * Single-line text prompt; the entered text is read through InputText after ShowDialog returns
 * true.
 */
using System.Windows;

namespace QuattroProConverter.App.Views;

/// <summary>Asks for one line of text; <see cref="InputText"/> holds it after OK.</summary>
public partial class InputDialog : Window
{
    public InputDialog(string title, string prompt, string defaultText)
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        Title = title;
        PromptText.Text = prompt;
        InputBox.Text = defaultText;
        // Select-all runs once the dialog has loaded, so typing replaces the default text at once.
        Loaded += (_, _) =>
        {
            InputBox.Focus();
            InputBox.SelectAll();
        };
    }

    public string InputText => InputBox.Text;

    private void Ok_Click(object sender, RoutedEventArgs e) => DialogResult = true;
}
