using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

internal static partial class FrameDirectives
{
    private sealed partial class KeyHolder
    {
        /// <summary>
        /// Builds the element's style from its attributes as ChildStyleApplier does, but stores it on
        /// the current frame itself.
        /// </summary>
        internal void ese(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
        {
            converter.CurrentFrame().StyleStore.SetTypedValue<ElementStyle>(Key, ChildStyleApplier.ReadStyle(converter, attributes));
        }
    }

    public sealed partial class StyleBuilder
    {
        /// <summary>
        /// Stores the attribute's text as it stands. The converter is built once and shared through
        /// ParserRegistry.StringParser.
        /// </summary>
        public StyleBuilder eti(string attributeName, PropertyKey property)
        {
            SeqHelpers.Projection<string, string> parser = ParserRegistry.StringParser;
            if (parser == null)
            {
                parser = new SeqHelpers.Projection<string, string>(SeqHelpers.Identity<string>);
                ParserRegistry.StringParser = parser;
            }
            return AddConverted<string>(attributeName, property, parser);
        }
    }
}
