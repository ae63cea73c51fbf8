/*
 * Contracts for reading package entries by URI, for cursor-style sequences driven by HasValue,
 * GetCurrent and Advance with a Reset from IFlushable, for applying a visitor to a render target,
 * and for font measurements.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal interface IPackageAccess
{
    Stream OpenStream(Uri uri);
    string GetContentType(Uri uri);
    IEnumerable<Lookup.LookupResult> GetEntries();
    IEnumerable<Lookup.LookupResult> GetEntries(Uri uri);
}

internal interface IStateProvider
{
    IEnumeratorState GetInnerState();
}

internal interface ISequence<T> : IStateProvider
{
    IIterator<T> GetEnumerator();
}

internal interface IFlushable
{
    void Reset();
}

internal interface NodeVisitorBase
{
    void Apply(RenderTarget args);
}

internal interface IEnumeratorState
{
    bool HasValue();
    object GetCurrent();
    void Advance();
}

internal interface IIterator<T> : IEnumeratorState, IFlushable
{
    /// <summary>
    /// The new modifier hides the object-returning GetCurrent, so an implementer must supply both
    /// the typed and the untyped version.
    /// </summary>
    new T GetCurrent();
}

internal interface IFontMetrics
{
    double MeasureChar(char c);
    double Ascent();
    double Descent();
    double Leading();
    double Height();
}
