/*
 * Creates the handler factory from a cached delegate to the shared HandlerCache instance, and
 * declares the state classes used by the symbol-group handlers.
 */
using System;
using WebAlvetor.WordGlue4.Layout;

internal static partial class RtfControlHandlers
{
    static public ElementProcessor<LayoutContext>.CachedStyleEntry CreateHandlerFactory()
    {
        // The delegate is built on the first call and reused after that.
        return ConverterFactory.Create(HandlerCache.Handler ?? (HandlerCache.Handler = new Actions.ElementHandler<LayoutContext, ElementData>(HandlerCache.Instance.Handle)));
    }

    private sealed partial class RunState
    {
        public TextRunFrame Run;
        public WebAlvetor.WordGlue4.Rendering.ScopeMode? SavedState;
    }

    [Serializable]
    private sealed partial class HandlerCache
    {
        public static Actions.ElementHandler<LayoutContext, ElementData> Handler;
        public static readonly HandlerCache Instance = new HandlerCache();
    }
}
