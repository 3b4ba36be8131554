using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Data.Sqlite;

namespace PmdConverter.Preview;

/// <summary>
/// Full-text index of the converted outputs of each library root, kept in SQLite (FTS5) under the
/// configured storage folder. Outputs are queued as they are written and read in by a flush.
/// </summary>
public static class LibraryRagHost
{
    private const int MaxTextChars = 2_000_000;
    private static readonly object PendingGate = new();
    private static readonly object FlushGate = new();
    private static readonly List<(string Path, string Root)> Pending = new();

    private static string DatabasePath => Path.Combine(ConversionLibraryHost.StorageDirectory, "library_index.db");

    /// <summary>Queues one output of the library at <paramref name="libraryRoot"/> for the next flush.</summary>
    public static void Enqueue(string outputPath, string libraryRoot)
    {
        if (string.IsNullOrWhiteSpace(outputPath) || string.IsNullOrWhiteSpace(libraryRoot))
            return;
        var item = (Path.GetFullPath(outputPath), ConversionLibraryHost.NormalizeFolder(libraryRoot));
        lock (PendingGate)
            Pending.Add(item);
    }

    /// <summary>Queues outputs that may already be indexed; the flush skips those unchanged since.</summary>
    public static void EnqueueConvertedOutputsBackfill(IEnumerable<string> outputPaths, string libraryIndexRoot)
    {
        foreach (var path in outputPaths)
            Enqueue(path, libraryIndexRoot);
    }

