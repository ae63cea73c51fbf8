/*
 * Converts between System.Drawing.Color and text, using a two-way lookup between names and their
 * canonical strings. The static constructor fills canonicalNames once and derives aliases as its
 * inverse, so both tables are ready before any method runs. FormatColor builds a canonical RGB
 * string, swaps it for a name through ToAlias, and appends alpha only when the color is not
 * opaque. ParseColor runs the other way: it strips an optional '*' alpha suffix, maps a name to
 * its canonical string through ToCanonicalName, then reads three hex byte pairs. Both tables
 * ignore letter case.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Utilities;
using System.Drawing;

internal static class ColorNames
{
    /// <summary>
    /// Maps each name key to its canonical string, compared with InvariantCultureIgnoreCase so
    /// letter case does not matter. ParseColor expects each value to be one leading character
    /// followed by six hex digits, because after the lookup it reads characters 1 to 6.
    /// </summary>
    private static Dictionary<string, string> canonicalNames;

    /// <summary>
    /// Inverse of canonicalNames, from canonical string back to a name. Where two names share one
    /// canonical string, only one survives here, and FormatColor emits that one name for the color.
    /// </summary>
    private static Dictionary<string, string> aliases;

    /// <summary>
    /// Runs once, before any member is first used. After it finishes, nothing in this class changes
    /// either table again, so every later call only reads them.
    /// </summary>
    static ColorNames()
    {
        // Entries go in through the indexer rather than Add, so a repeated key would overwrite its
        // earlier value instead of throwing.
        canonicalNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        canonicalNames[StringTable.dtg(-1932932708)] = StringTable.dtg(-1932932724);
        canonicalNames[StringTable.dtg(-1932932674)] = StringTable.dtg(-1932932693);
        canonicalNames[StringTable.dtg(-1932933027)] = StringTable.dtg(-1932933054);
        canonicalNames[StringTable.dtg(-1932933004)] = StringTable.dtg(-1932933021);
        canonicalNames[StringTable.dtg(-1932933099)] = StringTable.dtg(-1932933095);
        canonicalNames[StringTable.dtg(-1932933109)] = StringTable.dtg(-1932933057);
        canonicalNames[StringTable.dtg(-1932933087)] = StringTable.dtg(-1932932908);
        canonicalNames[StringTable.dtg(-1932932922)] = StringTable.dtg(-1932932918);
        canonicalNames[StringTable.dtg(-1932932868)] = StringTable.dtg(-1932932969);
        canonicalNames[StringTable.dtg(-1932932967)] = StringTable.dtg(-1932932978);
        canonicalNames[StringTable.dtg(-1932932944)] = StringTable.dtg(-1932932945);
        canonicalNames[StringTable.dtg(-1932932271)] = StringTable.dtg(-1932932283);
        canonicalNames[StringTable.dtg(-1932932233)] = StringTable.dtg(-1932932249);
        canonicalNames[StringTable.dtg(-1932932247)] = StringTable.dtg(-1932932327);
        canonicalNames[StringTable.dtg(-1932932341)] = StringTable.dtg(-1932932294);
        canonicalNames[StringTable.dtg(-1932932308)] = StringTable.dtg(-1932932132);
        canonicalNames[StringTable.dtg(-1932932146)] = StringTable.dtg(-1932932110);
        canonicalNames[StringTable.dtg(-1932932124)] = StringTable.dtg(-1932932193);
        canonicalNames[StringTable.dtg(-1932932223)] = StringTable.dtg(-1932932174);
        canonicalNames[StringTable.dtg(-1932932188)] = StringTable.dtg(-1932932522);
        // This value is also assigned to an earlier name, one of several such pairs in the table.
        // Both names parse to the same color, but the color formats back to only one of them.
        canonicalNames[StringTable.dtg(-1932932520)] = StringTable.dtg(-1932933054);
        canonicalNames[StringTable.dtg(-1932932531)] = StringTable.dtg(-1932932482);
        canonicalNames[StringTable.dtg(-1932932512)] = StringTable.dtg(-1932932591);
        canonicalNames[StringTable.dtg(-1932932605)] = StringTable.dtg(-1932932545);
        canonicalNames[StringTable.dtg(-1932932575)] = StringTable.dtg(-1932932398);
        // Same value as the entry just above, so both names resolve to one canonical string.
        canonicalNames[StringTable.dtg(-1932932412)] = StringTable.dtg(-1932932398);
        canonicalNames[StringTable.dtg(-1932932363)] = StringTable.dtg(-1932932379);
        canonicalNames[StringTable.dtg(-1932932457)] = StringTable.dtg(-1932932473);
        canonicalNames[StringTable.dtg(-1932932471)] = StringTable.dtg(-1932932441);
        canonicalNames[StringTable.dtg(-1932932439)] = StringTable.dtg(-1932933820);
        canonicalNames[StringTable.dtg(-1932933770)] = StringTable.dtg(-1932933787);
        canonicalNames[StringTable.dtg(-1932933865)] = StringTable.dtg(-1932933882);
        canonicalNames[StringTable.dtg(-1932933880)] = StringTable.dtg(-1932933830);
        canonicalNames[StringTable.dtg(-1932933844)] = StringTable.dtg(-1932933669);
        canonicalNames[StringTable.dtg(-1932933683)] = StringTable.dtg(-1932933638);
        canonicalNames[StringTable.dtg(-1932933652)] = StringTable.dtg(-1932933736);
        canonicalNames[StringTable.dtg(-1932933750)] = StringTable.dtg(-1932933722);
        canonicalNames[StringTable.dtg(-1932933720)] = StringTable.dtg(-1932933722);
        canonicalNames[StringTable.dtg(-1932934076)] = StringTable.dtg(-1932934032);
        canonicalNames[StringTable.dtg(-1932934046)] = StringTable.dtg(-1932934127);
        canonicalNames[StringTable.dtg(-1932934141)] = StringTable.dtg(-1932934092);
        canonicalNames[StringTable.dtg(-1932934106)] = StringTable.dtg(-1932933932);
        canonicalNames[StringTable.dtg(-1932933946)] = StringTable.dtg(-1932933944);
        canonicalNames[StringTable.dtg(-1932933894)] = StringTable.dtg(-1932933944);
        canonicalNames[StringTable.dtg(-1932933908)] = StringTable.dtg(-1932933989);
        canonicalNames[StringTable.dtg(-1932934003)] = StringTable.dtg(-1932933955);
        canonicalNames[StringTable.dtg(-1932933969)] = StringTable.dtg(-1932933283);
        canonicalNames[StringTable.dtg(-1932933297)] = StringTable.dtg(-1932933251);
        canonicalNames[StringTable.dtg(-1932933265)] = StringTable.dtg(-1932933359);
        canonicalNames[StringTable.dtg(-1932933373)] = StringTable.dtg(-1932933325);
        canonicalNames[StringTable.dtg(-1932933339)] = StringTable.dtg(-1932933164);
        canonicalNames[StringTable.dtg(-1932933178)] = StringTable.dtg(-1932933173);
        canonicalNames[StringTable.dtg(-1932933123)] = StringTable.dtg(-1932933139);
        canonicalNames[StringTable.dtg(-1932933217)] = StringTable.dtg(-1932933244);
        canonicalNames[StringTable.dtg(-1932933194)] = StringTable.dtg(-1932933244);
        canonicalNames[StringTable.dtg(-1932933189)] = StringTable.dtg(-1932933201);
        canonicalNames[StringTable.dtg(-1932933551)] = StringTable.dtg(-1932933553);
        canonicalNames[StringTable.dtg(-1932933519)] = StringTable.dtg(-1932933534);
        canonicalNames[StringTable.dtg(-1932933612)] = StringTable.dtg(-1932933626);
        canonicalNames[StringTable.dtg(-1932933624)] = StringTable.dtg(-1932933576);
        canonicalNames[StringTable.dtg(-1932933590)] = StringTable.dtg(-1932933411);
        canonicalNames[StringTable.dtg(-1932933425)] = StringTable.dtg(-1932933389);
        canonicalNames[StringTable.dtg(-1932933403)] = StringTable.dtg(-1932933399);
        canonicalNames[StringTable.dtg(-1932933477)] = StringTable.dtg(-1932933492);
        canonicalNames[StringTable.dtg(-1932933442)] = StringTable.dtg(-1932933462);
        canonicalNames[StringTable.dtg(-1932934820)] = StringTable.dtg(-1932934836);
        canonicalNames[StringTable.dtg(-1932934786)] = StringTable.dtg(-1932934805);
        canonicalNames[StringTable.dtg(-1932934883)] = StringTable.dtg(-1932934899);
        canonicalNames[StringTable.dtg(-1932934849)] = StringTable.dtg(-1932934866);
        canonicalNames[StringTable.dtg(-1932934704)] = StringTable.dtg(-1932934720);
        canonicalNames[StringTable.dtg(-1932934670)] = StringTable.dtg(-1932934761);
        canonicalNames[StringTable.dtg(-1932934759)] = StringTable.dtg(-1932934775);
        canonicalNames[StringTable.dtg(-1932934725)] = StringTable.dtg(-1932934775);
        canonicalNames[StringTable.dtg(-1932934741)] = StringTable.dtg(-1932935078);
        canonicalNames[StringTable.dtg(-1932935092)] = StringTable.dtg(-1932935044);
        canonicalNames[StringTable.dtg(-1932935058)] = StringTable.dtg(-1932935140);
        canonicalNames[StringTable.dtg(-1932935154)] = StringTable.dtg(-1932935110);
        canonicalNames[StringTable.dtg(-1932935124)] = StringTable.dtg(-1932934951);
        canonicalNames[StringTable.dtg(-1932934965)] = StringTable.dtg(-1932934938);
        canonicalNames[StringTable.dtg(-1932934936)] = StringTable.dtg(-1932934938);
        canonicalNames[StringTable.dtg(-1932935037)] = StringTable.dtg(-1932934978);
        canonicalNames[StringTable.dtg(-1932935008)] = StringTable.dtg(-1932934306);
        canonicalNames[StringTable.dtg(-1932934336)] = StringTable.dtg(-1932934283);
        canonicalNames[StringTable.dtg(-1932934297)] = StringTable.dtg(-1932934377);
        canonicalNames[StringTable.dtg(-1932934375)] = StringTable.dtg(-1932934387);
        canonicalNames[StringTable.dtg(-1932934337)] = StringTable.dtg(-1932933359);
        canonicalNames[StringTable.dtg(-1932934367)] = StringTable.dtg(-1932934188);
        canonicalNames[StringTable.dtg(-1932934202)] = StringTable.dtg(-1932934145);
        canonicalNames[StringTable.dtg(-1932934175)] = StringTable.dtg(-1932934256);
        canonicalNames[StringTable.dtg(-1932934270)] = StringTable.dtg(-1932934209);
        canonicalNames[StringTable.dtg(-1932934239)] = StringTable.dtg(-1932934562);
        canonicalNames[StringTable.dtg(-1932934592)] = StringTable.dtg(-1932934533);
        canonicalNames[StringTable.dtg(-1932934547)] = StringTable.dtg(-1932934649);
        canonicalNames[StringTable.dtg(-1932934647)] = StringTable.dtg(-1932934623);
        canonicalNames[StringTable.dtg(-1932934445)] = StringTable.dtg(-1932934451);
        canonicalNames[StringTable.dtg(-1932934401)] = StringTable.dtg(-1932934423);
        canonicalNames[StringTable.dtg(-1932934501)] = StringTable.dtg(-1932934520);
        canonicalNames[StringTable.dtg(-1932934470)] = StringTable.dtg(-1932934486);
        canonicalNames[StringTable.dtg(-1932927652)] = StringTable.dtg(-1932927668);
        canonicalNames[StringTable.dtg(-1932927618)] = StringTable.dtg(-1932927633);
        canonicalNames[StringTable.dtg(-1932927727)] = StringTable.dtg(-1932927729);
        canonicalNames[StringTable.dtg(-1932927695)] = StringTable.dtg(-1932927706);
        canonicalNames[StringTable.dtg(-1932927704)] = StringTable.dtg(-1932927526);
        canonicalNames[StringTable.dtg(-1932927540)] = StringTable.dtg(-1932927504);
        canonicalNames[StringTable.dtg(-1932927518)] = StringTable.dtg(-1932927598);
        canonicalNames[StringTable.dtg(-1932927612)] = StringTable.dtg(-1932927561);
        canonicalNames[StringTable.dtg(-1932927559)] = StringTable.dtg(-1932927575);
        canonicalNames[StringTable.dtg(-1932927909)] = StringTable.dtg(-1932927922);
        canonicalNames[StringTable.dtg(-1932927888)] = StringTable.dtg(-1932927892);
        canonicalNames[StringTable.dtg(-1932927970)] = StringTable.dtg(-1932927986);
        canonicalNames[StringTable.dtg(-1932927952)] = StringTable.dtg(-1932927956);
        canonicalNames[StringTable.dtg(-1932927778)] = StringTable.dtg(-1932927798);
        canonicalNames[StringTable.dtg(-1932927748)] = StringTable.dtg(-1932927765);
        canonicalNames[StringTable.dtg(-1932927843)] = StringTable.dtg(-1932927859);
        canonicalNames[StringTable.dtg(-1932927809)] = StringTable.dtg(-1932927836);
        canonicalNames[StringTable.dtg(-1932927146)] = StringTable.dtg(-1932927141);
        canonicalNames[StringTable.dtg(-1932927155)] = StringTable.dtg(-1932927118);
        canonicalNames[StringTable.dtg(-1932927132)] = StringTable.dtg(-1932927213);
        canonicalNames[StringTable.dtg(-1932927227)] = StringTable.dtg(-1932927224);
        canonicalNames[StringTable.dtg(-1932927174)] = StringTable.dtg(-1932927018);
        canonicalNames[StringTable.dtg(-1932927016)] = StringTable.dtg(-1932927026);
        canonicalNames[StringTable.dtg(-1932926992)] = StringTable.dtg(-1932927008);
        canonicalNames[StringTable.dtg(-1932927086)] = StringTable.dtg(-1932927102);
        canonicalNames[StringTable.dtg(-1932927052)] = StringTable.dtg(-1932927070);
        canonicalNames[StringTable.dtg(-1932927404)] = StringTable.dtg(-1932927417);
        canonicalNames[StringTable.dtg(-1932927415)] = StringTable.dtg(-1932927368);
        canonicalNames[StringTable.dtg(-1932927382)] = StringTable.dtg(-1932927461);
        canonicalNames[StringTable.dtg(-1932927475)] = StringTable.dtg(-1932927426);
        canonicalNames[StringTable.dtg(-1932927456)] = StringTable.dtg(-1932927277);
        canonicalNames[StringTable.dtg(-1932927291)] = StringTable.dtg(-1932927288);
        canonicalNames[StringTable.dtg(-1932927238)] = StringTable.dtg(-1932927252);
        canonicalNames[StringTable.dtg(-1932927330)] = StringTable.dtg(-1932927346);
        canonicalNames[StringTable.dtg(-1932927312)] = StringTable.dtg(-1932927328);
        canonicalNames[StringTable.dtg(-1932928686)] = StringTable.dtg(-1932927328);
        canonicalNames[StringTable.dtg(-1932928702)] = StringTable.dtg(-1932928649);
        canonicalNames[StringTable.dtg(-1932928647)] = StringTable.dtg(-1932928745);
        canonicalNames[StringTable.dtg(-1932928743)] = StringTable.dtg(-1932928759);
        canonicalNames[StringTable.dtg(-1932928709)] = StringTable.dtg(-1932928735);
        canonicalNames[StringTable.dtg(-1932928557)] = StringTable.dtg(-1932928552);
        canonicalNames[StringTable.dtg(-1932928566)] = StringTable.dtg(-1932928516);
        canonicalNames[StringTable.dtg(-1932928530)] = StringTable.dtg(-1932928623);
        canonicalNames[StringTable.dtg(-1932928637)] = StringTable.dtg(-1932928589);
        canonicalNames[StringTable.dtg(-1932928603)] = StringTable.dtg(-1932928600);
        canonicalNames[StringTable.dtg(-1932928934)] = StringTable.dtg(-1932928946);
        canonicalNames[StringTable.dtg(-1932928912)] = StringTable.dtg(-1932928924);
        canonicalNames[StringTable.dtg(-1932929002)] = StringTable.dtg(-1932929019);
        canonicalNames[StringTable.dtg(-1932928969)] = StringTable.dtg(-1932928966);
        canonicalNames[StringTable.dtg(-1932928980)] = StringTable.dtg(-1932928806);
        // Built only after canonicalNames is complete, and with the same case-insensitive
        // comparer.
        aliases = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        // Each value becomes a key. When several names share a value, the name enumerated last
        // overwrites the others, and the indexer keeps the duplicate values from throwing.
        foreach (KeyValuePair<string, string> item in canonicalNames)
        {
            aliases[item.Value] = item.Key;
        }
    }

    /// <summary>
    /// Produces the canonical prefix plus R, G and B, each formatted with the same format string,
    /// and replaces that text with a name when one exists. Alpha is appended after the name lookup,
    /// so a semi-transparent named color comes out as the name followed by the alpha part.
    /// </summary>
    public static string FormatColor(Color a)
    {
        string text = StringTable.dtg(-1932948709) + a.R.ToString(StringTable.dtg(-1932928820)) + a.G.ToString(StringTable.dtg(-1932928820)) + a.B.ToString(StringTable.dtg(-1932928820));
        text = ToAlias(text);
        // Opaque colors (A = 255) get no alpha part, which matches ParseColor defaulting alpha to
        // 255 when it finds no '*'.
        if (a.A != 255)
        {
            return text + StringTable.dtg(-1932937480) + a.A.ToString(StringTable.dtg(-1932928820));
        }
        return text;
    }

    /// <summary>
    /// Accepts a name or a canonical string, optionally followed by '*' and two hex digits of
    /// alpha. For input made of any first character followed by FF8000*80, the suffix gives alpha
    /// 0x80 = 128 and the rest gives R = 255, G = 128, B = 0. Without a suffix, alpha is 255.
    /// </summary>
    public static Color ParseColor(string a)
    {
        // Trim runs outside the try block, so a null argument surfaces as NullReferenceException
        // rather than the FormatException thrown for other bad input.
        a = a.Trim();
        try
        {
            // Only the first '*' splits the string. The suffix keeps the '*' itself, which is why
            // its hex digits are read from index 1.
            int num = a.IndexOf('*');
            string text = null;
            if (num >= 0)
            {
                text = a.Substring(num);
                a = a.Substring(0, num);
            }
            // Unknown text passes through unchanged, so a canonical string given directly is
            // parsed as it is.
            a = ToCanonicalName(a);
            // Character 0 is skipped without any check, and anything after index 6 is ignored. A
            // string shorter than seven characters, or one with non-hex digits, throws here.
            byte r = Convert.ToByte(a.Substring(1, 2), 16);
            byte g = Convert.ToByte(a.Substring(3, 2), 16);
            byte b = Convert.ToByte(a.Substring(5, 2), 16);
            // Only the two characters after '*' are read, so any further characters in the suffix
            // are ignored.
            return Color.FromArgb((text != null) ? Convert.ToByte(text.Substring(1, 2), 16) : 255, r, g, b);
        }
        catch (Exception innerException)
        {
            // Every failure inside the try, including out-of-range substrings and bad hex, is
            // rethrown as FormatException with the original exception as InnerException.
            throw new FormatException(StringTable.dtg(-1932928781), innerException);
        }
    }

    /// <summary>
    /// Returns the name for a canonical string, or the input unchanged when no name is known. A
    /// null argument makes Dictionary.TryGetValue throw ArgumentNullException.
    /// </summary>
    public static string ToAlias(string a)
    {
        string value = null;
        if (aliases.TryGetValue(a, out value))
        {
            a = value;
        }
        return a;
    }

    /// <summary>
    /// Counterpart of ToAlias over canonicalNames: a known name becomes its canonical string, and
    /// anything else comes back as given.
    /// </summary>
    public static string ToCanonicalName(string a)
    {
        string value = null;
        if (canonicalNames.TryGetValue(a, out value))
        {
            a = value;
        }
        return a;
    }

    /// <summary>
    /// Unlike ToAlias, reports a miss through the return value and leaves b null instead of echoing
    /// the input.
    /// </summary>
    public static bool TryGetAlias(string a, out string b)
    {
        b = null;
        return aliases.TryGetValue(a, out b);
    }

    /// <summary>
    /// Same pattern as TryGetAlias but over canonicalNames; b is null whenever the result is false.
    /// </summary>
    public static bool TryGetCanonicalName(string a, out string b)
    {
        b = null;
        return canonicalNames.TryGetValue(a, out b);
    }
}
