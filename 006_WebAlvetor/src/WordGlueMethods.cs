/*
 * Holds three helpers for border and color handling. BorderSpec carries a rectangle, four optional
 * border lines and clipping flags. It can pick one line by a fixed priority, strip the lines that
 * differ from it, or clear the slots another spec fills. AliasResolver swaps two case-insensitive
 * names for replacements and passes every other name through. ColorNames builds a name-to-hex
 * table and its reverse once in a static constructor, then converts between System.Drawing.Color
 * values, hex strings and names, leaving unknown strings unchanged on either lookup.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;

internal partial struct BorderSpec
{
  /// <summary>
  /// Rectangle the border set applies to; WithoutOtherLinks copies it as is, but resets it to
  /// default when it finds no line at all.
  /// </summary>
  public Rect Bounds;
  /// <summary>
  /// GetPrimaryLink ranks the four slots Primary, Tertiary, Secondary, Fallback, which is not the
  /// order the fields are declared in; a null slot means no line.
  /// </summary>
  public BorderLine PrimaryLink;
  public BorderLine SecondaryLink;
  public BorderLine TertiaryLink;
  public BorderLine FallbackLink;
  /// <summary>
  /// The constructor starts these clipping flags at their default value, and no method here reads
  /// or sets them, though WithoutOtherLinks carries them into its result.
  /// </summary>
  public StrokeClipping Flags;

  /// <summary>
  /// Parameters arrive as primary, tertiary, secondary, fallback, so callers must pass tertiary
  /// third and secondary fourth; each goes into the field of the same name. Flags is assigned first
  /// because a struct constructor has to set every field before it returns.
  /// </summary>
  public BorderSpec(Rect bounds, BorderLine primary, BorderLine tertiary, BorderLine secondary, BorderLine fallback)
  {
    Flags = default(StrokeClipping);
    this.Bounds = bounds;
    this.PrimaryLink = primary;
    this.TertiaryLink = tertiary;
    this.SecondaryLink = secondary;
    this.FallbackLink = fallback;
  }

  /// <summary>
  /// Returns true if any slot holds a line whose HasStyle is true; the fallback is checked only
  /// when primary, secondary and tertiary are all null or unstyled. A spec whose lines are all
  /// present but unstyled returns false, so presence alone does not count.
  /// </summary>
  public bool AnyLinkActive()
  {
    if ((this.PrimaryLink == null || !this.PrimaryLink.HasStyle()) && (this.SecondaryLink == null || !this.SecondaryLink.HasStyle()) && (this.TertiaryLink == null || !this.TertiaryLink.HasStyle()))
    {
      // Reached only when the other three slots are empty or unstyled, so the answer rests on the
      // fallback alone.
      return this.FallbackLink != null && this.FallbackLink.HasStyle();
    }
    return true;
  }

  /// <summary>
  /// Keeps only the lines equal to the one GetPrimaryLink picks and nulls the rest, working on a
  /// copy so this spec is unchanged. Example: Primary null, Tertiary A, Secondary equal to A,
  /// Fallback B gives Tertiary A, Secondary kept, Fallback null. Styling is not consulted, so an
  /// unstyled line can be the one kept.
  /// </summary>
  public BorderSpec WithoutOtherLinks()
  {
    BorderLine primary = GetPrimaryLink();
    // With all four slots null the result is a default spec, which drops Bounds and Flags too
    // instead of copying them.
    if (primary == null)
      return new BorderSpec();
    // Struct assignment copies every field, so the nulling below changes only result, never this
    // instance.
    BorderSpec result = this;
    // The chosen line equals itself under Equals, so its own slot survives; any other slot
    // survives only if it equals the chosen line.
    if (this.PrimaryLink != null && !this.PrimaryLink.Equals(primary))
      result.PrimaryLink = null;
    if (this.FallbackLink != null && !this.FallbackLink.Equals(primary))
      result.FallbackLink = null;
    if (this.SecondaryLink != null && !this.SecondaryLink.Equals(primary))
      result.SecondaryLink = null;
    if (this.TertiaryLink != null && !this.TertiaryLink.Equals(primary))
      result.TertiaryLink = null;
    return result;
  }

  /// <summary>
  /// Nulls each slot of this spec whose matching slot in other is non-null; other's lines are not
  /// compared or copied, only their presence matters. Bounds and Flags are left alone. It changes
  /// the spec in place, so calling it on a copy, such as a value read from a collection, leaves the
  /// stored spec unchanged.
  /// </summary>
  public void ClearLinksFrom(BorderSpec other)
  {
    if (other.SecondaryLink != null)
      this.SecondaryLink = null;
    if (other.PrimaryLink != null)
      this.PrimaryLink = null;
    if (other.TertiaryLink != null)
      this.TertiaryLink = null;
    // Returns early when other has no fallback, which leaves this spec's fallback in place.
    if (!(other.FallbackLink != null))
      return;
    this.FallbackLink = null;
  }

  /// <summary>
  /// Picks by presence only, not by HasStyle, in the order Primary, Tertiary, Secondary, Fallback,
  /// and returns null when all four are null. WithoutOtherLinks relies on this order to decide
  /// which line it keeps.
  /// </summary>
  internal BorderLine GetPrimaryLink()
  {
    if (this.PrimaryLink != null)
      return this.PrimaryLink;
    if (this.TertiaryLink != null)
      return this.TertiaryLink;
    if (this.SecondaryLink != null)
      return this.SecondaryLink;
    if (this.FallbackLink != null)
      return this.FallbackLink;
    return null;
  }
}

/// <summary>
/// Maps two fixed names, matched ordinally without regard to case, to replacement strings; Resolve
/// hands back any other name as given.
/// </summary>
internal static class AliasResolver
{
  private static readonly Dictionary<string, string> aliases;

  static AliasResolver()
  {
    // Dictionary.Add throws on a repeated key, and an exception here would make the type fail to
    // initialize on first use.
    AliasResolver.aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    AliasResolver.aliases.Add(ResourceStrings.GetString(-1833385604), ResourceStrings.GetString(-1833384699));
    AliasResolver.aliases.Add(ResourceStrings.GetString(-1833385624), ResourceStrings.GetString(-1833385706));
  }

  /// <summary>
  /// Returns the mapped replacement or the input itself; a null name makes TryGetValue throw
  /// ArgumentNullException.
  /// </summary>
  public static string Resolve(string name)
  {
    string s;
    return !AliasResolver.aliases.TryGetValue(name, out s) ? name : s;
  }
}

internal static class ColorNames
{
  /// <summary>
  /// Both tables are filled once in the static constructor and only read afterwards; hexToNames is
  /// derived from namesToHex at that moment, so later changes to namesToHex would not reach it.
  /// </summary>
  private static Dictionary<string, string> namesToHex;
  private static Dictionary<string, string> hexToNames;

  static ColorNames()
  {
    // Entries are set through the indexer, so a repeated name overwrites the earlier one instead
    // of throwing as Add would. Several names are given the same value key, which matters for the
    // reverse table built at the end.
    ColorNames.namesToHex = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379174)] = ResourceStrings.GetString(-1833379190);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379144)] = ResourceStrings.GetString(-1833379155);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833378981)] = ResourceStrings.GetString(-1833379004);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833378958)] = ResourceStrings.GetString(-1833378971);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379053)] = ResourceStrings.GetString(-1833379041);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379059)] = ResourceStrings.GetString(-1833379015);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379033)] = ResourceStrings.GetString(-1833378862);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833378880)] = ResourceStrings.GetString(-1833378868);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833378822)] = ResourceStrings.GetString(-1833378927);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833378913)] = ResourceStrings.GetString(-1833378936);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833378890)] = ResourceStrings.GetString(-1833378903);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379753)] = ResourceStrings.GetString(-1833379773);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379727)] = ResourceStrings.GetString(-1833379743);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379729)] = ResourceStrings.GetString(-1833379809);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379827)] = ResourceStrings.GetString(-1833379780);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379798)] = ResourceStrings.GetString(-1833379622);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379640)] = ResourceStrings.GetString(-1833379596);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379614)] = ResourceStrings.GetString(-1833379687);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379705)] = ResourceStrings.GetString(-1833379660);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379678)] = ResourceStrings.GetString(-1833379504);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379490)] = ResourceStrings.GetString(-1833379004);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379509)] = ResourceStrings.GetString(-1833379464);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379482)] = ResourceStrings.GetString(-1833379561);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379579)] = ResourceStrings.GetString(-1833379527);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379545)] = ResourceStrings.GetString(-1833379372);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379390)] = ResourceStrings.GetString(-1833379372);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379341)] = ResourceStrings.GetString(-1833379357);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379439)] = ResourceStrings.GetString(-1833379455);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379441)] = ResourceStrings.GetString(-1833379423);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379409)] = ResourceStrings.GetString(-1833380286);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380240)] = ResourceStrings.GetString(-1833380253);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380335)] = ResourceStrings.GetString(-1833380352);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380338)] = ResourceStrings.GetString(-1833380292);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380310)] = ResourceStrings.GetString(-1833380131);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380149)] = ResourceStrings.GetString(-1833380100);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380118)] = ResourceStrings.GetString(-1833380194);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380212)] = ResourceStrings.GetString(-1833380192);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380178)] = ResourceStrings.GetString(-1833380192);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380030)] = ResourceStrings.GetString(-1833379978);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379996)] = ResourceStrings.GetString(-1833380073);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380091)] = ResourceStrings.GetString(-1833380046);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380064)] = ResourceStrings.GetString(-1833379886);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379904)] = ResourceStrings.GetString(-1833379890);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379844)] = ResourceStrings.GetString(-1833379890);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379862)] = ResourceStrings.GetString(-1833379939);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379957)] = ResourceStrings.GetString(-1833379909);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833379927)] = ResourceStrings.GetString(-1833380773);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380791)] = ResourceStrings.GetString(-1833380741);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380759)] = ResourceStrings.GetString(-1833380841);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380859)] = ResourceStrings.GetString(-1833380811);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380829)] = ResourceStrings.GetString(-1833380654);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380672)] = ResourceStrings.GetString(-1833380659);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380613)] = ResourceStrings.GetString(-1833380629);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380711)] = ResourceStrings.GetString(-1833380734);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380688)] = ResourceStrings.GetString(-1833380734);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380675)] = ResourceStrings.GetString(-1833380695);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380521)] = ResourceStrings.GetString(-1833380535);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380489)] = ResourceStrings.GetString(-1833380508);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380590)] = ResourceStrings.GetString(-1833380608);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380594)] = ResourceStrings.GetString(-1833380546);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380564)] = ResourceStrings.GetString(-1833380389);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380407)] = ResourceStrings.GetString(-1833380363);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380381)] = ResourceStrings.GetString(-1833380369);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380451)] = ResourceStrings.GetString(-1833380470);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380424)] = ResourceStrings.GetString(-1833380436);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381286)] = ResourceStrings.GetString(-1833381302);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381256)] = ResourceStrings.GetString(-1833381267);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381349)] = ResourceStrings.GetString(-1833381365);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381319)] = ResourceStrings.GetString(-1833381336);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381162)] = ResourceStrings.GetString(-1833381178);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381132)] = ResourceStrings.GetString(-1833381231);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381217)] = ResourceStrings.GetString(-1833381233);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381187)] = ResourceStrings.GetString(-1833381233);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381203)] = ResourceStrings.GetString(-1833381028);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381046)] = ResourceStrings.GetString(-1833380998);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381016)] = ResourceStrings.GetString(-1833381094);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381112)] = ResourceStrings.GetString(-1833381060);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381078)] = ResourceStrings.GetString(-1833380897);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380915)] = ResourceStrings.GetString(-1833380896);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380882)] = ResourceStrings.GetString(-1833380896);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380987)] = ResourceStrings.GetString(-1833380936);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833380954)] = ResourceStrings.GetString(-1833381800);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381818)] = ResourceStrings.GetString(-1833381773);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381791)] = ResourceStrings.GetString(-1833381871);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381857)] = ResourceStrings.GetString(-1833381877);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381831)] = ResourceStrings.GetString(-1833380841);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381849)] = ResourceStrings.GetString(-1833381678);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381696)] = ResourceStrings.GetString(-1833381639);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381657)] = ResourceStrings.GetString(-1833381738);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381756)] = ResourceStrings.GetString(-1833381703);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381721)] = ResourceStrings.GetString(-1833381544);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381562)] = ResourceStrings.GetString(-1833381507);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381525)] = ResourceStrings.GetString(-1833381631);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381617)] = ResourceStrings.GetString(-1833381593);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381419)] = ResourceStrings.GetString(-1833381429);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381383)] = ResourceStrings.GetString(-1833381393);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381475)] = ResourceStrings.GetString(-1833381490);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381444)] = ResourceStrings.GetString(-1833381460);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382310)] = ResourceStrings.GetString(-1833382326);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382280)] = ResourceStrings.GetString(-1833382295);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382377)] = ResourceStrings.GetString(-1833382391);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382345)] = ResourceStrings.GetString(-1833382368);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382354)] = ResourceStrings.GetString(-1833382180);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382198)] = ResourceStrings.GetString(-1833382154);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382172)] = ResourceStrings.GetString(-1833382252);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382270)] = ResourceStrings.GetString(-1833382223);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382209)] = ResourceStrings.GetString(-1833382225);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382051)] = ResourceStrings.GetString(-1833382072);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382026)] = ResourceStrings.GetString(-1833382038);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382120)] = ResourceStrings.GetString(-1833382136);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382090)] = ResourceStrings.GetString(-1833382102);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381928)] = ResourceStrings.GetString(-1833381940);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381894)] = ResourceStrings.GetString(-1833381907);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381989)] = ResourceStrings.GetString(-1833382005);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833381959)] = ResourceStrings.GetString(-1833381982);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382832)] = ResourceStrings.GetString(-1833382819);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382837)] = ResourceStrings.GetString(-1833382796);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382814)] = ResourceStrings.GetString(-1833382891);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382909)] = ResourceStrings.GetString(-1833382898);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382852)] = ResourceStrings.GetString(-1833382704);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382690)] = ResourceStrings.GetString(-1833382712);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382666)] = ResourceStrings.GetString(-1833382682);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382764)] = ResourceStrings.GetString(-1833382780);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382734)] = ResourceStrings.GetString(-1833382748);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382574)] = ResourceStrings.GetString(-1833382591);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382577)] = ResourceStrings.GetString(-1833382530);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382548)] = ResourceStrings.GetString(-1833382627);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382645)] = ResourceStrings.GetString(-1833382600);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382618)] = ResourceStrings.GetString(-1833382443);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382461)] = ResourceStrings.GetString(-1833382450);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382404)] = ResourceStrings.GetString(-1833382422);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382504)] = ResourceStrings.GetString(-1833382520);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833382474)] = ResourceStrings.GetString(-1833382490);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383340)] = ResourceStrings.GetString(-1833382490);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383356)] = ResourceStrings.GetString(-1833383311);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383297)] = ResourceStrings.GetString(-1833383407);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383393)] = ResourceStrings.GetString(-1833383409);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383363)] = ResourceStrings.GetString(-1833383385);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383211)] = ResourceStrings.GetString(-1833383202);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383220)] = ResourceStrings.GetString(-1833383174);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383192)] = ResourceStrings.GetString(-1833383273);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383291)] = ResourceStrings.GetString(-1833383243);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383261)] = ResourceStrings.GetString(-1833383250);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383076)] = ResourceStrings.GetString(-1833383096);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383050)] = ResourceStrings.GetString(-1833383070);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383152)] = ResourceStrings.GetString(-1833383165);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383119)] = ResourceStrings.GetString(-1833383108);
    ColorNames.namesToHex[ResourceStrings.GetString(-1833383126)] = ResourceStrings.GetString(-1833382948);
    // The reverse table is built by walking namesToHex and setting each value as a key. Where
    // several names share one hex value, the name enumerated last wins, and only that name comes
    // back from HexToName or TryHexToName; Dictionary enumeration order is not a documented
    // guarantee.
    ColorNames.hexToNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
    foreach (KeyValuePair<string, string> keyValuePair in ColorNames.namesToHex)
      ColorNames.hexToNames[keyValuePair.Value] = keyValuePair.Key;
  }

  /// <summary>
  /// Formats R, G and B with the same resource format string after a resource prefix, then swaps
  /// the whole string for a color name when the reverse table holds one. Alpha is appended only
  /// when it is not 255, and after the name lookup, so a partly transparent named color comes back
  /// as name, separator and alpha.
  /// </summary>
  public static string ToHexString(System.Drawing.Color color)
  {
    string s = ResourceStrings.GetString(-1833396195) + color.R.ToString(ResourceStrings.GetString(-1833382966)) + color.G.ToString(ResourceStrings.GetString(-1833382966)) + color.B.ToString(ResourceStrings.GetString(-1833382966));
    string htmlNamedColors = ColorNames.HexToName(s);
    if (color.A != byte.MaxValue)
    {
      return htmlNamedColors + ResourceStrings.GetString(-1833392642) + color.A.ToString(ResourceStrings.GetString(-1833382966));
    }
    return htmlNamedColors;
  }

  /// <summary>
  /// Splits at the first '*'. The part before it goes through NameToHex, and characters 1-2, 3-4
  /// and 5-6 are read as hex bytes for red, green and blue; character 0 is never read. Example:
  /// "xFF8000*80" gives red 255, green 128, blue 0 and alpha 128 from the two digits after '*'.
  /// Without a '*', alpha is 255.
  /// </summary>
  public static System.Drawing.Color ParseColor(string value)
  {
    // Trim runs outside the try, so a null value throws NullReferenceException rather than
    // FormatException.
    value = value.Trim();
    try
    {
      int length = value.IndexOf('*');
      string str = null;
      if (length >= 0)
      {
        // The suffix keeps the '*' at its index 0, which is why the alpha digits are read from
        // index 1.
        str = value.Substring(length);
        value = value.Substring(0, length);
      }
      value = ColorNames.NameToHex(value);
      // Text after the sixth character is ignored. An empty or too short value makes Substring
      // throw; a value starting with '*', for one, leaves nothing before it.
      byte red = Convert.ToByte(value.Substring(1, 2), 16);
      byte green = Convert.ToByte(value.Substring(3, 2), 16);
      byte blue = Convert.ToByte(value.Substring(5, 2), 16);
      byte num = str == null ? byte.MaxValue : Convert.ToByte(str.Substring(1, 2), 16);
      return System.Drawing.Color.FromArgb((int) num, (int) red, (int) green, (int) blue);
    }
    catch (Exception ex)
    {
      // Every failure inside the try, whether bad hex digits, short input or a short suffix, is
      // rethrown as FormatException with the original as inner exception.
      throw new FormatException(ResourceStrings.GetString(-1833382923), ex);
    }
  }

  /// <summary>
  /// Returns the name registered for hex, matched without regard to case, or hex unchanged when
  /// none is.
  /// </summary>
  public static string HexToName(string hex)
  {
    string str;
    if (ColorNames.hexToNames.TryGetValue(hex, out str))
      hex = str;
    return hex;
  }

  /// <summary>
  /// An unknown name, including a string that is already hex, comes back unchanged, which lets
  /// ParseColor accept names and hex alike.
  /// </summary>
  public static string NameToHex(string name)
  {
    string str;
    if (ColorNames.namesToHex.TryGetValue(name, out str))
      name = str;
    return name;
  }

  /// <summary>
  /// Unlike HexToName, a miss is signalled by returning false, with name left null.
  /// </summary>
  public static bool TryHexToName(string hex, out string name)
  {
    name = null;
    return ColorNames.hexToNames.TryGetValue(hex, out name);
  }

  /// <summary>
  /// Returns false with hex null when the name is not in the table.
  /// </summary>
  public static bool TryNameToHex(string name, out string hex)
  {
    hex = null;
    return ColorNames.namesToHex.TryGetValue(name, out hex);
  }
}
