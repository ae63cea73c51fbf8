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

#if WG_DUPLICATE // IReleasable: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Release lets an enumerator free what it holds when iteration is finished.
/// </summary>
internal interface IReleasable
{
    void Release();
}
#endif

#if WG_DUPLICATE // IElementEnumerator: a copy of another part's class; the built copy stands elsewhere
internal interface IElementEnumerator<T> : ICursor, IReleasable
{
    /// <summary>
    /// Hides the object-typed Current so typed callers avoid a cast.
    /// </summary>
    new T Current { get; }
}
#endif

internal interface IEnumerableProvider
{
    ICursor GetCursor();
}

#if WG_DUPLICATE // ITypedEnumerable: a copy of another part's class; the built copy stands elsewhere
internal interface ITypedEnumerable<T> : IEnumerableProvider
{
    IElementEnumerator<T> GetEnumerator();
}
#endif

#if WG_DUPLICATE // IGlyphMetrics: a copy of another part's class; the built copy stands elsewhere
internal interface IGlyphMetrics
{
    double GetCharWidth(char c);
    double GetAscent();
    double GetDescent();
    double GetLineGap();
    double GetLineHeight();
}
#endif

internal interface IStyleApplicable
{
    void Accept(iu visitor);
}

#if WG_DUPLICATE // IResourceResolver: a copy of another part's class; the built copy stands elsewhere
internal interface IResourceResolver
{
    Stream OpenStream(Uri uri);
    string ReadText(Uri uri);
    IEnumerable<es.ev> GetEntries();
    IEnumerable<es.ev> GetEntries(Uri uri);
}
#endif
