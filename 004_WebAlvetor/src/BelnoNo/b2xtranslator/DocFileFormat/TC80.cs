/*
 * Holds one table cell's formatting as plain public fields: four border codes, merge, text flow
 * and vertical alignment settings, fit and wrap flags, and a width with its type.
 */
using System;

namespace BelnoNo.b2xtranslator.DocFileFormat
{
    public struct TC80
    {
        public BorderCode brcTop;
        public BorderCode brcLeft;
        public BorderCode brcBottom;
        public BorderCode brcRight;
        public byte horzMerge;
        public Global.TextFlow textFlow;
        public Global.VerticalMergeFlag vertMerge;
        public Global.VerticalAlign vertAlign;
        public Global.CellWidthType ftsWidth;
        public Boolean fFitText;
        public Boolean fNoWrap;
        public Boolean fHideMark;
        public short wWidth;
    }


}
