/*
 * Code-behind for a license activation dialog with two key fields, one for the standard license
 * and one for the Plus license. Each field gets the same input pipeline: a key filter, a paste
 * handler that merges cleaned clipboard text at the caret, and a TextChanged formatter that
 * uppercases the key and groups it behind a prefix. The two Activate handlers pass the field text
 * to the matching license manager, notify the app, and redraw the status area. The dialog result
 * is true when a key was activated or is already present, or when the user continues an active
 * trial.
 */
using System.Windows;
using System.Windows.Input;
using QuattroProConverter.App.Localization;
using WpdConverter.Core.Licensing;

namespace QuattroProConverter.App.Views;

public partial class LicenseWindow : Window
{
    /// <summary>
    /// Reentrancy guard: FormatKeyBox assigns box.Text, which raises TextChanged again, so the
    /// nested call returns at once instead of reformatting its own output.
    /// </summary>
    private bool _isFormatting;
    /// <summary>
    /// Set by either successful activation and read by Done_Click, so the dialog reports success
    /// even if the entitlement checks there would not.
    /// </summary>
    private bool _activatedAnything;

    public LicenseWindow()
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        // Both boxes share one formatter, key filter and paste handler, and differ only in the
        // prefix they insert by default.
        WireKeyBox(StandardKeyTextBox, App.Product.LicensePrefix);
        WireKeyBox(PlusKeyTextBox, App.PlusLicenseManager.LicensePrefix);

        RefreshLicenseStatusUi();

