/*
 * Visitor pair: IVisitable.Convert accepts any mapping, and IMapping<T>.Apply processes one
 * visitable T.
 */
namespace BelnoNo.b2xtranslator.CommonTranslatorLib {
    using System;
    
    public interface IMapping<T> where T :
            BelnoNo.b2xtranslator.CommonTranslatorLib.IVisitable {
        void Apply(T visited);
    }
    
    public interface IVisitable {
        void Convert<T>(T mapping);
    }
}