    /// <summary>
    /// Runs <see cref="Flush"/> on a worker thread, after queueing the outputs found under
    /// <paramref name="backfillFolder"/> when one is given. Failures are dropped: the index is best effort.
    /// </summary>
    public static Task FlushInBackground(string libraryRoot, string? backfillFolder = null) =>
        Task.Run(() =>
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(backfillFolder))
                    EnqueueConvertedOutputsBackfill(ConversionLibraryHost.ListLibraryFiles(backfillFolder), libraryRoot);
                Flush(libraryRoot);
            }
            catch
            {
            }
        });

    /// <summary>
    /// Indexes every queued output whose file changed since it was last read, then drops the entries
    /// of the touched roots (and <paramref name="libraryRoot"/>) whose file no longer exists.
    /// </summary>
    public static void Flush(string? libraryRoot = null)
    {
        List<(string Path, string Root)> batch;
        lock (PendingGate)
        {
            batch = Pending.Distinct().ToList();
            Pending.Clear();
        }

        var roots = batch.Select(b => b.Root).ToList();
        if (!string.IsNullOrWhiteSpace(libraryRoot))
            roots.Add(ConversionLibraryHost.NormalizeFolder(libraryRoot));

        lock (FlushGate)
        {
            using var db = Open();
            using var tx = db.BeginTransaction();
            foreach (var (path, root) in batch)
                IndexFile(db, path, root);
            foreach (var root in roots.Distinct(StringComparer.OrdinalIgnoreCase))
                Prune(db, root);
            tx.Commit();
        }
    }

    /// <summary>Outputs of the library whose name or text holds every word of the query (as prefixes), best first.</summary>
    public static IReadOnlyList<string> Search(string libraryRoot, string query, int max = 200)
    {
        // Each word becomes a quoted prefix term, so no FTS5 syntax from the user reaches the query.
        var terms = Regex.Matches(query ?? "", @"[\p{L}\p{N}]+").Select(m => $"\"{m.Value}\"*").ToList();
        if (terms.Count == 0 || string.IsNullOrWhiteSpace(libraryRoot))
            return Array.Empty<string>();

        using var db = Open();
        using var cmd = Command(db,
            "SELECT e.path FROM entry_text JOIN entries e ON e.id = entry_text.rowid " +
            "WHERE entry_text MATCH $q AND e.root = $root ORDER BY bm25(entry_text, 10.0, 1.0) LIMIT $max",
            ("$q", string.Join(' ', terms)), ("$root", ConversionLibraryHost.NormalizeFolder(libraryRoot)), ("$max", max));
        var hits = new List<string>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var path = reader.GetString(0);
            if (File.Exists(path))
                hits.Add(path);
        }
        return hits;
    }

    private static SqliteConnection Open()
    {
        // No pooling: the file is released as soon as each use ends.
        var db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = DatabasePath, Pooling = false }.ToString());
        db.Open();
        Exec(db,
            "PRAGMA journal_mode=WAL;" +
            "CREATE TABLE IF NOT EXISTS entries(id INTEGER PRIMARY KEY, root TEXT NOT NULL COLLATE NOCASE, " +
            "path TEXT NOT NULL COLLATE NOCASE, stamp TEXT NOT NULL, UNIQUE(root, path));" +
            "CREATE VIRTUAL TABLE IF NOT EXISTS entry_text USING fts5(name, body);");
        return db;
    }

    private static void IndexFile(SqliteConnection db, string path, string root)
    {
        long? id;
        string? stamp;
        using (var find = Command(db, "SELECT id, stamp FROM entries WHERE root = $root AND path = $path", ("$root", root), ("$path", path)))
        using (var reader = find.ExecuteReader())
        {
            var found = reader.Read();
            id = found ? reader.GetInt64(0) : null;
            stamp = found ? reader.GetString(1) : null;
        }

        var file = new FileInfo(path);
        if (!file.Exists)
        {
            if (id is { } gone)
                Delete(db, gone);
            return;
        }

        var newStamp = $"{file.LastWriteTimeUtc.Ticks}:{file.Length}";
        if (newStamp == stamp)
            return;

        if (id is { } existing)
        {
            Exec(db, "UPDATE entries SET stamp = $stamp WHERE id = $id", ("$stamp", newStamp), ("$id", existing));
            Exec(db, "DELETE FROM entry_text WHERE rowid = $id", ("$id", existing));
        }
        else
        {
            id = (long)Exec(db, "INSERT INTO entries(root, path, stamp) VALUES($root, $path, $stamp); SELECT last_insert_rowid();",
                ("$root", root), ("$path", path), ("$stamp", newStamp))!;
        }

        Exec(db, "INSERT INTO entry_text(rowid, name, body) VALUES($id, $name, $body)",
            ("$id", (object?)id), ("$name", Path.GetFileName(path)), ("$body", ReadText(path)));
    }

    private static void Prune(SqliteConnection db, string root)
    {
        var missing = new List<long>();
        using (var cmd = Command(db, "SELECT id, path FROM entries WHERE root = $root", ("$root", root)))
        using (var reader = cmd.ExecuteReader())
        {
            while (reader.Read())
                if (!File.Exists(reader.GetString(1)))
                    missing.Add(reader.GetInt64(0));
        }
        foreach (var id in missing)
            Delete(db, id);
    }

    private static void Delete(SqliteConnection db, long id)
    {
        Exec(db, "DELETE FROM entry_text WHERE rowid = $id", ("$id", id));
        Exec(db, "DELETE FROM entries WHERE id = $id", ("$id", id));
    }

    private static object? Exec(SqliteConnection db, string sql, params (string Name, object? Value)[] parameters)
    {
        using var cmd = Command(db, sql, parameters);
        return cmd.ExecuteScalar();
    }

    private static SqliteCommand Command(SqliteConnection db, string sql, params (string Name, object? Value)[] parameters)
    {
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in parameters)
            cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
        return cmd;
    }

    /// <summary>The searchable text of an output: CSV and Markdown as they are, HTML without tags, XLSX from its sheet XML; other kinds none.</summary>
    internal static string ReadText(string path)
    {
        try
        {
            return Path.GetExtension(path).ToLowerInvariant() switch
            {
                ".csv" or ".md" or ".txt" => ReadCapped(path),
                ".html" or ".htm" => HtmlToText(ReadCapped(path)),
                ".xlsx" => XlsxToText(path),
                _ => ""
            };
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or InvalidDataException or XmlException)
        {
            // An unreadable output stays findable by its name.
            return "";
        }
    }

    private static string ReadCapped(string path)
    {
        using var reader = new StreamReader(path, detectEncodingFromByteOrderMarks: true);
        // A file never decodes to more characters than it has bytes.
        var buffer = new char[(int)Math.Min(MaxTextChars, reader.BaseStream.Length)];
        return new string(buffer, 0, reader.ReadBlock(buffer, 0, buffer.Length));
    }

    private static string HtmlToText(string html)
    {
        var text = Regex.Replace(html, @"<(script|style)\b[^>]*>.*?</\1\s*>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        text = Regex.Replace(text, "<[^>]*>", " ");
        return WebUtility.HtmlDecode(text);
    }

    private static string XlsxToText(string path)
    {
        var text = new StringBuilder();
        using var zip = ZipFile.OpenRead(path);
        foreach (var entry in zip.Entries)
        {
            var name = entry.FullName;
            var shared = name.Equals("xl/sharedStrings.xml", StringComparison.OrdinalIgnoreCase);
            if (!shared && !(name.StartsWith("xl/worksheets/", StringComparison.OrdinalIgnoreCase) && name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
                continue;

            using var stream = entry.Open();
            using var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit });
            string? cellType = null;
            // Reading an element's content leaves the reader on the node after it, which is always
            // an end tag in sheet XML, so nothing is skipped.
            while (reader.Read() && text.Length < MaxTextChars)
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;
                if (reader.LocalName == "c")
                    cellType = reader.GetAttribute("t");
                else if (reader.LocalName == "t" || (reader.LocalName == "v" && !shared && cellType != "s"))
                    text.Append(reader.ReadElementContentAsString()).Append(' ');
            }
        }
        return text.ToString();
    }
}
