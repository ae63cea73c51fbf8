/*
 * Collects numbered entries grouped by kind, plus a set of page-break numbers, then BuildReport
 * writes them with the content stream text and the page size into one text block for the document
 * sink. CascadingStyleMap copies a style store's set values into a map keyed by enum name and
 * sends each change back to the store by parsing that name. Add all entries and page breaks before
 * calling BuildReport, since it reads them only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.WordGlue4;
using Layout = WebAlvetor.WordGlue4.Layout;

internal sealed class ReportBuilder {
  private PdfDocument document;
  private Size pageSize;
  private ContentStream contentStream;
  /// <summary>
  /// The outer key is the kind passed to RegisterEntry, and each inner map goes from a generated
  /// name to its number.
  /// </summary>
  private Dictionary< string, Dictionary< string, int > > sectionEntries;
  /// <summary>
  /// A set, so adding the same page break twice keeps only one.
  /// </summary>
  private HashSet< int > pageBreaks;

  private ReportBuilder () {}

  public ReportBuilder ( PdfDocument document, Size pageSize ) {
    this.document = document;
    this.pageSize = pageSize;
    contentStream = new ContentStream ( this );
    sectionEntries = new Dictionary< string, Dictionary< string, int > > ();
    pageBreaks = new HashSet< int > ();
  }
  internal PdfDocument GetSink () {
    return document;
  }
  internal Size GetPageSize () {
    return pageSize;
  }
  internal ContentStream GetLayoutState () {
    return contentStream;
  }
  internal Dictionary< string, Dictionary< string, int > > GetSectionEntries () {
    return sectionEntries;
  }
  internal HashSet< int > GetPageBreaks () {
    return pageBreaks;
  }

  public int BuildReport () {
    string content = contentStream.dhg ().ToString ();
    contentStream.dij ();
    // The length passed is the character count divided by four with integer division, so a
    // 10-character stream gives 2; any non-ASCII characters are encoded as '?'.
    int objectId = GetSink ().efp ( string.Empty, Encoding.ASCII.GetBytes ( content ), content.Length / 4 );
    StringBuilder builder = new StringBuilder ();
    builder.AppendLine ( StringTable.ajq ( 1755461285 ) );
    builder.AppendLine ( string.Format ( StringTable.ajq ( 1755460947 ), '@' ) );
    builder.AppendLine ( string.Format ( StringTable.ajq ( 1755460981 ), objectId ) );
    builder.AppendLine ( StringTable.ajq ( 1755460971 ) + ContentStream.dje ( pageSize.Width ) + StringTable.ajq ( 1755509073 ) + ContentStream.dje ( pageSize.Height ) + StringTable.ajq ( 1755490698 ) );
    builder.AppendLine ( StringTable.ajq ( 1755460869 ) );
    // Each section writes a header line holding its kind, one line per entry and a closing line,
    // and the same closing string is written once more after the last section.
    foreach ( KeyValuePair< string, Dictionary< string, int > > section in sectionEntries ) {
      builder.AppendLine ( StringTable.ajq ( 1755535210 ) + section.Key + StringTable.ajq ( 1755460913 ) );
      foreach ( KeyValuePair< string, int > entry in section.Value ) {
        builder.AppendLine ( string.Format ( StringTable.ajq ( 1755460903 ), entry.Key, entry.Value ) );
      }
      builder.AppendLine ( StringTable.ajq ( 1755493149 ) );
    }
    builder.AppendLine ( StringTable.ajq ( 1755493149 ) );
    // The page-break block is written only when at least one break was added.
    if ( pageBreaks.Count > 0 ) {
      builder.AppendLine ( StringTable.ajq ( 1755461076 ) );
      foreach ( int pageBreak in pageBreaks ) {
        builder.AppendLine ( string.Format ( StringTable.ajq ( 1755461060 ), pageBreak ) );
      }
      builder.AppendLine ( StringTable.ajq ( 1755490698 ) );
    }
    return GetSink ().efl ( builder.ToString () );
  }
  public string RegisterEntry ( string kind, int number ) {
    // Zero and negative numbers are rejected before any state changes.
    if ( number <= 0 ) throw new ArgumentException ( StringTable.ajq ( 1755461110 ) );
    string name = null;
    // A kind that matches none of the three known kinds gets the default prefix, but it is still
    // stored under its own kind.
    if ( kind == StringTable.ajq ( 1755467463 ) ) name = StringTable.ajq ( 1755461099 );
    else if ( kind == StringTable.ajq ( 1755467316 ) ) name = StringTable.ajq ( 1755461011 );
    else if ( kind == StringTable.ajq ( 1755469264 ) ) name = StringTable.ajq ( 1755461019 );
    else name = StringTable.ajq ( 1755460995 );
    name += number.ToString ();
    Dictionary< string, int > entries = null;
    sectionEntries.TryGetValue ( kind, out entries );
    if ( entries == null ) {
      entries = new Dictionary< string, int > ();
      sectionEntries [ kind ] = entries;
    }
    // Registering the same kind and number again overwrites one entry, so the same name comes back
    // and no duplicate is made.
    entries [ name ] = number;
    return name;
  }
  public void AddPageBreak ( int pageBreak ) {
    pageBreaks.Add ( pageBreak );
  }
}

internal sealed class CascadingStyleMap : StringMapBase< string, string > {
  private readonly Layout.CascadingStyleStore store;

  public CascadingStyleMap ( Layout.CascadingStyleStore store ) {
    this.store = store;
    // None and Max are skipped, and only styles whose store value is not null are copied under
    // their enum name.
    foreach ( Layout.Styles style in Enum.GetValues ( typeof ( Layout.Styles ) ).Cast <Layout.Styles> () ) {
      switch ( style ) {
        case Layout.Styles.None: break;
        case Layout.Styles.Max: break;
        default:
          string value = store.GetValueString ( style );
          if ( value != null ) {
            string name = Enum.GetName ( typeof ( Layout.Styles ), style );
            cuy [ name ] = value;
          }
        break;
      }
    }
  }
  protected override void SetStyleValue ( string key, string value ) {
    // The key is parsed with case ignored, so an unknown name throws; the result of TryParseValue
    // is not checked.
    Layout.Styles style = (Layout.Styles) Enum.Parse ( typeof ( Layout.Styles ), key, true );
    store.TryParseValue ( style, value );
  }
  protected override void RemoveStyle ( string key ) {
    Layout.Styles style = (Layout.Styles) Enum.Parse ( typeof ( Layout.Styles ), key, true );
    store.ClearValue ( style );
  }
  protected override void ReplaceStyleValue ( string key, string value ) {
    Layout.Styles style = (Layout.Styles) Enum.Parse ( typeof ( Layout.Styles ), key, true );
    store.TryParseValue ( style, value );
  }
  protected override void ClearStyles () {
    // Each key currently in the base map is cleared in the store through RemoveStyle.
    foreach ( string key in cuy.Keys ) RemoveStyle ( key );
  }
}
