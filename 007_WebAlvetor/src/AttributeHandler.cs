/*
 * Turns parsed markup elements into frames and style settings during a walk over elements. Each
 * handler class stores the delegates or values it needs, and its method builds a za<bb>.zd result
 * that is either Continue or Stop. Some results carry a callback that receives a later state and
 * element. Several classes split their work in two: one part runs at once and the other is put
 * into the returned callback. Where both parts need the element's attributes, ba.aji parses them
 * once and both parts share that dictionary.
 */
using System;
using WebAlvetor.WordGlue4.Layout;
using System.Collections.Generic;

static partial class FrameActions {
private sealed class AttributeHandler {
public ll.mv<bb, ar, Dictionary<string, string>> Handler;

/// <summary>
/// Parses the attributes, runs Handler right away and returns a plain Continue result with no
/// callback.
/// </summary>
internal za<bb>.zd InvokeAndContinue(bb state, ar element) {
Handler(state, element, ba.aji(element.ahx));
return new za<bb>.zd(za<bb>.ze.Continue);
}

internal AttributeHandler() {
}
}
private sealed class ChainedHandler {
public ll.mv<bb, ar, Dictionary<string, string>> FirstHandler;
public ll.mv<bb, ar, Dictionary<string, string>> SecondHandler;

internal za<bb>.zd InvokeChained(bb state, ar element) {
// Parsed once here and captured by the lambda, so SecondHandler gets the same dictionary instance
// FirstHandler saw, including any changes FirstHandler made to it.
var attributes = ba.aji(element.ahx);
this.FirstHandler(state, element, attributes);
return new za<bb>.zd(za<bb>.ze.Continue, (nextState, nextElement) => this.SecondHandler(nextState, nextElement, attributes));
}

internal ChainedHandler() {
}
}
private sealed class DictionaryHolder {
public Dictionary<string, string> Attributes;
public ChainedHandler InnerHandler;
}
[System.Serializable]
private sealed class NoOpHandlers {
/// <summary>
/// One shared instance, so the cached DoNothing delegate needs no new object per call.
/// </summary>
public static readonly FrameActions.NoOpHandlers Instance = new FrameActions.NoOpHandlers();
public static ll.mv<bb, ar, Dictionary<string, string>> DefaultNoOpHandler;
public static ll.mv<bb, ar, Dictionary<string, string>> SecondaryNoOpHandler;
public static ll.mg<int?, string> NullableIntConverter;

internal void DoNothing(bb state, ar element, Dictionary<string, string> attributes) {
}

internal NoOpHandlers() {
}
}
private sealed class FrameBuilder<T>
    where T : Frame {
public ll.mo<T, bb, ar> Factory;
public ll.mo<bool, bb, ar> Predicate;

/// <summary>
/// Builds the frame with Factory, then copies the source line number, passes state.alg() to ggf and
/// copies the base URI. It registers the frame in state.akh under the element name before handing
/// it to state.alc.
/// </summary>
internal void CreateFrameElement(bb state, ar element) {
var frame = this.Factory(state, element);
frame.LineNumber = element.ahx.LineNumber;
frame.ggf(state.alg());
frame.BaseUri = state.akd.OriginalString;
state.akh.Add(frame, element.ahx.Name);
state.alc(frame);
}

/// <summary>
/// With the always-true predicate from CreateFrameHandler, only alb() runs. Otherwise the result of
/// ala() must be read before alb() and passed to ghs on whatever ala() returns afterwards; swapping
/// these steps would hand the wrong frame to ghs.
/// </summary>
internal void ReplaceCurrentFrame(bb state, ar element) {
if (this.Predicate(state, element)) {
state.alb();
return;
}
// The cast throws InvalidCastException if ala() does not return a T.
var frame = (T)state.ala();
state.alb();
state.ala().ghs(frame);
}

internal FrameBuilder() {
}
}
[System.Serializable]
private sealed class DefaultFactory<T>
    where T : Frame, new() {
public static readonly FrameActions.DefaultFactory<T> Instance = new FrameActions.DefaultFactory<T>();
public static ll.mo<T, bb, ar> CachedFactory;
public static ll.mo<bool, bb, ar> CachedAlwaysPredicate;

/// <summary>
/// Uses T's parameterless constructor, so the element and state do not affect the new frame.
/// </summary>
internal T CreateDefaultFrame(bb state, ar element) {
return new T();
}

internal bool AlwaysTrue(bb state, ar element) {
return true;
}

internal DefaultFactory() {
}
}
private sealed class EnumAttributeSetter<T>
    where T : Enum {
public PropertyId StyleKey;
public T EnumValue;

internal void ApplyEnumStyleWithFlag(bb state, ar element, Dictionary<string, string> attributes) {
// An absent attribute leaves enabled true; only a value present for which qz.dun(text, true)
// returns false turns it off.
var enabled = true;
string text;
if (attributes.TryGetValue(StringDecoder.bjh(-1906009195), out text) && !qz.dun(text, true)) {
enabled = false;
}
state.ala().StyleStore.gcf<T>(this.StyleKey, this.EnumValue, enabled);
}

internal EnumAttributeSetter() {
}
}
private sealed class DeferredHandler {
public ll.ml<bb, ar> Action;

internal za<bb>.zd DeferAction(bb state, ar element) {
// Does nothing now and puts Action into a Stop result as its callback.
return new za<bb>.zd(za<bb>.ze.Stop, (nextState, nextElement) => this.Action(nextState, nextElement));
}

internal DeferredHandler() {
}
}
private sealed class ElementFactory<T>
    where T : Frame {
public ll.lu<T, bb, ar, Dictionary<string, string>> Factory;
public ll.mv<bb, ar, Dictionary<string, string>> FinishHandler;

/// <summary>
/// Registers the frame in state.akh under the element name before passing it to state.alc, as
/// FrameBuilder does, but lets Factory read the attributes.
/// </summary>
internal void CreateElement(bb state, ar element, Dictionary<string, string> attributes) {
var frame = this.Factory(state, element, attributes);
state.akh.Add(frame, element.ahx.Name);
state.alc(frame);
}

/// <summary>
/// FinishHandler runs before alb(), so it can still reach whatever the earlier alc() call set up.
/// </summary>
internal void CreateAndFinish(bb state, ar element, Dictionary<string, string> attributes) {
this.FinishHandler(state, element, attributes);
state.alb();
}

internal ElementFactory() {
}
}
private sealed class ListStyleApplier {
public PropertyId StyleKey;

/// <summary>
/// Builds one uw from five attributes and, if erv() names a definition that state.akz finds, copies
/// its baf in through esi. It then writes that one uw to each child of ala() after the first N,
/// where N is popped from state.akb.
/// </summary>
internal void ApplyListStyle(bb state, ar element, Dictionary<string, string> attributes) {
var style = new uw();
style.erw(le.cic(attributes, StringDecoder.bjh(-1905986327)));
style.ery(le.cic(attributes, StringDecoder.bjh(-1906022475)));
style.esa(le.cic(attributes, StringDecoder.bjh(-1906022524)));
style.ese(le.cic(attributes, StringDecoder.bjh(-1906022504)));
style.esg(le.cic(attributes, StringDecoder.bjh(-1906022423)));
if (!string.IsNullOrEmpty(style.erv())) {
var definition = state.akz(style.erv());
if (definition != null) {
style.esi(definition.baf);
}
}
// Needs a matching Push, such as the one in TrackChildCount. Example: with 2 popped and 5
// children, the 3rd to 5th children get the style. The count must not exceed the number of
// children.
var skip = state.akb.Pop();
var node = state.ala().Children.First;
for (int index = 0; index < skip; index++) {
node = node.Next;
}
for (;node != null;node = node.Next) {
node.Value.StyleStore.gby<uw>(this.StyleKey, style);
}
}

internal ListStyleApplier() {
}
}
private sealed partial class StyleHolder {
public PropertyId Style;

internal StyleHolder() {
}
}
private sealed class ConditionalHandler {
public ll.ml<bb, ar> FirstAction;
public ll.ml<bb, ar> SecondAction;

internal za<bb>.zd RunThenContinue(bb state, ar element) {
// FirstAction runs now; SecondAction only travels in the Continue result as its callback.
this.FirstAction(state, element);
return new za<bb>.zd(za<bb>.ze.Continue, this.SecondAction);
}

internal ConditionalHandler() {
}
}
private sealed class ElementCreator {
public ll.ml<bb, ar> Initializer;

internal za<bb>.zd CreateDeferredElement(bb state, ar element) {
// Builds an le named after the element and stores the parsed attributes in chy before passing it
// to state.alc.
var frame = new le(element.ahx.Name);
frame.LineNumber = element.ahx.LineNumber;
frame.ggf(state.alg());
frame.chy = ba.aji(element.ahx);
state.alc(frame);
return new za<bb>.zd(za<bb>.ze.Continue, (nextState, nextElement) => {
// Initializer is null when this comes from EmptyDeferredHandler; then the callback only calls
// alb().
if (this.Initializer != null) {
this.Initializer(nextState, nextElement);
}
nextState.alb();
});
}

internal ElementCreator() {
}
}
}
