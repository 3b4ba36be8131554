namespace WpdConverter.Core.Conversion;

/// <summary>
/// Files that sit beside a workbook without being one. A Quattro Pro workbook is self-contained (no side
/// files complete it), so the only such files are the lock/owner files an editor leaves while a workbook
/// is open: LibreOffice's ".~lock.name.qpw#" and "~$name.qpw", which can carry an input extension.
/// </summary>
public static class CompanionInputFiles
{
    public static bool IsCompanionOnly(string path)
    {
        var name = Path.GetFileName(path);
        return name.StartsWith("~$", StringComparison.Ordinal)
            || name.StartsWith(".~lock.", StringComparison.Ordinal);
    }
}
