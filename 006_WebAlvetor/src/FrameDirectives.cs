/*
 * Builds the cache entries that drive conversion of XML elements into frames. Each public factory
 * stores its settings in a small holder object and returns a CacheEntry bound to one of that
 * holder's methods. When an entry runs, it receives the converter and parse state and may read the
 * current element's attributes, push or pop frames, or write typed values into the current frame's
 * StyleStore. It returns a RuleResult whose outcome is Continue or Terminate, often with a
 * follow-up NodeAction that is handed back rather than called here. Frame-creating entries push
 * during evaluation and pop in the follow-up, so the two must run as a pair to keep the frame
 * stack balanced.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;
using AttributeAction = SeqHelpers.Callback3<ConverterBase, ParseState, System.Collections.Generic.Dictionary<string, string>>;
using CacheEntry = Cache<ConverterBase>.CacheEntry;
using NodeAction = SeqHelpers.Callback2<ConverterBase, ParseState>;
using RuleOutcome = Cache<ConverterBase>.RuleOutcome;
using RuleResult = Cache<ConverterBase>.RuleResult;

internal static partial class FrameDirectives
{
    /// <summary>
    /// Registers the same entry under every combination of the two key lists. Both strings are
    /// split on the characters of one resource string, empty pieces are dropped and each piece is
    /// trimmed, so two first keys and three second keys give six map.Add calls.
    /// </summary>
    public static void AddEachPair(PairKeyedMap<string, CacheEntry> map, string firstKeys, string secondKeys, CacheEntry entry)
    {
        foreach (string first in firstKeys.Split(ResourceStrings.GetString(-1833429838).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
        {
            foreach (string second in secondKeys.Split(ResourceStrings.GetString(-1833429838).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                map.Add(first.Trim(), second.Trim(), entry);
            }
        }
    }

    /// <summary>
    /// Ignores both arguments and returns a plain Continue result with no follow-up action.
    /// </summary>
    public static RuleResult Continue(ConverterBase converter, ParseState state)
    {
        return new RuleResult(RuleOutcome.Continue);
    }

    /// <summary>
    /// Reads the element's attributes and runs the action at once, with no follow-up; the result is
    /// always Continue.
    /// </summary>
    public static CacheEntry InvokeWithAttributes(AttributeAction action)
    {
        AttributeInvoker invoker = new AttributeInvoker();
        invoker.Action = action;
        return new CacheEntry(invoker.Run);
    }

    /// <summary>
    /// Ignores both arguments and returns a plain Terminate result with no follow-up action.
    /// </summary>
    public static RuleResult Terminate(ConverterBase converter, ParseState state)
    {
        return new RuleResult(RuleOutcome.Terminate);
    }

    /// <summary>
    /// First runs when the entry is evaluated; next is only returned as the follow-up of a Continue
    /// result and is not called here.
    /// </summary>
    public static CacheEntry ChainActions(NodeAction first, NodeAction next)
    {
        ChainedAction chained = new ChainedAction();
        chained.FirstAction = first;
        chained.NextAction = next;
        return new CacheEntry(chained.Run);
    }

    public static CacheEntry HandleAttributes(AttributeAction action)
    {
        // Pairs the given action with a do-nothing post-action, so only the given action does
        // work. The no-op delegate is created on first use and kept in ActionCache.DefaultAction
        // for later calls.
        return HandleWithFallback(action, ActionCache.DefaultAction ??= new AttributeAction(ActionCache.Instance.DoNothing));
    }

    public static CacheEntry HandleWithFallback(AttributeAction preAction, AttributeAction postAction)
    {
        // Both actions receive the same attribute dictionary, read once in TwoPhaseRule.Run.
        // PreAction runs at evaluation, and PostAction runs only when the returned follow-up is
        // invoked.
        TwoPhaseRule rule = new TwoPhaseRule();
        rule.PreAction = preAction;
        rule.PostAction = postAction;
        return new CacheEntry(rule.Run);
    }

    /// <summary>
    /// The frame is created and pushed at evaluation, and the follow-up always pops it. When
    /// predicate returns false, the follow-up also detaches the frame from its parent through
    /// RemoveLastChild. The predicate is called only in the follow-up, so it sees the converter
    /// state at that later point.
    /// </summary>
    public static CacheEntry AddFrameWith<T>(SeqHelpers.PairFunc<T, ConverterBase, ParseState> create, SeqHelpers.PairFunc<bool, ConverterBase, ParseState> predicate) where T : Frame
    {
        FrameFactory<T> factory = new FrameFactory<T>();
        factory.Create = create;
        factory.Predicate = predicate;
        return ChainActions(new NodeAction(factory.CreateAndAdd), new NodeAction(factory.ConditionalPopOrAdopt));
    }

    /// <summary>
    /// create builds the frame from the attributes and pushes it during the first phase. In the
    /// follow-up, action runs with the same attributes while that frame is still current, and then
    /// the frame is popped.
    /// </summary>
    public static CacheEntry AddFrameWithAttributes<T>(SeqHelpers.Combiner3<T, ConverterBase, ParseState, Dictionary<string, string>> create, AttributeAction action) where T : Frame
    {
        FrameWithAttributesFactory<T> factory = new FrameWithAttributesFactory<T>();
        factory.Create = create;
        factory.Action = action;
        return HandleWithFallback(new AttributeAction(factory.CreateAndAdd), new AttributeAction(factory.RunAndPop));
    }

    /// <summary>
    /// Uses T's parameterless constructor and a predicate that always returns true, so the frame is
    /// always popped and never detached from its parent. Both delegates are cached per T in
    /// FrameFactoryCache&lt;T&gt;.
    /// </summary>
    public static CacheEntry AddNewFrame<T>() where T : Frame, new()
    {
        return AddFrameWith<T>(
            FrameFactoryCache<T>.CachedCreator ??= new SeqHelpers.PairFunc<T, ConverterBase, ParseState>(FrameFactoryCache<T>.Instance.Create),
            FrameFactoryCache<T>.CachedPredicate ??= new SeqHelpers.PairFunc<bool, ConverterBase, ParseState>(FrameFactoryCache<T>.Instance.AlwaysTrue));
    }

    public static CacheEntry CreateBlock()
    {
        // A null action is allowed, because FrameBuilder.Finish calls it with ?.Invoke and then
        // only pops the frame.
        return CreateBlockWith(null);
    }

    public static CacheEntry CreateBlockWith(NodeAction action)
    {
        FrameBuilder builder = new FrameBuilder();
        builder.Action = action;
        return new CacheEntry(builder.Create);
    }

    public static CacheEntry Deferred(NodeAction action)
    {
        // Nothing happens at evaluation: the result is Terminate, and action runs only when the
        // returned follow-up is invoked.
        DeferredAction deferred = new DeferredAction();
        deferred.Action = action;
        return new CacheEntry(deferred.Defer);
    }

    public static CacheEntry ApplyRule(PropertyKey property)
    {
        KeyHolder holder = new KeyHolder();
        holder.Key = property;
        // Wraps the holder's delegate in an AttributeRule, so the attributes are read at
        // evaluation and passed to that delegate in the follow-up of a Terminate result.
        return CreateAttributeRule(new AttributeAction(holder.ese));
    }

    public static CacheEntry ApplyToNewChildren(PropertyKey property)
    {
        ChildStyleApplier applier = new ChildStyleApplier();
        applier.Style = property;
        // The pre-action pushes the current frame's child count onto IndexStack. The post-action
        // pops it and skips that many children, so only frames added between the two phases
        // receive the style. Using a stack keeps nested uses paired.
        return HandleWithFallback(
            new AttributeAction((converter, state, attributes) => converter.IndexStack.Push(converter.CurrentFrame().Children.Count)),
            new AttributeAction(applier.ApplyToChildren));
    }

    public static CacheEntry ApplyLengthStyle(PropertyKey property)
    {
        // Relative handling is on and there is no second key, so the ParsePoints unit writes
        // nothing.
        return ApplyLengthFull(property, null, true);
    }

    /// <summary>
    /// Relative handling is on; the value parsed by ParsePoints goes to secondProperty, and the
    /// other handled units write to property.
    /// </summary>
    public static CacheEntry ApplyLengthRangeStyle(PropertyKey property, PropertyKey secondProperty)
    {
        return ApplyLengthFull(property, secondProperty, true);
    }

    /// <summary>
    /// With relative false, LengthStyleSetter accepts only the first unit of the ParsePercent pair
    /// and the unit that stores zero.
    /// </summary>
    public static CacheEntry ApplyLengthFlagged(PropertyKey property, bool relative)
    {
        return ApplyLengthFull(property, null, relative);
    }

    public static CacheEntry ApplyLengthFull(PropertyKey property, PropertyKey? secondProperty, bool relative)
    {
        LengthStyleSetter setter = new LengthStyleSetter();
        setter.Key = property;
        setter.Relative = relative;
        setter.SecondKey = secondProperty;
        return CreateAttributeRule(new AttributeAction(setter.Apply));
    }

    public static CacheEntry CreateAttributeRule(AttributeAction action)
    {
        // The resulting entry returns Terminate, and its follow-up runs action with the attributes
        // captured at evaluation.
        AttributeRule rule = new AttributeRule();
        rule.Action = action;
        return new CacheEntry(rule.Evaluate);
    }

    public static CacheEntry ApplyColorStyle(PropertyKey property)
    {
        // Each of these single-setter builders reads the attribute named by the same resource
        // string, writes to the current frame and returns Terminate. The color is stored whatever
        // ColorConversion.ParseColor returns, because AddConverted stores the converter's result
        // without a check.
        return new CacheEntry(new StyleBuilder().AddColor(ResourceStrings.GetString(-1833375516), property).ApplyAndHalt);
    }

    public static CacheEntry ApplyIntStyle(PropertyKey property)
    {
        // Goes through ActionCache.IntParser, which wraps XmlValueParser.ParseInt, not the
        // XmlHelpers.ParseInt used by StyleBuilder.AddInt. A value that does not parse leaves the
        // property unchanged.
        return new CacheEntry(new StyleBuilder().AddIntWith(ResourceStrings.GetString(-1833375516), property, ActionCache.IntParser ??= new SeqHelpers.Projection<int?, string>(ActionCache.Instance.ParseInt)).ApplyAndHalt);
    }

    public static CacheEntry ApplyDoubleStyle(PropertyKey property, double factor)
    {
        // The parsed double is multiplied by factor before it is stored, so with factor 0.05 an
        // attribute of 12 stores about 0.6.
        return new CacheEntry(new StyleBuilder().AddScaled(ResourceStrings.GetString(-1833375516), property, factor).ApplyAndHalt);
    }

    public static CacheEntry ApplyDefaultDoubleStyle(PropertyKey property)
    {
        // Scale of 0.05, so an attribute of 20 stores about 1.
        return ApplyDoubleStyle(property, 0.05);
    }

    public static CacheEntry ApplyBoolStyle(PropertyKey property)
    {
        return new CacheEntry(new StyleBuilder().eti(ResourceStrings.GetString(-1833375516), property).ApplyAndHalt);
    }

    public static CacheEntry ApplyEnumStyle<T>(PropertyKey property, T value) where T : Enum
    {
        // Sets or clears value under property through EnumFlagSetter, which runs as the follow-up
        // of an AttributeRule.
        EnumFlagSetter<T> setter = new EnumFlagSetter<T>();
        setter.Key = property;
        setter.Value = value;
        return CreateAttributeRule(new AttributeAction(setter.Apply));
    }

    private sealed class ChainedAction
    {
        public NodeAction FirstAction;
        public NodeAction NextAction;

        internal RuleResult Run(ConverterBase converter, ParseState state)
        {
            // Only FirstAction is called now; NextAction travels in the result for the caller to
            // run later.
            FirstAction(converter, state);
            return new RuleResult(RuleOutcome.Continue, NextAction);
        }
    }

    private sealed class AttributeRule
    {
        public AttributeAction Action;

        internal RuleResult Evaluate(ConverterBase converter, ParseState state)
        {
            // The attributes are read while the reader is on the element and captured by the
            // lambda, so the follow-up does not depend on the reader's later position.
            Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(state.Reader);
            return new RuleResult(RuleOutcome.Terminate, new NodeAction((innerConverter, innerState) => Action(innerConverter, innerState, attributes)));
        }
    }

    private sealed class TwoPhaseRule
    {
        public AttributeAction PreAction;
        public AttributeAction PostAction;

        internal RuleResult Run(ConverterBase converter, ParseState state)
        {
            // The closure keeps the dictionary and a reference to this rule, so PostAction is read
            // from the rule at the moment the follow-up runs.
            AttributeClosure closure = new AttributeClosure();
            closure.Parent = this;
            closure.Attributes = XmlHelpers.ReadAttributes(state.Reader);
            // PreAction gets the same dictionary instance that PostAction will see, so any entries
            // it changes carry over.
            PreAction(converter, state, closure.Attributes);
            return new RuleResult(RuleOutcome.Continue, new NodeAction(closure.Invoke));
        }
    }

    private sealed partial class KeyHolder
    {
        public PropertyKey Key;
    }

    private sealed class FrameFactory<T> where T : Frame
    {
        public SeqHelpers.PairFunc<T, ConverterBase, ParseState> Create;
        public SeqHelpers.PairFunc<bool, ConverterBase, ParseState> Predicate;

        internal void CreateAndAdd(ConverterBase converter, ParseState state)
        {
            // The new frame is stamped with the reader's line number, the converter's source URI
            // as identity tag and the original string of the converter's base URI. Its element
            // name is then recorded in FrameNames, and only after that is the frame pushed.
            T frame = Create(converter, state);
            frame.LineNumber = state.Reader.LineNumber;
            frame.SetIdentityTag(converter.GetSourceUri());
            frame.BaseUri = converter.BaseUri.OriginalString;
            converter.FrameNames.Add(frame, state.Reader.Name);
            converter.PushFrame(frame);
        }

        internal void ConditionalPopOrAdopt(ConverterBase converter, ParseState state)
        {
            // The predicate is evaluated at follow-up time. When it returns true, the frame is
            // simply popped. When it returns false, the frame is popped and then detached from the
            // frame that is current afterwards.
            if (Predicate(converter, state))
            {
                converter.PopFrame();
                return;
            }
            // The cast throws InvalidCastException if the current frame is not a T, for example
            // when another frame was left pushed above it.
            T frame = (T)converter.CurrentFrame();
            converter.PopFrame();
            converter.CurrentFrame().RemoveLastChild(frame);
        }
    }

    private sealed class DeferredAction
    {
        public NodeAction Action;

        internal RuleResult Defer(ConverterBase converter, ParseState state)
        {
            // Does no work at evaluation; Invoke is returned as the follow-up.
            return new RuleResult(RuleOutcome.Terminate, new NodeAction(Invoke));
        }

        internal void Invoke(ConverterBase converter, ParseState state)
        {
            Action(converter, state);
        }
    }

    private sealed class FrameWithAttributesFactory<T> where T : Frame
    {
        public SeqHelpers.Combiner3<T, ConverterBase, ParseState, Dictionary<string, string>> Create;
        public AttributeAction Action;

        internal void CreateAndAdd(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
        {
            // Unlike FrameFactory.CreateAndAdd, no line number, identity tag or base URI is set
            // here; only the element name is recorded before the push.
            T frame = Create(converter, state, attributes);
            converter.FrameNames.Add(frame, state.Reader.Name);
            converter.PushFrame(frame);
        }

        internal void RunAndPop(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
        {
            // Action runs while the frame pushed by CreateAndAdd is still current, so it can write
            // to that frame before the pop.
            Action(converter, state, attributes);
            converter.PopFrame();
        }
    }

    private sealed class ActionCache
    {
        /// <summary>
        /// Delegate caches shared by all calls, filled with ??= on first use.
        /// </summary>
        public static AttributeAction DefaultAction;
        public static SeqHelpers.Projection<int?, string> IntParser;
        public static readonly ActionCache Instance = new ActionCache();

        internal void DoNothing(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
        {
        }

        internal int? ParseInt(string text)
        {
            return XmlValueParser.ParseInt(text);
        }
    }

    public sealed partial class StyleBuilder
    {
        /// <summary>
        /// Holds one setter per attribute name, and each setter receives the frame and the raw
        /// attribute text. Dictionary.Add throws ArgumentException if the same attribute name is
        /// registered twice on one builder.
        /// </summary>
        private readonly Dictionary<string, SeqHelpers.Callback2<Frame, string>> setters = new Dictionary<string, SeqHelpers.Callback2<Frame, string>>();

        public void RequireFrame<T>() where T : Frame, new()
        {
        }

        public StyleBuilder AddAttribute(string attributeName, string key)
        {
            // The frame is cast to MetaFrame, so this setter throws InvalidCastException on any
            // other frame type; the raw text is stored under key.
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>((frame, value) => ((MetaFrame)frame).Attributes[key] = value));
            return this;
        }

        public StyleBuilder AddConverted<T>(string attributeName, PropertyKey property, SeqHelpers.Projection<T, string> converter)
        {
            // ConvertedStyleSetter stores the converter's result as it is, without any check for a
            // null or failed value.
            ConvertedStyleSetter<T> setter = new ConvertedStyleSetter<T>();
            setter.Converter = converter;
            setter.Key = property;
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>(setter.Apply));
            return this;
        }

        public StyleBuilder AddDouble(string attributeName, PropertyKey property, SeqHelpers.Projection<double?, string> parser)
        {
            // DoubleStyleSetter stores only parses that are not null, so text the parser rejects
            // leaves the property unchanged.
            DoubleStyleSetter setter = new DoubleStyleSetter();
            setter.Parser = parser;
            setter.Key = property;
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>(setter.Apply));
            return this;
        }

        public StyleBuilder AddLiteralStyle(string attributeName, PropertyKey property, double factor)
        {
            // Stores factor itself, not a parsed number, and only when the attribute text equals
            // one of two resource strings. Any other text leaves the property unchanged.
            ScaledStyleSetter setter = new ScaledStyleSetter();
            setter.Key = property;
            setter.Factor = factor;
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>(setter.Apply));
            return this;
        }

        public StyleBuilder AddInt(string attributeName, PropertyKey property)
        {
            // The parser delegate is built once and kept in ParserRegistry.IntParser, where every
            // builder reuses it.
            SeqHelpers.Projection<int?, string> parser = ParserRegistry.IntParser;
            if (parser == null)
            {
                parser = new SeqHelpers.Projection<int?, string>(XmlHelpers.ParseInt);
                ParserRegistry.IntParser = parser;
            }
            return AddIntWith(attributeName, property, parser);
        }

        public StyleBuilder AddIntWith(string attributeName, PropertyKey property, SeqHelpers.Projection<int?, string> parser)
        {
            IntStyleSetter setter = new IntStyleSetter();
            setter.Parser = parser;
            setter.Key = property;
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>(setter.Apply));
            return this;
        }

        public StyleBuilder AddNullable<T>(string attributeName, PropertyKey property, SeqHelpers.Projection<T?, string> converter) where T : struct
        {
            NullableStyleSetter<T> setter = new NullableStyleSetter<T>();
            setter.Converter = converter;
            setter.Key = property;
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>(setter.Apply));
            return this;
        }

        public StyleBuilder AddEnum<T>(string attributeName, PropertyKey property, T value) where T : Enum
        {
            // When ParseBool(value, true) reports true, the value is set with the two-argument
            // SetFlag; otherwise the three-argument form is called with false.
            EnumStyleSetter<T> setter = new EnumStyleSetter<T>();
            setter.Key = property;
            setter.Value = value;
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>(setter.Apply));
            return this;
        }

        public StyleBuilder AddColor(string attributeName, PropertyKey property)
        {
            // Uses the same build-once caching as AddInt, here in ParserRegistry.ColorParser.
            SeqHelpers.Projection<System.Drawing.Color, string> parser = ParserRegistry.ColorParser;
            if (parser == null)
            {
                parser = new SeqHelpers.Projection<System.Drawing.Color, string>(ColorConversion.ParseColor);
                ParserRegistry.ColorParser = parser;
            }
            return AddConverted<System.Drawing.Color>(attributeName, property, parser);
        }

        public StyleBuilder AddDefaultScaled(string attributeName, PropertyKey property)
        {
            return AddScaled(attributeName, property, 0.05);
        }

        public StyleBuilder AddScaled(string attributeName, PropertyKey property, double factor)
        {
            // The parsed double is multiplied by factor, and text that does not parse yields null,
            // so the setter skips it.
            ScaledParser parser = new ScaledParser();
            parser.Factor = factor;
            return AddDouble(attributeName, property, new SeqHelpers.Projection<double?, string>(parser.ParseScaled));
        }

        public StyleBuilder AddScaledLength(string attributeName, PropertyKey property, double factor)
        {
            // LengthScaler tries a short first and then a double before scaling, so 40 with factor
            // 0.05 gives about 2.
            LengthScaler scaler = new LengthScaler();
            scaler.Factor = factor;
            return AddDouble(attributeName, property, new SeqHelpers.Projection<double?, string>(scaler.ParseLength));
        }

        public StyleBuilder AddBoolFlag(string attributeName, PropertyKey property, bool invert)
        {
            // Invert is applied after parsing; see BoolStyleSetter.Apply.
            BoolStyleSetter setter = new BoolStyleSetter();
            setter.Key = property;
            setter.Invert = invert;
            setters.Add(attributeName, new SeqHelpers.Callback2<Frame, string>(setter.Apply));
            return this;
        }

        public RuleResult ApplyFrom(ConverterBase converter, ParseState state)
        {
            Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(state.Reader);
            ApplyTo(converter.CurrentFrame(), attributes);
            // Same work as ApplyAndHalt, but the rule result is Continue.
            return new RuleResult(RuleOutcome.Continue);
        }

        public RuleResult ApplyAndHalt(ConverterBase converter, ParseState state)
        {
            ApplyTo(converter.CurrentFrame(), XmlHelpers.ReadAttributes(state.Reader));
            // Same work as ApplyFrom, but the rule result is Terminate.
            return new RuleResult(RuleOutcome.Terminate);
        }

        public void ApplyTo(Frame frame, Dictionary<string, string> attributes)
        {
            // The loop is driven by the registered setters. Attributes with no setter are ignored,
            // and a setter whose attribute is missing does nothing, so earlier style values stay.
            foreach (KeyValuePair<string, SeqHelpers.Callback2<Frame, string>> setter in setters)
            {
                if (attributes.TryGetValue(setter.Key, out string value))
                {
                    setter.Value(frame, value);
                }
            }
        }

        internal sealed class ScaledStyleSetter
        {
            public PropertyKey Key;
            public double Factor;

            internal void Apply(Frame frame, string value)
            {
                if (value == ResourceStrings.GetString(-1833352323) || value == ResourceStrings.GetString(-1833334002))
                {
                    frame.StyleStore.SetTypedValue(Key, Factor);
                }
            }
        }

        internal sealed class ConvertedStyleSetter<T>
        {
            public SeqHelpers.Projection<T, string> Converter;
            public PropertyKey Key;

            internal void Apply(Frame frame, string value)
            {
                T converted = Converter(value);
                frame.StyleStore.SetTypedValue<T>(Key, converted);
            }
        }

        internal sealed class NullableStyleSetter<T> where T : struct
        {
            public SeqHelpers.Projection<T?, string> Converter;
            public PropertyKey Key;

            internal void Apply(Frame frame, string value)
            {
                T? converted = Converter(value);
                if (converted.HasValue)
                {
                    frame.StyleStore.SetTypedValue<T>(Key, converted.Value);
                }
            }
        }

        internal sealed class BoolStyleSetter
        {
            public PropertyKey Key;
            public bool Invert;

            internal void Apply(Frame frame, string value)
            {
                // Text that ParseBool cannot read counts as false, and the XOR with Invert then
                // flips it. So with Invert set, unreadable text stores true.
                bool flag = XmlHelpers.ParseBool(value).GetValueOrDefault(false);
                frame.StyleStore.SetTypedValue(Key, flag ^ Invert);
            }
        }

        internal sealed class LengthScaler
        {
            public double Factor;

            internal double? ParseLength(string text)
            {
                short? shortValue = XmlValueParser.ParseShort(text);
                if (shortValue.HasValue)
                {
                    // The short keeps its sign, so -1 with a factor of 0.05 gives -0.05.
                    return shortValue.Value * Factor;
                }
                // Values that do not fit a short fall back to a double parse.
                double? doubleValue = XmlValueParser.ParseDouble(text);
                // A null from here reaches DoubleStyleSetter, which then leaves the property
                // unchanged.
                if (!doubleValue.HasValue)
                {
                    return null;
                }
                return doubleValue.Value * Factor;
            }
        }

        internal sealed class IntStyleSetter
        {
            public SeqHelpers.Projection<int?, string> Parser;
            public PropertyKey Key;

            internal void Apply(Frame frame, string value)
            {
                // A null parse skips the write, so an earlier stored value is replaced only by a
                // successful parse.
                int? parsed = Parser(value);
                if (parsed.HasValue)
                {
                    frame.StyleStore.SetTypedValue(Key, parsed.Value);
                }
            }
        }

        internal sealed class DoubleStyleSetter
        {
            public SeqHelpers.Projection<double?, string> Parser;
            public PropertyKey Key;

            internal void Apply(Frame frame, string value)
            {
                double? parsed = Parser(value);
                if (parsed.HasValue)
                {
                    frame.StyleStore.SetTypedValue(Key, parsed.Value);
                }
            }
        }

        internal sealed class ScaledParser
        {
            public double Factor;

            internal double? ParseScaled(string text)
            {
                // Text that does not parse returns null instead of a scaled value.
                double? parsed = XmlValueParser.ParseDouble(text);
                if (!parsed.HasValue)
                {
                    return null;
                }
                return parsed.Value * Factor;
            }
        }

        internal sealed class EnumStyleSetter<T> where T : Enum
        {
            public PropertyKey Key;
            public T Value;

            internal void Apply(Frame frame, string value)
            {
                if (XmlValueParser.ParseBool(value, true))
                {
                    frame.StyleStore.SetFlag<T>(Key, Value);
                    return;
                }
                frame.StyleStore.SetFlag<T>(Key, Value, false);
            }
        }

        internal static class ParserCache<T> where T : struct, IConvertible
        {
            public static SeqHelpers.Projection<T, string> Parser;
        }

        internal static class ParserRegistry
        {
            public static SeqHelpers.Projection<int?, string> IntParser;
            public static SeqHelpers.Projection<string, string> StringParser;
            public static SeqHelpers.Projection<System.Drawing.Color, string> ColorParser;
        }

        internal sealed class TextHolder
        {
            public string Text;
        }
    }

    private sealed class FrameFactoryCache<T> where T : Frame, new()
    {
        /// <summary>
        /// Per-T delegate cache used by AddNewFrame; each closed generic type has its own static
        /// fields.
        /// </summary>
        public static SeqHelpers.PairFunc<T, ConverterBase, ParseState> CachedCreator;
        public static SeqHelpers.PairFunc<bool, ConverterBase, ParseState> CachedPredicate;
        public static readonly FrameFactoryCache<T> Instance = new FrameFactoryCache<T>();

        internal T Create(ConverterBase converter, ParseState state)
        {
            return new T();
        }

        /// <summary>
        /// Makes ConditionalPopOrAdopt always take the plain pop.
        /// </summary>
        internal bool AlwaysTrue(ConverterBase converter, ParseState state)
        {
            return true;
        }
    }

    private sealed class AttributeInvoker
    {
        public AttributeAction Action;

        internal RuleResult Run(ConverterBase converter, ParseState state)
        {
            // Attributes are read and used at once; no follow-up is returned.
            Action(converter, state, XmlHelpers.ReadAttributes(state.Reader));
            return new RuleResult(RuleOutcome.Continue);
        }
    }

    private sealed class ChildStyleApplier
    {
        public PropertyKey Style;

        internal static ElementStyle ReadStyle(ConverterBase converter, Dictionary<string, string> attributes)
        {
            ElementStyle style = new ElementStyle();
            // Each of the five values is read with MetaFrame.GetValue under its own
            // resource-string attribute name.
            style.SetName(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833400424)));
            style.SetValue(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833429820)));
            style.SetContentType(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833429771)));
            style.SetLabel(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833429783)));
            style.SetComment(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833429864)));
            // A location is looked up only for a non-empty name, and it is set only when
            // ResolveResource returns a result.
            if (!string.IsNullOrEmpty(style.GetName()))
            {
                Lookup.LookupResult locator = converter.ResolveResource(style.GetName());
                if (locator != null)
                {
                    style.SetLocation(locator.ResolveUri());
                }
            }
            return style;
        }

        internal void ApplyToChildren(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
        {
            ElementStyle style = ReadStyle(converter, attributes);
            // Pops the child count pushed by the pre-action. If 3 was pushed and the frame now has
            // 5 children, the first 3 are skipped and the last 2 receive the style.
            int skip = converter.IndexStack.Pop();
            LinkedListNode<Frame> node = converter.CurrentFrame().Children.First;
            for (int i = 0; i < skip; i++)
            {
                node = node.Next;
            }
            for (; node != null; node = node.Next)
            {
                node.Value.StyleStore.SetTypedValue<ElementStyle>(Style, style);
            }
        }
    }

    private sealed class LengthStyleSetter
    {
        public PropertyKey Key;
        public bool Relative;
        public PropertyKey? SecondKey;

        internal void Apply(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
        {
            // Both the unit and the value attributes are required; if either is missing, nothing
            // is written.
            if (!attributes.TryGetValue(ResourceStrings.GetString(-1833376095), out string unit) || !attributes.TryGetValue(ResourceStrings.GetString(-1833375705), out string value))
            {
                return;
            }

            if (unit == ResourceStrings.GetString(-1833341538) || unit == ResourceStrings.GetString(-1833341974))
            {
                // The first unit of this pair is always accepted, and the second only when
                // Relative is true.
                if (unit != ResourceStrings.GetString(-1833341538) && !Relative)
                {
                    return;
                }
                // A value that ParsePercent cannot read leaves Key untouched.
                double? percent = XmlValueParser.ParsePercent(value);
                if (percent.HasValue)
                {
                    converter.CurrentFrame().StyleStore.SetTypedValue(Key, percent.Value);
                }
            }
            else if (unit == ResourceStrings.GetString(-1833341560))
            {
                // This unit ignores the value text and stores zero.
                converter.CurrentFrame().StyleStore.SetTypedValue(Key, 0d);
            }
            else if (unit == ResourceStrings.GetString(-1833429880) && Relative)
            {
                // Applies only with Relative set. The points go to SecondKey and never to Key, so
                // without a second key this unit writes nothing, and any unit not matched above
                // also writes nothing.
                double? points = XmlValueParser.ParsePoints(value);
                if (SecondKey.HasValue && points.HasValue)
                {
                    converter.CurrentFrame().StyleStore.SetTypedValue(SecondKey.Value, points.Value);
                }
            }
        }
    }

    private sealed class AttributeClosure
    {
        public Dictionary<string, string> Attributes;
        public TwoPhaseRule Parent;

        internal void Invoke(ConverterBase converter, ParseState state)
        {
            Parent.PostAction(converter, state, Attributes);
        }
    }

    private sealed class EnumFlagSetter<T> where T : Enum
    {
        public PropertyKey Key;
        public T Value;

        internal void Apply(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
        {
            // The flag is set by default. It is cleared only when the attribute is present and
            // ParseBool(text, true) returns false.
            bool enabled = true;
            if (attributes.TryGetValue(ResourceStrings.GetString(-1833375516), out string text) && !XmlValueParser.ParseBool(text, true))
            {
                enabled = false;
            }
            converter.CurrentFrame().StyleStore.SetFlag<T>(Key, Value, enabled);
        }
    }

    private sealed class FrameBuilder
    {
        public NodeAction Action;

        internal RuleResult Create(ConverterBase converter, ParseState state)
        {
            // Creates a MetaFrame named after the current element and gives it the line number,
            // identity tag and attributes. Unlike FrameFactory, it records no FrameNames entry and
            // sets no base URI.
            MetaFrame frame = new MetaFrame(state.Reader.Name);
            frame.LineNumber = state.Reader.LineNumber;
            frame.SetIdentityTag(converter.GetSourceUri());
            frame.Attributes = XmlHelpers.ReadAttributes(state.Reader);
            converter.PushFrame(frame);
            return new RuleResult(RuleOutcome.Continue, new NodeAction(Finish));
        }

        internal void Finish(ConverterBase converter, ParseState state)
        {
            // Action runs before the pop, so it sees this MetaFrame as the current frame.
            Action?.Invoke(converter, state);
            converter.PopFrame();
        }
    }
}
