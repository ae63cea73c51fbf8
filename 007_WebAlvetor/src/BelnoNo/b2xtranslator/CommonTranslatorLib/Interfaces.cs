/*
 * Visitor contracts: a mapping applies itself to a visitable, which accepts mappings through
 * Convert.
 */
namespace BelnoNo.b2xtranslator.CommonTranslatorLib
{
    public interface IMapping<T> where T : IVisitable
    {
        void Apply(T visited);
    }

    public interface IVisitable
    {
        void Convert<T>(T mapping);
    }
}
