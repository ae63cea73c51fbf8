using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Untyped forward cursor; MoveNext must return true before Current is read.
/// </summary>
internal interface ICursor
{
    bool MoveNext();
    object Current { get; }
    void Reset();
}

/// <summary>
/// Release lets an enumerator free what it holds when iteration is finished.
/// </summary>
internal interface IReleasable
{
    void Release();
}

internal interface IElementEnumerator<T> : ICursor, IReleasable
{
    /// <summary>
    /// Hides the object-typed Current so typed callers avoid a cast.
    /// </summary>
    new T Current { get; }
}

internal interface IEnumerableProvider
{
    ICursor GetCursor();
}

internal interface ITypedEnumerable<T> : IEnumerableProvider
{
    IElementEnumerator<T> GetEnumerator();
}

internal interface IGlyphMetrics
{
    double GetCharWidth(char c);
    double GetAscent();
    double GetDescent();
    double GetLineGap();
    double GetLineHeight();
}

internal interface IStyleApplicable
{
    void Accept(iu visitor);
}

internal interface IResourceResolver
{
    Stream OpenStream(Uri uri);
    string ReadText(Uri uri);
    IEnumerable<es.ev> GetEntries();
    IEnumerable<es.ev> GetEntries(Uri uri);
}
