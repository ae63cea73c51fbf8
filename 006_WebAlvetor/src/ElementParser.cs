/*
 * Collects as many children in a row as the first sub-parser yields, then one optional child from
 * a second sub-parser. If neither produced anything, it restores the cursor and returns null.
 */
using System.Drawing.Imaging;
using BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML;
using WebAlvetor.WordGlue4.CSS2;
using WebAlvetor.WordGlue4.Layout;

internal sealed class ElementParser : FieldNode
{
    private ElementParser()
    {
    }

    public static ElementParser TryRead(TextCursor istream)
    {
        var initPos = istream.GetPosition();
        var prt = new ElementParser();
        // The loop keeps calling the first sub-parser until AddChild returns false.
        while (prt.AddChild(mg.ckd(istream)))
        {
        }
        prt.AddChildAllowNull(fl.bbu(istream));
        if (prt.GetChildren().Count == 0)
        {
            istream.SetPosition(initPos);
            return null;
        }
        return prt;
    }
}
