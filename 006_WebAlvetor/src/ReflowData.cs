/*
 * An empty abstract base type that can only be constructed through a subclass.
 */
using BelnoNo.b2xtranslator.StructuredStorage.Reader;

internal abstract class ReflowData
{
    protected ReflowData()
    {
    }
}
