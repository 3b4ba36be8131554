namespace WpdConverter.Core.Models;

/// <summary>
/// A named set of main-window choices. Enum choices are kept by name ("MirrorStructure",
/// "Overwrite") so a preset survives changes to the enums.
/// </summary>
public sealed class ConversionPreset
{
    public string Name { get; set; } = "";
    public List<string> Formats { get; set; } = new();
    public string OutputMode { get; set; } = "InPlaceAlongside";
    public string OutputDirectory { get; set; } = "";
    public bool KeepFolderStructure { get; set; } = true;
    public string ConflictResolution { get; set; } = "AutoRename";
    public string FilenamePattern { get; set; } = "{name}";
    public bool PreserveMetadata { get; set; }
    public bool ExtractMetadata { get; set; }
    public bool MetadataOnly { get; set; }
}
