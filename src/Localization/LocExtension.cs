/*
 * Supplies localized strings to XAML by looking up a resource key at the moment the markup is
 * loaded. The lookup uses the resource class's explicit culture when set, otherwise the current UI
 * culture. Because a plain string is returned, a later culture change does not update text already
 * shown.
 */
using System;
using System.Globalization;
using System.Windows.Markup;

namespace QuattroProConverter.App.Localization;

/// <summary>XAML markup extension: <c>{loc:Loc Key=Some_String}</c> → the localized string.</summary>
[MarkupExtensionReturnType(typeof(string))]
public sealed class LocExtension : MarkupExtension
{
    public LocExtension() { }
    public LocExtension(string key) => Key = key;

    public string Key { get; set; } = "";

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // An empty key yields an empty string instead of a resource lookup.
        if (string.IsNullOrEmpty(Key)) return "";
        var culture = Strings.Culture ?? CultureInfo.CurrentUICulture;
        // A key with no resource entry displays the key itself, which makes missing translations
        // visible in the UI.
        return Strings.ResourceManager.GetString(Key, culture) ?? Key;
    }
}
