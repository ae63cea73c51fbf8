/*
 * Holds one table cell's formatting as plain fields: merge settings, text flow, vertical
 * alignment, a width with its width type, fit and wrap flags, and four border codes. It has no
 * methods, so callers fill and read the fields directly.
 */
using BelnoNo.b2xtranslator.Tools;
using BelnoNo.b2xtranslator.CommonTranslatorLib;

namespace BelnoNo.b2xtranslator.DocFileFormat
{
    public struct TC80
    {
        /// <summary>
        /// Kept as a raw byte, unlike the enum-typed vertical merge field.
        /// </summary>
        public byte horzMerge;

        public Global.TextFlow textFlow;

        public Global.VerticalMergeFlag vertMerge;

        public Global.VerticalAlign vertAlign;

        public Global.CellWidthType ftsWidth;

        /// <summary>
        /// Fit text
        /// </summary>
        public bool fFitText;

        /// <summary>
        /// No wrap
        /// </summary>
        public bool fNoWrap;

        /// <summary>
        /// Hide mark
        /// </summary>
        public bool fHideMark;

        public short wWidth;

        public BorderCode brcTop;
        public BorderCode brcLeft;
        public BorderCode brcBottom;
        public BorderCode brcRight;
    }

}
