/*
 * Values start at 1, so default(BackgroundMode), zero, names no member.
 */
namespace BelnoNo.b2xtranslator.OfficeGraph
{
    public enum BackgroundMode
    {
        Transparent = 1,
        Opaque = 2
    }
}
