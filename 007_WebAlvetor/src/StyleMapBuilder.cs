/*
 * Builds a table that maps attribute names to setter delegates, which write a parsed value into a
 * frame's StyleStore. Each Add method wraps its converter and target property in a small setter
 * object, adds that setter's method under the key and returns the builder for chaining.
 * ApplyStyles walks the table and calls each setter whose key appears in the attribute dictionary.
 * ApplyAndContinue and ApplyAndStop parse an element's attributes, apply them to ala() and return
 * the matching result kind. Most setters skip a value the converter cannot parse, so the earlier
 * style stays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using WebAlvetor.WordGlue4.Layout;

static partial class FrameActions {
public sealed partial class StyleMapBuilder {
/// <summary>
/// Dictionary.Add throws ArgumentException on a duplicate key, so each key can be registered only
/// once per builder.
/// </summary>
private readonly Dictionary<string, ll.ml<Frame, string>> StyleSetters = new Dictionary<string, ll.ml<Frame, string>>();

public void RegisterFrameType<T>()
    where T : Frame, new() {
}
public StyleMapBuilder AddAttributeValue(string key, string attributeName) {
var target = attributeName;
// Casts the frame to le, so using this entry on any other Frame type throws InvalidCastException;
// the value is stored in chy as raw text.
StyleSetters.Add(key, (frame, value) => ((le)frame).chy[target] = value);
return this;
}
public StyleMapBuilder AddConvertedStyle<T>(string key, PropertyId property, ll.mg<T, string> converter) {
var setter = new ConvertedStyleSetter<T>();
setter.Converter = converter;
setter.StyleKey = property;
StyleSetters.Add(key, new ll.ml<Frame, string>(setter.ApplyConvertedStyle));
return this;
}
public StyleMapBuilder AddNullableDoubleStyle(string key, PropertyId property, ll.mg<double?, string> converter) {
var setter = new NullableDoubleSetter();
setter.Converter = converter;
setter.StyleKey = property;
StyleSetters.Add(key, new ll.ml<Frame, string>(setter.ApplyNullableDoubleStyle));
return this;
}
public StyleMapBuilder AddFixedStyle(string key, PropertyId property, double value) {
var setter = new ValueStyleSetter();
setter.StyleKey = property;
setter.Value = value;
StyleSetters.Add(key, new ll.ml<Frame, string>(setter.ApplyValueStyle));
return this;
}
public StyleMapBuilder AddDefaultIntStyle(string key, PropertyId property) {
return AddNullableIntStyle(key, property, ba.ajk);
}
public StyleMapBuilder AddNullableIntStyle(string key, PropertyId property, ll.mg<int?, string> converter) {
var setter = new NullableIntSetter();
setter.Converter = converter;
setter.StyleKey = property;
StyleSetters.Add(key, new ll.ml<Frame, string>(setter.ApplyNullableIntStyle));
return this;
}
public StyleMapBuilder AddNullableStyle<T>(string key, PropertyId property, ll.mg<T?, string> converter)
    where T : struct {
var setter = new NullableStyleSetter<T>();
setter.Converter = converter;
setter.StyleKey = property;
StyleSetters.Add(key, new ll.ml<Frame, string>(setter.ApplyNullableStyle));
return this;
}
public StyleMapBuilder AddEnumStyle<T>(string key, PropertyId property, T value)
    where T : Enum {
var setter = new EnumStyleSetter<T>();
setter.StyleKey = property;
setter.EnumValue = value;
StyleSetters.Add(key, new ll.ml<Frame, string>(setter.ApplyEnumStyle));
return this;
}
public StyleMapBuilder AddColorStyle(string key, PropertyId property) {
return this.AddConvertedStyle<Color>(key, property, wh.exc);
}
public StyleMapBuilder AddDefaultPercentStyle(string key, PropertyId property) {
// Passes 0.05 to AddPercentStyle, so a parsed 40 is stored as 2.0.
return AddPercentStyle(key, property, 0.05);
}
public StyleMapBuilder AddPercentStyle(string key, PropertyId property, double scale) {
var parser = new ScaledDoubleParser();
parser.Scale = scale;
// Uses only qz.duq; AddScaledPercentStyle also tries qz.duo first.
return AddNullableDoubleStyle(key, property, parser.ParseScaledPercent);
}
public StyleMapBuilder AddScaledPercentStyle(string key, PropertyId property, double scale) {
var parser = new PercentParser();
parser.Scale = scale;
return AddNullableDoubleStyle(key, property, parser.ParsePercent);
}
public StyleMapBuilder AddBoolStyle(string key, PropertyId property, bool invert) {
var setter = new BoolStyleSetter();
setter.StyleKey = property;
setter.Invert = invert;
StyleSetters.Add(key, new ll.ml<Frame, string>(setter.ApplyBoolStyle));
return this;
}
public za<bb>.zd ApplyAndContinue(bb state, ar element) {
var attributes = ba.aji(element.ahx);
ApplyStyles(state.ala(), attributes);
return new za<bb>.zd(za<bb>.ze.Continue);
}
public za<bb>.zd ApplyAndStop(bb state, ar element) {
ApplyStyles(state.ala(), ba.aji(element.ahx));
return new za<bb>.zd(za<bb>.ze.Stop);
}
/// <summary>
/// Runs in the order the setters were registered; attributes with no registered key are ignored,
/// and keys must match exactly under the dictionary's comparer.
/// </summary>
public void ApplyStyles(Frame frame, Dictionary<string, string> attributes) {
var target = frame;
foreach (var setter in StyleSetters) {
string value;
if (attributes.TryGetValue(setter.Key, out value)) {
setter.Value.Invoke(target, value);
}
}
}

internal sealed class PercentParser {
public double Scale;

/// <summary>
/// When duo yields a value, it is scaled as is, sign included. Otherwise duq is used, and a null
/// from it stays null.
/// </summary>
internal double? ParsePercent(string text) {
var parsed = qz.duo(text);
if (parsed.HasValue) {
var value = parsed;
// Example: duo gives 50 and Scale is 0.05, so 2.5 is stored.
return new double?((double)value) * this.Scale;
}
return qz.duq(text) * this.Scale;
}

internal PercentParser() {
}
}
internal sealed class TextHolder {
public string Text;
}
internal sealed class ValueStyleSetter {
public PropertyId StyleKey;
public double Value;

internal void ApplyValueStyle(Frame frame, string text) {
// Only two fixed text values trigger the write; any other text leaves the style as it was.
if (text == StringDecoder.bjh(-1905971188) || text == StringDecoder.bjh(-1905919873)) {
frame.StyleStore.gby(this.StyleKey, this.Value);
}
}

internal ValueStyleSetter() {
}
}
internal sealed class BoolStyleSetter {
public PropertyId StyleKey;
public bool Invert;

internal void ApplyBoolStyle(Frame frame, string text) {
// Unparseable text counts as false, so with Invert set it stores true. Example: text parsed as
// true with Invert true stores false.
var flag = ba.ajo(text) ?? false;
frame.StyleStore.gby(this.StyleKey, flag ^ this.Invert);
}

internal BoolStyleSetter() {
}
}
internal static class ConverterCache<T>
    where T : struct, IConvertible {
public static ll.mg<T, string> Converter;
}
internal sealed class NullableStyleSetter<T>
    where T : struct {
public ll.mg<T?, string> Converter;
public PropertyId StyleKey;

internal void ApplyNullableStyle(Frame frame, string text) {
var value = this.Converter(text);
// A null conversion writes nothing, unlike ConvertedStyleSetter, which always writes.
if (value.HasValue) {
frame.StyleStore.gby<T>(this.StyleKey, value.Value);
}
}

internal NullableStyleSetter() {
}
}
internal static class ParserCache {
public static ll.mg<int?, string> NullableIntConverter;
public static ll.mg<string, string> StringConverter;
public static ll.mg<Color, string> ColorConverter;
}
internal sealed class ScaledDoubleParser {
public double Scale;

internal double? ParseScaledPercent(string text) {
// A null from duq stays null, because multiplying a null double? gives null.
return qz.duq(text) * this.Scale;
}

internal ScaledDoubleParser() {
}
}
internal sealed class NullableDoubleSetter {
public ll.mg<double?, string> Converter;
public PropertyId StyleKey;

internal void ApplyNullableDoubleStyle(Frame frame, string text) {
var value = this.Converter(text);
// Null means unparseable here; the earlier value under StyleKey is kept.
if (value.HasValue) {
frame.StyleStore.gby(this.StyleKey, value.Value);
}
}

internal NullableDoubleSetter() {
}
}
internal sealed class NullableIntSetter {
public ll.mg<int?, string> Converter;
public PropertyId StyleKey;

internal void ApplyNullableIntStyle(Frame frame, string text) {
var value = this.Converter(text);
if (value.HasValue) {
frame.StyleStore.gby(this.StyleKey, value.Value);
}
}

internal NullableIntSetter() {
}
}
internal sealed class ConvertedStyleSetter<T> {
public ll.mg<T, string> Converter;
public PropertyId StyleKey;

internal void ApplyConvertedStyle(Frame frame, string text) {
// The converter's result is stored as is, with no check for failure.
var value = this.Converter(text);
frame.StyleStore.gby(this.StyleKey, value);
}

internal ConvertedStyleSetter() {
}
}
internal sealed class EnumStyleSetter<T>
    where T : Enum {
public PropertyId StyleKey;
public T EnumValue;

internal void ApplyEnumStyle(Frame frame, string text) {
// If qz.dun(text, true) is true, the enum value is set with the two-argument gcf; otherwise gcf is
// called with false as its extra argument.
if (qz.dun(text, true)) {
frame.StyleStore.gcf<T>(this.StyleKey, this.EnumValue);
return;
}
frame.StyleStore.gcf<T>(this.StyleKey, this.EnumValue, false);
}

internal EnumStyleSetter() {
}
}
}
}