        // The trial button is hidden only for an expired trial; ContinueTrial_Click still guards
        // other non-trial states with an error.
        if (App.LicenseManager.GetStatus().State == LicenseState.TrialExpired)
            ContinueTrial.Visibility = Visibility.Collapsed;
    }

    private void WireKeyBox(System.Windows.Controls.TextBox box, string prefix)
    {
        box.TextChanged += (_, _) => FormatKeyBox(box, prefix);
        box.PreviewKeyDown += LicenseKeyTextBox_PreviewKeyDown;
        DataObject.AddPastingHandler(box, OnPaste);
    }

    private void RefreshLicenseStatusUi()
    {
        var hasStandard = App.HasStandardEntitlement;
        // A Plus key can be stored without a Plus entitlement, so the key flag and the entitlement
        // flag are read separately.
        var hasPlusKey = App.PlusLicenseManager.IsLicensed;
        var hasPlus = App.HasPlusEntitlement;

        StandardStatusText.Text = hasStandard ? Strings.About_Licensed : Strings.License_NotLicensed;
        StandardStatusText.Foreground = hasStandard
            ? (System.Windows.Media.Brush)FindResource("SuccessBrush")
            : (System.Windows.Media.Brush)FindResource("TextSecondaryBrush");

        if (hasPlus)
        {
            PlusStatusText.Text = Strings.About_Licensed;
            PlusStatusText.Foreground = (System.Windows.Media.Brush)FindResource("SuccessBrush");
        }
        else if (hasPlusKey && !hasStandard)
        {
            PlusStatusText.Text = Strings.License_KeySavedNeedsStandard;
            PlusStatusText.Foreground = (System.Windows.Media.Brush)FindResource("TextSecondaryBrush");
        }
        else
        {
            PlusStatusText.Text = Strings.License_NotLicensed;
            PlusStatusText.Foreground = (System.Windows.Media.Brush)FindResource("TextSecondaryBrush");
        }

        if (hasStandard)
        {
            StandardKeyTextBox.IsEnabled = false;
            ActivateStandardButton.IsEnabled = false;
            // A masked key containing '*' fills an empty locked field; both Activate handlers
            // reject keys containing '*', so this text can never be submitted.
            if (string.IsNullOrWhiteSpace(StandardKeyTextBox.Text))
                StandardKeyTextBox.Text = App.Product.LicensePrefix + "-****-****-****";
        }

        if (hasPlusKey)
        {
            PlusKeyTextBox.IsEnabled = false;
            ActivatePlusButton.IsEnabled = false;
            if (string.IsNullOrWhiteSpace(PlusKeyTextBox.Text))
                PlusKeyTextBox.Text = App.PlusLicenseManager.LicensePrefix + "-****-****-****";
        }
    }

    private void FormatKeyBox(System.Windows.Controls.TextBox box, string expectedPrefix)
    {
        if (_isFormatting) return;
        ErrorText.Visibility = Visibility.Collapsed;
        SuccessText.Visibility = Visibility.Collapsed;

        // Normalizes to dash-free uppercase capped at 16 characters, the prefix plus three groups
        // of four.
        var text = box.Text.Replace("-", "").ToUpperInvariant();
        if (text.Length > 16) text = text[..16];

        if (text.Length == 0) return;
        // Short input that matches neither known prefix has the expected prefix put in front. For
        // example, typing "ab" gives the expected prefix, a dash, then "AB", and the caret moves
        // to the end.
        if (!text.StartsWith(expectedPrefix, StringComparison.OrdinalIgnoreCase) &&
            text.Length <= 4 && !text.StartsWith("QPR", StringComparison.OrdinalIgnoreCase))
        {
            _isFormatting = true;
            box.Text = expectedPrefix + "-" + text;
            box.CaretIndex = box.Text.Length;
            _isFormatting = false;
            return;
        }
        // Input of four or fewer characters that already starts with a prefix is left as typed
        // until more follows.
        if (text.Length <= 4) return;

        // Whichever known prefix the text starts with wins over the box's own prefix, so a key for
        // the other product stays intact.
        var formatted = (text.StartsWith(App.PlusLicenseManager.LicensePrefix, StringComparison.OrdinalIgnoreCase)
            ? App.PlusLicenseManager.LicensePrefix
            : text.StartsWith(App.Product.LicensePrefix, StringComparison.OrdinalIgnoreCase)
                ? App.Product.LicensePrefix
                : expectedPrefix) + "-";
        // The body is everything after the first four characters, cut into dash-separated groups
        // of four, with at most twelve characters kept.
        var afterPrefix = text.Length >= 4 ? text[4..] : "";
        for (int i = 0; i < afterPrefix.Length && i < 12; i++)
        {
            if (i > 0 && i % 4 == 0) formatted += "-";
            formatted += afterPrefix[i];
        }
        // Skipping an unchanged result avoids resetting the caret on every keystroke.
        if (formatted == box.Text) return;

        _isFormatting = true;
        var saveOriginalCaret = box.CaretIndex;
        // The caret is kept by counting non-dash characters before it, then placing it after the
        // same count in the new text. For example, "ABCDE" with the caret at 5 becomes "ABCD-E"
        // with the caret at 6.
        var digitsBeforeCaret = 0;
        for (int i = 0; i < saveOriginalCaret && i < box.Text.Length; i++)
            if (box.Text[i] != '-') digitsBeforeCaret++;
        box.Text = formatted;
        var newCaret = 0;
        int digitCount = 0;
        for (int i = 0; i < formatted.Length && digitCount < digitsBeforeCaret; i++)
        {
            if (formatted[i] != '-') digitCount++;
            newCaret = i + 1;
        }
        box.CaretIndex = Math.Min(formatted.Length, newCaret);
        _isFormatting = false;
    }

    private void LicenseKeyTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        // Editing, navigation, select-all and clipboard shortcuts pass through unchanged; pasted
        // text is then filtered by OnPaste.
        if (e.Key == System.Windows.Input.Key.Back || e.Key == System.Windows.Input.Key.Delete ||
            e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Right ||
            e.Key == System.Windows.Input.Key.Tab || e.Key == System.Windows.Input.Key.Home || e.Key == System.Windows.Input.Key.End ||
            (e.Key == System.Windows.Input.Key.A && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control)) ||
            (e.Key == System.Windows.Input.Key.C && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control)) ||
            (e.Key == System.Windows.Input.Key.V && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control)) ||
            (e.Key == System.Windows.Input.Key.X && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control)) ||
            (e.Key == System.Windows.Input.Key.Insert && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Shift)) ||
            (e.Key == System.Windows.Input.Key.Insert && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control)) ||
            e.Key == System.Windows.Input.Key.Delete && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Shift))
            return;
        // Letters and digits pass with any modifier, so Shift+letter is allowed. Every other key,
        // including the minus key, is swallowed because dashes come only from the formatter.
        if ((e.Key >= System.Windows.Input.Key.A && e.Key <= System.Windows.Input.Key.Z) ||
            (e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9) ||
            (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9))
            return;
        e.Handled = true;
    }

    private void OnPaste(object sender, DataObjectPastingEventArgs e)
    {
        // Pastes without text are cancelled, so images or files never reach the box.
        if (sender is not System.Windows.Controls.TextBox box || !e.DataObject.GetDataPresent(DataFormats.Text))
        {
            e.CancelCommand();
            return;
        }
        var clipboard = e.DataObject.GetData(DataFormats.Text) as string;
        if (string.IsNullOrEmpty(clipboard))
        {
            e.CancelCommand();
            return;
        }

        var sb = new System.Text.StringBuilder();
        foreach (var c in clipboard)
            if (char.IsLetterOrDigit(c) || c == '-')
                sb.Append(c);
        // Dashes are kept by the filter and then stripped here, so a formatted key and a raw key
        // paste the same way.
        var digits = sb.ToString().Replace("-", "").ToUpperInvariant();
        if (digits.Length > 16) digits = digits[..16];

        var currentText = box.Text.Replace("-", "").ToUpperInvariant();
        var caret = box.CaretIndex;
        int digitsBeforeCaret = 0;
        for (int i = 0; i < caret && i < box.Text.Length; i++)
            if (box.Text[i] != '-') digitsBeforeCaret++;

        // The clipboard characters are spliced into the dash-free current text at the caret's
        // character position, and the result is capped at 16 characters.
        var newDigits = currentText[..Math.Min(digitsBeforeCaret, currentText.Length)]
                      + digits
                      + currentText[Math.Min(digitsBeforeCaret, currentText.Length)..];
        if (newDigits.Length > 16) newDigits = newDigits[..16];

        // The default paste is cancelled, and the dash-free text is written directly. That
        // assignment raises TextChanged, which regroups it through FormatKeyBox.
        e.CancelCommand();
        box.Text = newDigits;
        box.CaretIndex = Math.Min(box.Text.Length, caret + digits.Length);
    }

    private void ActivateStandard_Click(object sender, RoutedEventArgs e)
    {
        var key = StandardKeyTextBox.Text.Trim();
        // Rejects an empty field and the masked placeholder shown after activation.
        if (string.IsNullOrWhiteSpace(key) || key.Contains('*'))
        {
            ShowError(Strings.License_EnterStandardKey);
            return;
        }
        var result = App.LicenseManager.Activate(key);
        if (!result.Success)
        {
            ShowError(Strings.License_InvalidKey);
            return;
        }
        // Success text notes whether a Plus key was already stored, since activating the standard
        // license is what lets that key take effect.
        _activatedAnything = true;
        SuccessText.Text = App.PlusLicenseManager.IsLicensed ? Strings.License_StandardActivatedWithPlus : Strings.License_ActivatedStandard;
        SuccessText.Visibility = Visibility.Visible;
        ErrorText.Visibility = Visibility.Collapsed;
        // Notifies the app before the redraw, so RefreshLicenseStatusUi reads the updated
        // entitlement flags.
        App.OnLicenseStateChanged();
        RefreshLicenseStatusUi();
    }

    private void ActivatePlus_Click(object sender, RoutedEventArgs e)
    {
        var key = PlusKeyTextBox.Text.Trim();
        if (string.IsNullOrWhiteSpace(key) || key.Contains('*'))
        {
            ShowError(Strings.License_EnterPlusKeyPrompt);
            return;
        }
        var result = App.PlusLicenseManager.Activate(key);
        if (!result.Success)
        {
            ShowError(Strings.License_InvalidKey);
            return;
        }
        _activatedAnything = true;
        // A Plus activation without a standard entitlement still succeeds, but the message says it
        // needs the standard license first.
        SuccessText.Text = App.HasStandardEntitlement ? Strings.License_ActivatedPlus : Strings.License_PlusSavedNeedsStandard;
        SuccessText.Visibility = Visibility.Visible;
        ErrorText.Visibility = Visibility.Collapsed;
        App.OnLicenseStateChanged();
        RefreshLicenseStatusUi();
    }

    private void Done_Click(object sender, RoutedEventArgs e)
    {
        // A stored Plus key alone is enough for a true result, even when the standard entitlement
        // is missing.
        DialogResult = _activatedAnything || App.HasStandardEntitlement || App.PlusLicenseManager.IsLicensed;
        Close();
    }

    private void ShowError(string message)
    {
        ErrorText.Text = message;
        ErrorText.Visibility = Visibility.Visible;
        SuccessText.Visibility = Visibility.Collapsed;
    }

    private void ContinueTrial_Click(object sender, RoutedEventArgs e)
    {
        // Only an active trial closes the dialog with a true result; any other state keeps it open
        // with an error.
        if (App.LicenseManager.GetStatus().State == LicenseState.Trial)
        {
            DialogResult = true;
            Close();
        }
        else
        {
            ShowError(Strings.License_TrialExpiredEnterKey);
        }
    }
}
