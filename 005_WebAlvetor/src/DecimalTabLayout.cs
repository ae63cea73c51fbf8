/*
 * Finds the horizontal position a decimal tab should align to, looking only at text runs before
 * the first tab frame. A '.' anywhere in those runs wins. Otherwise the position is where the
 * first digit run ends. Null means neither was found.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

internal static class DecimalTabLayout
{
    private static IEnumerable<TextRunFrame> TextRunsBeforeTab(IEnumerable<Frame> frames)
    {
        foreach (Frame f in frames)
        {
            if (f is TabFrame) { break; }
            if (f is TextRunFrame) { yield return (TextRunFrame)f; }
        }
    }
    public static double? FindDecimalPosition(DocumentModel context, IEnumerable<Frame> frames)
    {
        foreach (TextRunFrame t in TextRunsBeforeTab(frames))
        {
            int p = t.BuildSpacedText().IndexOf('.');
            if (p >= 0) { return t.Bounds.Left + t.OffsetAt(context, p); }
        }
        // The flag carries across runs. In "1,234 kg" the scan returns the offset of the space at
        // index 5. A comma before any digit does not start a number.
        bool inNumber = false;
        foreach (TextRunFrame t in TextRunsBeforeTab(frames))
        {
            string s = t.BuildSpacedText();
            for (int i = 0; i < s.Length; i++)
            {
                char m = s[i];
                bool numerical = m >= '0' && m <= '9' || (inNumber && m == ',');
                if (!inNumber) { inNumber = numerical; }
                else if (!numerical) { return t.Bounds.Left + t.OffsetAt(context, i); }
            }
        }
        return null;
    }
}
