/*
 * Names two background modes, Transparent and Opaque, starting at 1, so a default-initialized
 * value of zero matches neither member.
 */
using System.Xml.Serialization;
using sw = System.Windows;
using BelnoNo.b2xtranslator.CommonTranslatorLib;
using BelnoNo.b2xtranslator.OpenXmlLib;
using BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML;
using BelnoNo.b2xtranslator.Tools;
using System.Drawing.Imaging;
using BelnoNo.b2xtranslator.OfficeGraph.Drawing;

namespace BelnoNo.b2xtranslator.OfficeGraph
{
    public enum BackgroundMode
    {
        Transparent = 1,
        Opaque = 2
    }
}
