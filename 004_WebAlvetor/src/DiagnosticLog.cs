/*
 * Debugging helpers that share static state: a text log that Log appends to and GetLog returns, an
 * object registry keyed by increasing integer ids, and semi-transparent random brushes and colors
 * drawn from a shared or seeded generator. JoinExceptionMessages flattens an exception chain into
 * one string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.WordGlue4.Rendering;

internal static class DiagnosticLog
{
    static System.Random randomShuffler = new System.Random();
    static readonly System.Text.StringBuilder log = new System.Text.StringBuilder();
    static public readonly Dictionary<int, object> Objects = new Dictionary<int, object>();
    static int nextObjectId = 0;
    /// <summary>
    /// Keeps the low 8 bits of Random.Next() and caps them at 128, so each channel lies in 0..128;
    /// e.g. 300 gives 44 and 200 gives 128.
    /// </summary>
    static byte NextComponent(System.Random random)
    {
        return System.Math.Min((byte)random.Next(), (byte)128);
    }
    /// <summary>Provide access to the current log</summary>
    static public string GetLog()
    {
        return log.ToString();
    }
    ///<summary>Append a new line to the log</summary>
    static public void Log(string line)
    {
        log.AppendLine(line);
    }
    static public Brush CreateBrush()
    {
        return new Brush(CreateColor());
    }
    static public Brush CreateBrush(int seed)
    {
        return new Brush(CreateColor(seed));
    }
    static public Brush CreateBrush(System.Random random)
    {
        return new Brush(CreateColor(random));
    }
    static public Color CreateColor()
    {
        return CreateColor(randomShuffler);
    }
    /// <summary>
    /// A fresh Random per call means the same seed gives the same color.
    /// </summary>
    static public Color CreateColor(int seed)
    {
        return CreateColor(new System.Random(seed));
    }
    static public Color CreateColor(System.Random random)
    {
        byte red = NextComponent(random);
        byte green = NextComponent(random);
        byte blue = NextComponent(random);
        return Color.FromArgb((byte)150, red, green, blue);
    }
    /// <summary>Save an object into the debug stack, returning an indentifier</summary>
    static public int Register(object value)
    {
        // Ids start at 0 and grow by one per call.
        Objects.Add(nextObjectId, value);
        return nextObjectId++;
    }
    static public string JoinExceptionMessages(string message, System.Exception ex)
    {
        // Walks from the outer exception inward and appends each message followed by a separator;
        // e.g. "x" with A wrapping B gives "x", "A", separator, "B", separator.
        for (; ex != null; ex = ex.InnerException)
        {
            message += ex.Message + StringTable.Get(-1932944755);
        }
        return message;
    }
}
