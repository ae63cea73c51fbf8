/*
 * Parses one of seven fixed keywords from a PdfObjectReader, then the operands that keyword needs,
 * and returns a PdfFont or null. Each keyword has its own sequence of reads through dhs. When
 * those reads fail, the keyword is reported through reader.djs and the reader goes back to the
 * position it had on entry. CreateHandler later maps the upper-cased keyword to one of three
 * handler factories on args.aif.
 */
using System;

sealed class PdfFont : PdfName
{
    private PdfFont(string name) : base(name)
    {
    }

    public static PdfFont TryCreate(PdfObjectReader reader)
    {
        int pos = reader.djm();
        string name = PdfParsing.dhj(reader, new string[]
        {
            StringDecoder.bjh(-1905994502),
            StringDecoder.bjh(-1905994552),
            StringDecoder.bjh(-1905994534),
            StringDecoder.bjh(-1905993941),
            StringDecoder.bjh(-1905993932),
            StringDecoder.bjh(-1905993978),
            StringDecoder.bjh(-1905993966)
        });
        // Null here means no keyword matched, so the method returns at once without calling djs.
        if (name == null)
        {
            return null;
        }
        string text = string.Empty;
        PdfFont font  = new PdfFont(name);
        // Each branch chains its reads with &&. A failed read skips the rest of that branch, and
        // control falls through to the later checks and finally to the error path.
        if (font.dhb() == StringDecoder.bjh(-1905994502) && font.dhs(PdfFontTable.blp(reader)))
        {
            return font;
        }
        if ((font.dhb() == StringDecoder.bjh(-1905994552) || font.dhb() == StringDecoder.bjh(-1905993978)) && font.dhs(PdfEncodingInfo.eun(reader)))
        {
            return font;
        }
        if ((font.dhb() == StringDecoder.bjh(-1905994534) || font.dhb() == StringDecoder.bjh(-1905993932)) && font.dhs(PdfEncodingInfo.eun(reader)) && font.dhs(PdfEncodingInfo.eun(reader)))
        {
            return font;
        }
        if (font.dhb() == StringDecoder.bjh(-1905993941))
        {
            if (font.dhs(PdfFontTable.blp(reader)) && font.dhs(PdfEncodingInfo.eun(reader)) && font.dhs(PdfEncodingInfo.eun(reader)))
            {
                return font;
            }
            // The message suffix depends on how many items dgz() holds after the failed reads:
            // zero, one, or two or more.
            text = (font.dgz().Count == 0) ? StringDecoder.bjh(-1905993814) : ((font.dgz().Count == 1) ? StringDecoder.bjh(-1905993913) : StringDecoder.bjh(-1905993888));
        }
        if (font.dhb() == StringDecoder.bjh(-1905993966))
        {
            return font;
        }
        reader.djs(StringDecoder.bjh(-1905993844) + font.dhb().ToUpperInvariant() + StringDecoder.bjh(-1905993753) + text);
        reader.djn(pos);
        return null;
    }

    public override PdfCommand CreateHandler(RenderArgs args)
    {
        // The upper-cased name is compared against two keywords, and every other keyword gets the
        // cdg handler.
        string name = dhb().ToUpperInvariant();
        if (name == StringDecoder.bjh(-1905994552))
        {
            return args.aif.cdl(args);
        }
        if (name == StringDecoder.bjh(-1905993941))
        {
            return args.aif.cea(args, dgz());
        }
        return args.aif.cdg(args);
    }
}
