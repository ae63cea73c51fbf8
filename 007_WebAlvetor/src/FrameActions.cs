/*
 * Static factories that build za<bb>.zb handler delegates and a RegisterPairs helper that stores a
 * handler under many name pairs in a kj table. Most factories wrap their arguments in a small
 * holder object and pass back one of its methods as the delegate. Handlers from WrapAttributePair
 * and WrapSequence run their first part at once and return Continue with the second part as a
 * callback. Handlers from WrapAttributeHandler parse the attributes and put the whole handler into
 * a Stop result's callback. The style factories build a StyleMapBuilder with one entry, which
 * writes to ala() and returns Stop.
 */
using System;
using WebAlvetor.WordGlue4.Layout;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

static partial class FrameActions {
public static void RegisterPairs(kj<string, za<bb>.zb> table, string names, string parents, za<bb>.zb handler) {
// Both lists are split on every character of the same separator string and each entry is trimmed,
// so each name is paired with each parent: 2 names and 3 parents give 6 ceq calls with the same
// handler.
foreach(var name in names.Split(StringDecoder.bjh(-1906022461).ToCharArray(), StringSplitOptions.RemoveEmptyEntries)) {
foreach(var parent in parents.Split(StringDecoder.bjh(-1906022461).ToCharArray(), StringSplitOptions.RemoveEmptyEntries)) {
table.ceq(name.Trim(), parent.Trim(), handler);
}
}
}
public static za<bb>.zd ContinueResult(bb state, ar element) {
return new za<bb>.zd(za<bb>.ze.Continue);
}
public static za<bb>.zb WrapDictionaryHandler(ll.mv<bb, ar, Dictionary<string, string>> handler) {
return new za<bb>.zb(new AttributeHandler(){Handler = handler}.InvokeAndContinue);
}
public static za<bb>.zd StopResult(bb state, ar element) {
return new za<bb>.zd(za<bb>.ze.Stop);
}
public static za<bb>.zb WrapSequence(ll.ml<bb, ar> first, ll.ml<bb, ar> second) {
return new za<bb>.zb(new ConditionalHandler(){FirstAction = first, SecondAction = second}.RunThenContinue);
}
public static za<bb>.zb WrapAttribute(ll.mv<bb, ar, Dictionary<string, string>> handler) {
// Pairs the handler with a no-op second part; the no-op delegate is created on first use and
// cached in a static field.
return WrapAttributePair(handler, NoOpHandlers.DefaultNoOpHandler ?? (NoOpHandlers.DefaultNoOpHandler = new ll.mv<bb, ar, Dictionary<string, string>>(NoOpHandlers.Instance.DoNothing)));
}
public static za<bb>.zb WrapAttributePair(ll.mv<bb, ar, Dictionary<string, string>> first, ll.mv<bb, ar, Dictionary<string, string>> second) {
return new za<bb>.zb(new ChainedHandler(){FirstHandler = first, SecondHandler = second}.InvokeChained);
}
public static za<bb>.zb WrapFrameFactory<T>(ll.mo<T, bb, ar> factory, ll.mo<bool, bb, ar> predicate)
    where T : Frame {
var builder = new FrameBuilder<T>();
builder.Factory = factory;
builder.Predicate = predicate;
// CreateFrameElement runs when the element is met and ReplaceCurrentFrame runs as the Continue
// callback, both on the same FrameBuilder.
return WrapSequence(new ll.ml<bb, ar>(builder.CreateFrameElement), new ll.ml<bb, ar>(builder.ReplaceCurrentFrame));
}
public static za<bb>.zb WrapElementFactory<T>(ll.lu<T, bb, ar, Dictionary<string, string>> factory, ll.mv<bb, ar, Dictionary<string, string>> finish)
    where T : Frame {
var creator = new ElementFactory<T>();
creator.Factory = factory;
creator.FinishHandler = finish;
return WrapAttributePair(new ll.mv<bb, ar, Dictionary<string, string>>(creator.CreateElement), new ll.mv<bb, ar, Dictionary<string, string>>(creator.CreateAndFinish));
}
public static za<bb>.zb CreateFrameHandler<T>()
    where T : Frame, new() {
// Both delegates are cached per T on first call, so repeated calls for the same T reuse them; the
// predicate always returns true.
return WrapFrameFactory<T>(DefaultFactory<T>.CachedFactory ?? (DefaultFactory<T>.CachedFactory = new ll.mo<T, bb, ar>(DefaultFactory<T>.Instance.CreateDefaultFrame)), DefaultFactory<T>.CachedAlwaysPredicate ?? (DefaultFactory<T>.CachedAlwaysPredicate = new ll.mo<bool, bb, ar>(DefaultFactory<T>.Instance.AlwaysTrue)));
}
public static za<bb>.zb EmptyDeferredHandler() {
return WrapDeferred(null);
}
public static za<bb>.zb WrapDeferred(ll.ml<bb, ar> initializer) {
return new za<bb>.zb(new ElementCreator(){Initializer = initializer}.CreateDeferredElement);
}
public static za<bb>.zb WrapDeferredAction(ll.ml<bb, ar> action) {
return new za<bb>.zb(new DeferredHandler(){Action = action}.DeferAction);
}
public static za<bb>.zb WrapStyleHandler(PropertyId property) {
return WrapAttributeHandler(new ll.mv<bb, ar, Dictionary<string, string>>(new StyleHolder(){Style = property}.ApplyStyle));
}
public static za<bb>.zb TrackChildCount(PropertyId property) {
var applier = new ListStyleApplier();
applier.StyleKey = property;
return WrapAttributePair(new ll.mv<bb, ar, Dictionary<string, string>>((bb state, ar element, Dictionary<string, string> attributes) => {
// Records how many children ala() has now, so ApplyListStyle later skips those and styles only the
// ones after them.
state.akb.Push(state.ala().Children.Count);
}), new ll.mv<bb, ar, Dictionary<string, string>>(applier.ApplyListStyle));
}
public static za<bb>.zb WrapStyleSetter(PropertyId property) {
// No fallback target, so the fourth-kind branch in StyleSetter never writes anything for this
// setter.
return WrapStyleRangeSetterFlag(property, default(PropertyId?), true);
}
public static za<bb>.zb WrapStyleRangeSetter(PropertyId property, PropertyId fallback) {
return WrapStyleRangeSetterFlag(property, (PropertyId?)fallback, true);
}
public static za<bb>.zb WrapBoolStyleSetter(PropertyId property, bool allowFallback) {
// With allowFallback false, only the first and third attribute kinds take effect.
return WrapStyleRangeSetterFlag(property, default(PropertyId?), allowFallback);
}
public static za<bb>.zb WrapStyleRangeSetterFlag(PropertyId property, PropertyId? fallback, bool allowFallback) {
var setter = new StyleSetter();
setter.StyleTarget = property;
setter.AllowFallback = allowFallback;
setter.FallbackTarget = fallback;
return WrapAttributeHandler(new ll.mv<bb, ar, Dictionary<string, string>>(setter.ApplyStyleAttribute));
}
/// <summary>
/// Unlike WrapAttributePair, nothing runs now: the attributes are parsed at once but the handler
/// runs only from the Stop result's callback.
/// </summary>
public static za<bb>.zb WrapAttributeHandler(ll.mv<bb, ar, Dictionary<string, string>> handler) {
var wrapper = new HandlerWrapper();
wrapper.Handler = handler;
return new za<bb>.zb(wrapper.InvokeWithAttributes);
}
public static za<bb>.zb ColorStyleHandler(PropertyId property) {
// Reads one attribute, converts it with wh.exc and writes it to ala() right away, then returns
// Stop.
return new za<bb>.zb(new StyleMapBuilder().AddColorStyle(StringDecoder.bjh(-1906009195), property).ApplyAndStop);
}
public static za<bb>.zb NullableIntStyleHandler(PropertyId property) {
return new za<bb>.zb(new StyleMapBuilder().AddNullableIntStyle(StringDecoder.bjh(-1906009195), property, qz.dup).ApplyAndStop);
}
public static za<bb>.zb ScaledStyleHandler(PropertyId property, double scale) {
return new za<bb>.zb(new StyleMapBuilder().AddPercentStyle(StringDecoder.bjh(-1906009195), property, scale).ApplyAndStop);
}
public static za<bb>.zb DefaultScaledStyleHandler(PropertyId property) {
// Parsed numbers are scaled by 0.05, so a parsed 20 is stored as 1.0.
return ScaledStyleHandler(property, 0.05);
}
public static za<bb>.zb DefaultStyleHandler(PropertyId property) {
return new za<bb>.zb(new StyleMapBuilder().AddStringStyle(StringDecoder.bjh(-1906009195), property).ApplyAndStop);
}
public static za<bb>.zb EnumStyleHandler<T>(PropertyId property, T value)
    where T : Enum {
return WrapAttributeHandler(new ll.mv<bb, ar, Dictionary<string, string>>(new EnumAttributeSetter<T>(){StyleKey = property, EnumValue = value}.ApplyEnumStyleWithFlag));
}

private sealed class StyleSetter {
public PropertyId StyleTarget;
public bool AllowFallback;
public PropertyId? FallbackTarget;

/// <summary>
/// Needs two attributes and silently does nothing unless both are present. The first picks a branch
/// by comparing it with fixed strings and the second gives the number. Unparseable numbers are
/// skipped and leave the style unchanged. Kinds that match no branch are ignored.
/// </summary>
internal void ApplyStyleAttribute(bb state, ar element, Dictionary<string, string> attributes) {
string kind = null;
string text = null;
if (!attributes.TryGetValue(StringDecoder.bjh(-1906010672), out kind) || !attributes.TryGetValue(StringDecoder.bjh(-1906009258), out text)) {
return;
}
double? parsed;
// The first kind always takes this branch; the second takes it only when AllowFallback is set.
if (kind == StringDecoder.bjh(-1905975569) || (kind == StringDecoder.bjh(-1905977189) && this.AllowFallback)) {
parsed = qz.dur(text);
if (parsed.HasValue) {
state.ala().StyleStore.gby(this.StyleTarget, parsed.Value);
}
}
else if (kind == StringDecoder.bjh(-1905975559)) {
// The third kind stores 0 whatever the second attribute holds.
state.ala().StyleStore.gby(this.StyleTarget, 0d);
}
else if (kind == StringDecoder.bjh(-1906022407) && this.AllowFallback) {
parsed = qz.dux(text);
// Writes only when a fallback property was given and qz.dux produced a value; nothing goes to
// StyleTarget here.
if (this.FallbackTarget.HasValue && parsed.HasValue) {
state.ala().StyleStore.gby(this.FallbackTarget.Value, parsed.Value);
}
}
}

internal StyleSetter() {
}
}
private sealed class HandlerWrapper {
public ll.mv<bb, ar, Dictionary<string, string>> Handler;

internal za<bb>.zd InvokeWithAttributes(bb state, ar element) {
var invoker = new AttributeInvoker();
invoker.Owner = this;
// Attributes are taken from the element this handler was called with; the callback's own element
// argument is not used to read them.
invoker.Attributes = ba.aji(element.ahx);
return new za<bb>.zd(za<bb>.ze.Stop, new ll.ml<bb, ar>(invoker.InvokeHandlerAction));
}

internal HandlerWrapper() {
}
}
private sealed class AttributeInvoker {
public Dictionary<string, string> Attributes;
public HandlerWrapper Owner;

internal void InvokeHandlerAction(bb state, ar element) {
this.Owner.Handler(state, element, this.Attributes);
}

internal AttributeInvoker() {
}
}
private static class TypedConverterCache<T>
    where T : struct, IConvertible {
public static ll.mg<T, string> Converter;
}
}
