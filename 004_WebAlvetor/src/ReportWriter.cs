/*
 * Collects text in a TextBuffer, along with registered keys and pending indices, and emits them
 * through a RenderHost. BuildReport turns the buffered text into a stream, then writes a text
 * record that cites that stream's id, the page size, each key group and any pending indices, and
 * adds the record as an object. RegisterKey and AddPendingIndex fill the state that the record
 * lists, so they must be called before BuildReport.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.WordGlue4;

internal sealed class ReportWriter {
    private RenderHost host;
    private Size pageSize;
    private TextBuffer buffer;
    /// <summary>
    /// Entries are grouped by the kind passed to RegisterKey, and each inner map goes from a
    /// generated key to its value.
    /// </summary>
    private Dictionary<String, Dictionary<string, int>> keyCounts;
    private HashSet<int> pendingIndices;

    private ReportWriter() { }
    public ReportWriter(RenderHost host, Size pageSize) {
        this.host = host;
        this.pageSize = pageSize;
        this.buffer = new TextBuffer(this);
        this.keyCounts = new Dictionary<String, Dictionary<string, int>>();
        this.pendingIndices = new HashSet<int>();
    }
    internal RenderHost GetHost() {
        return this.host;
    }
    internal Size GetPageSize() {
        return this.pageSize;
    }
    internal TextBuffer GetBuffer() {
        return this.buffer;
    }
    internal Dictionary<string, Dictionary<string, int>> GetKeyCounts() {
        return this.keyCounts;
    }
    internal HashSet<int> GetPendingIndices() {
        return this.pendingIndices;
    }
    public int BuildReport() {
        string content = this.buffer.GetContent().ToString();
        // The buffer is reset right after it is read, so a later call starts only from text
        // written since this one.
        this.buffer.Reset();
        // The text is stored as ASCII bytes under an empty name, and the returned id is written
        // into the record below.
        int streamId = this.GetHost().AddStream(string.Empty, Encoding.ASCII.GetBytes(content), content.Length / 4);
        StringBuilder report = new StringBuilder();
        report.AppendLine(StringTable.Get(-1932965678));
        report.AppendLine($"{StringTable.Get(-1932965696)}{'@'}{StringTable.Get(-1932965647)}");
        report.AppendLine($"{StringTable.Get(-1932965650)}{streamId}{StringTable.Get(-1932965547)}");
        report.AppendLine($"{StringTable.Get(-1932965732)}{TextBuffer.FormatNumber(this.pageSize.Width)}{StringTable.Get(-1932948248)}{TextBuffer.FormatNumber(this.pageSize.Height)}{StringTable.Get(-1932929226)}");
        report.AppendLine(StringTable.Get(-1932965706));
        // Groups and entries appear in the dictionaries' enumeration order.
        foreach (KeyValuePair<String, Dictionary<string, int>> group in this.keyCounts) {
            report.AppendLine($"{StringTable.Get(-1933039254)}{group.Key}{StringTable.Get(-1932965726)}");
            foreach (KeyValuePair<string, int> entry in group.Value) { report.AppendLine($"{StringTable.Get(-1933039254)}{entry.Key}{StringTable.Get(-1932948248)}{entry.Value}{StringTable.Get(-1932964592)}"); }
            report.AppendLine(StringTable.Get(-1932938566));
        }
        report.AppendLine(StringTable.Get(-1932938566));
        // This section is written only when at least one index was added, and since the indices
        // are a set, a repeated index appears once.
        if (this.pendingIndices.Count > 0) {
            report.AppendLine(StringTable.Get(-1932965720));
            foreach (int index in this.pendingIndices) { report.AppendLine($"{index}{StringTable.Get(-1932964592)}"); }
            report.AppendLine(StringTable.Get(-1932929226));
        }
        return this.GetHost().AddObject(report.ToString());
    }
    public string RegisterKey(string kind, int value) {
        // Zero and negative values throw. The kind selects one of three prefixes, or a fourth for
        // any other kind, and the value is appended, so value 3 with an unrecognised kind gives
        // the fourth prefix followed by "3".
        if (value <= 0) { throw new ArgumentException(StringTable.Get(-1932965032)); }
        string key;
        if (kind == StringTable.Get(-1932972016)) {
            key = StringTable.Get(-1932964995);
        }
        else if (kind == StringTable.Get(-1932971955)) {
            key = StringTable.Get(-1932965019);
        }
        else if (kind == StringTable.Get(-1932973301)) {
            key = StringTable.Get(-1932965011);
        }
        else {
            key = StringTable.Get(-1932965099);
        }
        key += value.ToString();
        Dictionary<string, int> counts = null;
        this.keyCounts.TryGetValue(kind, out counts);
        if (counts == null) {
            counts = new Dictionary<string, int>();
            this.keyCounts[kind] = counts;
        }
        // Registering the same kind and value again overwrites the same entry, so the report lists
        // it once.
        counts[key] = value;
        return key;
    }
    public void AddPendingIndex(int index) {
        this.pendingIndices.Add(index);
    }

} // class ReportWriter
