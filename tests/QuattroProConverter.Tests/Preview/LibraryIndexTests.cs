/*
 * Tests the full-text index of a library folder. Outputs are queued, read when flushed and then
 * found by their words or file name. Queuing shows no results until Flush, and a search only sees
 * files under the root it names. Each test sets up a temporary root and host storage.
 */
using System.IO.Compression;
using PmdConverter.Preview;
using Xunit;

namespace QuattroProConverter.Tests.Preview;

[Collection("PreviewLibrary")]
public sealed class LibraryIndexTests : IDisposable
{
    private readonly string _temp = Path.Combine(Path.GetTempPath(), "QpcTest_" + Guid.NewGuid().ToString("N"));
    private readonly string _root;

    public LibraryIndexTests()
    {
        ConversionLibraryHost.Configure(Path.Combine(_temp, "storage"));
        _root = Directory.CreateDirectory(Path.Combine(_temp, "Library")).FullName;
    }

    public void Dispose() => Directory.Delete(_temp, recursive: true);

    private string Write(string name, string text)
    {
        var path = Path.Combine(_root, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>A workbook laid out as spreadsheet programs write it: shared strings (plain and rich), an inline string and a number.</summary>
    private string WriteXlsx(string name)
    {
        var path = Path.Combine(_root, name);
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        // Each writer is disposed before the next entry is created, because an archive in create
        // mode has only one entry open at a time.
        void Entry(string entry, string xml)
        {
            using var writer = new StreamWriter(zip.CreateEntry(entry).Open());
            writer.Write(xml);
        }
        const string ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        Entry("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"/>");
        Entry("xl/workbook.xml", $"<workbook xmlns=\"{ns}\"><sheets><sheet name=\"Data\" sheetId=\"1\"/></sheets></workbook>");
        // Shared string 0 is plain text. Shared string 1 is split over two runs, the second
        // keeping its leading space.
        Entry("xl/sharedStrings.xml",
            $"<sst xmlns=\"{ns}\" count=\"2\" uniqueCount=\"2\"><si><t>Pelican</t></si><si><r><t>Rich</t></r><r><t xml:space=\"preserve\"> Kestrel</t></r></si></sst>");
        // A1 and D1 point at shared strings 0 and 1, B1 holds its text inline and C1 is a number.
        Entry("xl/worksheets/sheet1.xml",
            $"<worksheet xmlns=\"{ns}\"><sheetData><row r=\"1\"><c r=\"A1\" t=\"s\"><v>0</v></c><c r=\"B1\" t=\"inlineStr\"><is><t>Heron</t></is></c>" +
            "<c r=\"C1\"><v>987654</v></c><c r=\"D1\" t=\"s\"><v>1</v></c></row></sheetData></worksheet>");
        return path;
    }

    private string[] Search(string query) => LibraryRagHost.Search(_root, query).ToArray();

    [Fact]
    public void FlushedOutputsAreFoundByContentAndNameUntilRemoved()
    {
        var md = Write("notes.md", "# Budget\nThe quarterly zebra report.");
        var csv = Write("sub/data.csv", "Region,Amount\nNorthwind,42");
        var html = Write("page.html", "<p>Hello <b>wal</b>rus &amp; more</p><script>var hidden = 'secretword';</script>");
        var pdf = Write("scan-2024.pdf", "%PDF-1.4");
        var xlsx = WriteXlsx("ledger.xlsx");
        foreach (var path in new[] { md, csv, html })
            LibraryRagHost.Enqueue(path, _root);
        // The PDF and the workbook go through the backfill path, with the root passed with a
        // trailing separator.
        LibraryRagHost.EnqueueConvertedOutputsBackfill(new[] { pdf, xlsx }, _root + Path.DirectorySeparatorChar);
        LibraryRagHost.Flush();

        // A capitalised prefix together with a hyphenated word still finds only the Markdown file.
        Assert.Equal(new[] { md }, Search("ZEB quarterly-zebra"));
        Assert.Equal(new[] { csv }, Search("northwind"));
        // Script content in the HTML is not indexed, while text after the decoded entity is.
        Assert.Empty(Search("secretword"));
        Assert.Equal(new[] { html }, Search("more"));
        // The PDF holds no readable text, so it is found through its file name.
        Assert.Equal(new[] { pdf }, Search("scan"));
        foreach (var word in new[] { "pelican", "kestrel", "heron", "987654", "ledger" })
            Assert.Equal(new[] { xlsx }, Search(word));
        // A query of quotes, brackets and an operator word finds nothing rather than failing.
        Assert.Empty(Search("*)\" OR"));
        // A search over another root sees none of these entries.
        Assert.Empty(LibraryRagHost.Search(Path.Combine(_temp, "Other"), "zebra"));

        // After the flush drops the deleted file's entry, a new file at that path is unknown until queued.
        File.Delete(md);
        LibraryRagHost.Flush(_root);
        Write("notes.md", "nothing here");
        Assert.Empty(Search("zebra"));
    }

    [Fact]
    public void ChangedOutputIsReadAgainOnTheNextFlush()
    {
        var csv = Write("data.csv", "alpha");
        LibraryRagHost.Enqueue(csv, _root);
        LibraryRagHost.Flush();

        File.WriteAllText(csv, "omega");
        // The write time is moved a minute ahead so it surely differs from the one seen at the
        // first flush.
        File.SetLastWriteTimeUtc(csv, DateTime.UtcNow.AddMinutes(1));
        LibraryRagHost.Enqueue(csv, _root);
        LibraryRagHost.Flush();

        // The second flush replaces the old words, so 'alpha' no longer matches.
        Assert.Empty(Search("alpha"));
        Assert.Equal(new[] { csv }, Search("omega"));
    }
}
