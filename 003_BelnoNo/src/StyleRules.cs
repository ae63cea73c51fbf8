internal static partial class StyleRules {
    /// <summary>
    /// Registers the factory under every pairing of one name from each list. Both lists are split
    /// on the separator characters from the string table, empty pieces are dropped and each piece
    /// is trimmed, so two first names and three second names give six Register calls, and an empty
    /// or separator-only list gives none.
    /// </summary>
    public static void AddPairsToRegistry(ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> registry, string firstNames, string secondNames, DelegateHost<ConversionContext>.FactoryDelegate factory) {
        foreach (string first in firstNames.Split(StringTable.Get(1755478173).ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries)) {
            foreach (string second in secondNames.Split(StringTable.Get(1755478173).ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries)) {
                registry.Register(first.Trim(), second.Trim(), factory);
            }
        }
    }

    /// <summary>
    /// Rule body for elements whose attributes need no handling: it does nothing and lets the
    /// walker descend into the children.
    /// </summary>
    public static DelegateHost<ConversionContext>.RuleOutcome ContinueOutcome(ConversionContext context, ParseContext2 parse) {
        return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.ProcessChildren);
    }

    /// <summary>
    /// The action runs once, at the start of the element, with the attributes read at that point;
    /// children are then processed and nothing runs at the end.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateAttributeRule(SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> action) {
        StyleRules.AttributeInvoker invoker = new StyleRules.AttributeInvoker();
        invoker.Action = action;
        return new DelegateHost<ConversionContext>.FactoryDelegate(invoker.InvokeAttributeAction);
    }

    /// <summary>
    /// Rule body that does nothing and tells the walker to skip the element's children.
    /// </summary>
    public static DelegateHost<ConversionContext>.RuleOutcome StopOutcome(ConversionContext context, ParseContext2 parse) {
        return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.SkipChildren);
    }

    /// <summary>
    /// Runs before when the element starts and hands after back as the end-of-element callback,
    /// with the children processed in between.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateBeforeAfterRule(SeqHelpers.Callback2<ConversionContext, ParseContext2> before, SeqHelpers.Callback2<ConversionContext, ParseContext2> after) {
        StyleRules.HandlerPair pair = new StyleRules.HandlerPair();
        pair.FirstAction = before;
        pair.SecondAction = after;
        return new DelegateHost<ConversionContext>.FactoryDelegate(pair.RunBoth);
    }

    /// <summary>
    /// Same as CreateAttributeRulePair with an end action that does nothing, so only the start
    /// action has an effect; unlike CreateAttributeRule it still returns an end callback.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateAttributeRuleWithNoOp(SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> action) {
        return CreateAttributeRulePair(action, new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>((ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes) => {
            return;
        }));
    }

    /// <summary>
    /// The attributes are read once at the start; first runs with them immediately and second runs
    /// with the same dictionary when the element ends, after its children.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateAttributeRulePair(SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> first, SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> second) {
        StyleRules.AttributeHandlerPair pair = new StyleRules.AttributeHandlerPair();
        pair.FirstAction = first;
        pair.SecondAction = second;
        return new DelegateHost<ConversionContext>.FactoryDelegate(pair.RunActions);
    }

    /// <summary>
    /// The frame is created and made current at element start, so the children's rules write into
    /// it, and closed at element end. The condition is checked at the end: true means the frame is
    /// only popped, false means it is also added as a child of the frame beneath it.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateFrameRule<T>(SeqHelpers.PairFunc<T, ConversionContext, ParseContext2> factory, SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> condition) where T : WebAlvetor.WordGlue4.Layout.Frame {
        StyleRules.FrameFactory<T> frameFactory = new StyleRules.FrameFactory<T>();
        frameFactory.FrameFactoryFunc = factory;
        frameFactory.FrameCondition = condition;
        return CreateBeforeAfterRule(new SeqHelpers.Callback2<ConversionContext, ParseContext2>(frameFactory.CreateFrame), new SeqHelpers.Callback2<ConversionContext, ParseContext2>(frameFactory.ClosePendingFrame));
    }

    /// <summary>
    /// The frame is built from the element's attributes and pushed at the start; at the end action
    /// runs with those same attributes while the frame is still current, and the frame is popped
    /// afterwards.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateAttributedFrameRule<T>(SeqHelpers.Combiner3<T, ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> factory, SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> action) where T : WebAlvetor.WordGlue4.Layout.Frame {
        StyleRules.AttributedFrameFactory<T> frameFactory = new StyleRules.AttributedFrameFactory<T>();
        frameFactory.AttributedFrameFactoryFunc = factory;
        frameFactory.AttributeAction = action;
        return CreateAttributeRulePair(new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>(frameFactory.CreateAttributedFrame), new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>(frameFactory.RunAttributeAction));
    }

    /// <summary>
    /// Frames are made with T's parameterless constructor; the factory delegate is built once per T
    /// and cached in FrameCreator&lt;T&gt;.DefaultFactory. The condition always returns true, so
    /// the closing step only pops the frame and never adds it to the parent.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateDefaultFrameRule<T>() where T : WebAlvetor.WordGlue4.Layout.Frame, new() {
        return CreateFrameRule<T>(StyleRules.FrameCreator<T>.DefaultFactory ?? (StyleRules.FrameCreator<T>.DefaultFactory = new SeqHelpers.PairFunc<T, ConversionContext, ParseContext2>(StyleRules.FrameCreator<T>.Instance.CreateInstance)), new SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2>((ConversionContext context, ParseContext2 parse) => {
            return true;
        }));
    }

    /// <summary>
    /// Group rule with no end action.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateGroupRule() {
        return CreateGroupRule(null);
    }

    /// <summary>
    /// Pushes a DocumentElement named after the XML element, processes the children into it, then
    /// runs afterAction if given and pops it. Nothing here adds the element as a child of another
    /// frame.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateGroupRule(SeqHelpers.Callback2<ConversionContext, ParseContext2> afterAction) {
        StyleRules.FrameElementHandler handler = new StyleRules.FrameElementHandler();
        handler.AfterAction = afterAction;
        return new DelegateHost<ConversionContext>.FactoryDelegate(handler.CreateFrameOutcome);
    }

    /// <summary>
    /// Skips the element's children and runs onComplete only when the element is finished.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateDeferredRule(SeqHelpers.Callback2<ConversionContext, ParseContext2> onComplete) {
        StyleRules.DeferredFrameHandler handler = new StyleRules.DeferredFrameHandler();
        handler.OnCompleteAction = onComplete;
        return new DelegateHost<ConversionContext>.FactoryDelegate(handler.CreateDeferredOutcome);
    }

    /// <summary>
    /// The attributes are read at the start, the children are skipped, and the attributes go to
    /// holder.ApplyStyleValue for this style when the element ends.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateStyleRule(WebAlvetor.WordGlue4.Layout.Styles style) {
        StyleRules.StyleKeyHolder holder = new StyleRules.StyleKeyHolder();
        holder.StyleKey = style;
        return CreateAttributeHandlerRule(new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>(holder.ApplyStyleValue));
    }

    /// <summary>
    /// At element start the current frame's child count is pushed onto ChildCountStack; at element
    /// end paragraph properties from the attributes are applied to every child added in between.
    /// The start handler is built once and cached in ChildIndexTracker. Each push must be matched
    /// by exactly one pop, since nested paragraph elements share the same stack.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateParagraphRule(WebAlvetor.WordGlue4.Layout.Styles style) {
        StyleRules.ParagraphStyleHandler handler = new StyleRules.ParagraphStyleHandler();
        handler.Style = style;
        return CreateAttributeRulePair(StyleRules.ChildIndexTracker.ChildCountHandler ?? (StyleRules.ChildIndexTracker.ChildCountHandler = new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>(StyleRules.ChildIndexTracker.Instance.RecordChildCount)), new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>(handler.ApplyParagraphStyle));
    }

    /// <summary>
    /// Toggle rule with no alternate style and toggling allowed.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate ToggleStyleRule(WebAlvetor.WordGlue4.Layout.Styles style) {
        return ToggleStyleRule(style, default(System.Nullable<WebAlvetor.WordGlue4.Layout.Styles>), true);
    }

    /// <summary>
    /// Toggle rule that also writes measurements to alternateStyle.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate ToggleStyleRule(WebAlvetor.WordGlue4.Layout.Styles style, WebAlvetor.WordGlue4.Layout.Styles alternateStyle) {
        return ToggleStyleRule(style, new System.Nullable<WebAlvetor.WordGlue4.Layout.Styles>(alternateStyle), true);
    }

    public static DelegateHost<ConversionContext>.FactoryDelegate ToggleStyleRule(WebAlvetor.WordGlue4.Layout.Styles style, bool allowToggle) {
        return ToggleStyleRule(style, default(System.Nullable<WebAlvetor.WordGlue4.Layout.Styles>), allowToggle);
    }

    /// <summary>
    /// The applier reads two attributes from the element at the start and applies them to the
    /// current frame at the end, with the children skipped.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate ToggleStyleRule(WebAlvetor.WordGlue4.Layout.Styles style, System.Nullable<WebAlvetor.WordGlue4.Layout.Styles> alternateStyle, bool allowToggle) {
        StyleRules.StyleValueApplier applier = new StyleRules.StyleValueApplier();
        applier.Style = style;
        applier.AllowToggle = allowToggle;
        applier.AlternateStyle = alternateStyle;
        return CreateAttributeHandlerRule(new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>(applier.ApplyValue));
    }

    /// <summary>
    /// Common shape for deferred attribute rules: the attributes are read at the start, the
    /// children are skipped, and the action runs with that snapshot from the completion callback.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateAttributeHandlerRule(SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> action) {
        StyleRules.AttributeHandler handler = new StyleRules.AttributeHandler();
        handler.AttributeAction = action;
        return new DelegateHost<ConversionContext>.FactoryDelegate(handler.CreateAttributeOutcome);
    }

    public static DelegateHost<ConversionContext>.FactoryDelegate CreateBoolStyleRule(WebAlvetor.WordGlue4.Layout.Styles style) {
        return new DelegateHost<ConversionContext>.FactoryDelegate(new StyleRules.AttributeMapping().AddColorAttribute(StringTable.Get(1755481307), style).ApplyAttributesContinue);
    }

    /// <summary>
    /// Parses one attribute as an integer and stores it under the style on the current frame only
    /// when parsing succeeds; children are skipped.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateNullableIntRule(WebAlvetor.WordGlue4.Layout.Styles style) {
        return new DelegateHost<ConversionContext>.FactoryDelegate(new StyleRules.AttributeMapping().AddIntAttribute(StringTable.Get(1755481307), style, new SeqHelpers.Projection<System.Nullable<int>, string>((string text) => {
            return ValueParser2.ParseInt(text);
        })).ApplyAttributesContinue);
    }

    /// <summary>
    /// Reads one attribute as a number, multiplies it by scale and stores the product under the
    /// style; for example 240 with a scale of 0.05 stores 12.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateScaledLengthRule(WebAlvetor.WordGlue4.Layout.Styles style, double scale) {
        return new DelegateHost<ConversionContext>.FactoryDelegate(new StyleRules.AttributeMapping().AddDoubleAttribute(StringTable.Get(1755481307), style, scale).ApplyAttributesContinue);
    }

    /// <summary>
    /// Length rule with the default scale of 0.05, so 240 becomes 12 and 20 becomes 1.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateDefaultLengthRule(WebAlvetor.WordGlue4.Layout.Styles style) {
        return CreateScaledLengthRule(style, 0.05);
    }

    public static DelegateHost<ConversionContext>.FactoryDelegate CreateColorStyleRule(WebAlvetor.WordGlue4.Layout.Styles style) {
        return new DelegateHost<ConversionContext>.FactoryDelegate(new StyleRules.AttributeMapping().AddColorStyleAttribute(StringTable.Get(1755481307), style).ApplyAttributesContinue);
    }

    /// <summary>
    /// Sets or clears the enum flag value under the style on the current frame when the element
    /// ends; EnumStyleApplier decides which.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate CreateEnumStyleRule<T>(WebAlvetor.WordGlue4.Layout.Styles style, T value) where T : System.Enum {
        StyleRules.EnumStyleApplier<T> applier = new StyleRules.EnumStyleApplier<T>();
        applier.Style = style;
        applier.Value = value;
        return CreateAttributeHandlerRule(new SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>>(applier.ApplyEnumStyle));
    }

    /// <summary>
    /// Settings for ToggleStyleRule; ApplyValue reads a kind attribute and a value attribute and
    /// lets the kind decide what to write.
    /// </summary>
    private sealed class StyleValueApplier {
        public WebAlvetor.WordGlue4.Layout.Styles Style;
        public bool AllowToggle;
        public System.Nullable<WebAlvetor.WordGlue4.Layout.Styles> AlternateStyle;

        public StyleValueApplier() {
        }

        /// <summary>
        /// Does nothing unless both attributes are present. Of the two kinds in the first test, the
        /// first always has its value parsed as a number and the second only when AllowToggle is
        /// true; a value that fails to parse changes nothing. A third kind stores 0 under Style, a
        /// fourth stores a parsed measurement under AlternateStyle when toggling is allowed, and
        /// any other kind is ignored.
        /// </summary>
        internal void ApplyValue(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes) {
            string kind = null;
            string text = null;

            if (!attributes.TryGetValue(StringTable.Get(1755482768), out kind) || !attributes.TryGetValue(StringTable.Get(1755481114), out text)) {
                return;
            }

            if (kind == StringTable.Get(1755514689) || kind == StringTable.Get(1755514197)) {
                if (kind == StringTable.Get(1755514689) || AllowToggle) {
                    System.Nullable<double> number = ValueParser2.ParseNumber(text);

                    if (number.HasValue) {
                        context.GetCurrentFrame().StyleStore.Set(Style, number.Value);
                    }
                }

                return;
            }

            if (kind == StringTable.Get(1755514743)) {
                context.GetCurrentFrame().StyleStore.Set(Style, 0d);
                return;
            }

            if (kind == StringTable.Get(1755478167) && AllowToggle) {
                System.Nullable<double> measure = ValueParser2.ParseMeasure(text);

                // The measurement is written only when an alternate style was supplied; Style
                // itself is never set for this kind.
                if (AlternateStyle.HasValue && measure.HasValue) {
                    context.GetCurrentFrame().StyleStore.Set(AlternateStyle.Value, measure.Value);
                }
            }
        }
    }

    /// <summary>
    /// Pairs a frame factory with the end-of-element condition used by CreateFrameRule.
    /// </summary>
    private sealed class FrameFactory<T0> where T0 : WebAlvetor.WordGlue4.Layout.Frame {
        public SeqHelpers.PairFunc<T0, ConversionContext, ParseContext2> FrameFactoryFunc;
        public SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> FrameCondition;

        public FrameFactory() {
        }

        /// <summary>
        /// Stamps the new frame with the reader's line number, the document and the document's base
        /// URI, records it in ElementFrames under the element name, and only then makes it the
        /// current frame.
        /// </summary>
        internal void CreateFrame(ConversionContext context, ParseContext2 parse) {
            T0 frame = FrameFactoryFunc.Invoke(context, parse);
            frame.LineNumber = parse.XmlReader.LineNumber;
            frame.SetDocument(context.GetDocument());
            frame.BaseUri = context.DocumentUri.OriginalString;
            context.ElementFrames.Add(frame, parse.XmlReader.Name);
            context.PushFrame(frame);
        }

        /// <summary>
        /// Assumes the children popped every frame they pushed, so the current frame is the one
        /// CreateFrame pushed. Popping first makes the frame beneath it current, which is the frame
        /// that receives it as a child when the condition is false.
        /// </summary>
        internal void ClosePendingFrame(ConversionContext context, ParseContext2 parse) {
            if (FrameCondition.Invoke(context, parse)) {
                context.PopFrame();
                return;
            }

            // The cast throws InvalidCastException if the frame on top of the stack is not a T0.
            T0 frame = (T0)context.GetCurrentFrame();
            context.PopFrame();
            context.GetCurrentFrame().AddChild(frame);
        }
    }

    /// <summary>
    /// Frame creation from attributes for CreateAttributedFrameRule; it does not itself set a line
    /// number, document or base URI, and never adds the frame to a parent.
    /// </summary>
    private sealed class AttributedFrameFactory<T0> where T0 : WebAlvetor.WordGlue4.Layout.Frame {
        public SeqHelpers.Combiner3<T0, ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> AttributedFrameFactoryFunc;
        public SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> AttributeAction;

        public AttributedFrameFactory() {
        }

        internal void CreateAttributedFrame(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes) {
            T0 frame = AttributedFrameFactoryFunc.Invoke(context, parse, attributes);
            context.ElementFrames.Add(frame, parse.XmlReader.Name);
            context.PushFrame(frame);
        }

        /// <summary>
        /// The action runs before the pop so it still sees the frame it built as the current frame.
        /// </summary>
        internal void RunAttributeAction(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes) {
            AttributeAction.Invoke(context, parse, attributes);
            context.PopFrame();
        }
    }

    /// <summary>
    /// Holds the shared start step for paragraph rules: ChildCountHandler caches the delegate built
    /// by CreateParagraphRule, bound to the single Instance.
    /// </summary>
    [System.Serializable]
    private sealed class ChildIndexTracker {
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> ChildCountPlaceholder;

        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> ChildCountHandler;

        public static SeqHelpers.Projection<System.Nullable<int>, string> IntStringConverter;
        public static readonly StyleRules.ChildIndexTracker Instance = new StyleRules.ChildIndexTracker();

        public ChildIndexTracker() {
        }

        /// <summary>
        /// Remembers how many children the current frame has when a paragraph element starts, so
        /// ApplyParagraphStyle can skip them and touch only children added inside the element.
        /// </summary>
        internal void RecordChildCount(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ChildCountStack.Push(context.GetCurrentFrame().Children.Count);
        }
    }

    private sealed partial class StyleKeyHolder {
        public WebAlvetor.WordGlue4.Layout.Styles StyleKey;

        public StyleKeyHolder() {
        }
    }

    /// <summary>
    /// Creates T0 through its parameterless constructor, which the new() constraint guarantees;
    /// DefaultFactory caches the delegate bound to Instance so CreateDefaultFrameRule builds it
    /// once per type.
    /// </summary>
    [System.Serializable]
    private sealed class FrameCreator<T0> where T0 : WebAlvetor.WordGlue4.Layout.Frame, new() {
        public static SeqHelpers.PairFunc<T0, ConversionContext, ParseContext2> DefaultFactory;

        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> AlwaysTrueCondition;
        public static readonly StyleRules.FrameCreator<T0> Instance = new StyleRules.FrameCreator<T0>();

        public FrameCreator() {
        }

        internal T0 CreateInstance(ConversionContext context, ParseContext2 parse) {
            return System.Activator.CreateInstance<T0>();
        }
    }

    /// <summary>
    /// Backs CreateDeferredRule: the outcome skips children and carries RunOnComplete as the end
    /// callback.
    /// </summary>
    private sealed class DeferredFrameHandler {
        public SeqHelpers.Callback2<ConversionContext, ParseContext2> OnCompleteAction;

        public DeferredFrameHandler() {
        }

        internal DelegateHost<ConversionContext>.RuleOutcome CreateDeferredOutcome(ConversionContext context, ParseContext2 parse) {
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.SkipChildren, new SeqHelpers.Callback2<ConversionContext, ParseContext2>(RunOnComplete));
        }

        internal void RunOnComplete(ConversionContext context, ParseContext2 parse) {
            OnCompleteAction.Invoke(context, parse);
        }
    }

    public sealed partial class AttributeMapping {
        /// <summary>
        /// Maps attribute names to setters that write a parsed value into a frame. Each Add method
        /// registers one setter and returns this so calls can be chained; adding the same name
        /// twice makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>> attributeSetters = new System.Collections.Generic.Dictionary<string, SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>>();

        public AttributeMapping() {
        }

        public void EnsureFrameType<T>() where T : WebAlvetor.WordGlue4.Layout.Frame, new() {
        }

        /// <summary>
        /// Copies the raw attribute text into the frame's Attributes under key, overwriting any
        /// earlier value; the frame must be a DocumentElement or the cast throws.
        /// </summary>
        public StyleRules.AttributeMapping AddStringAttribute(string name, string key) {
            string attributeKey = key;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>((WebAlvetor.WordGlue4.Layout.Frame frame, string value) => {
                ((DocumentElement)frame).Attributes[attributeKey] = value;
                return;
            }));
            return this;
        }

        /// <summary>
        /// The converter's result is stored without any check, so the converter decides what text
        /// it cannot parse becomes.
        /// </summary>
        public StyleRules.AttributeMapping AddConvertedAttribute<T>(string name, WebAlvetor.WordGlue4.Layout.Styles style, SeqHelpers.Projection<T, string> converter) {
            StyleRules.AttributeMapping.ValueSetter<T> setter = new StyleRules.AttributeMapping.ValueSetter<T>();
            setter.Converter = converter;
            setter.Style = style;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>(setter.SetValue));
            return this;
        }

        /// <summary>
        /// Unlike AddConvertedAttribute, a null result from the converter leaves the style
        /// untouched.
        /// </summary>
        public StyleRules.AttributeMapping AddNullableDoubleAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style, SeqHelpers.Projection<System.Nullable<double>, string> converter) {
            StyleRules.AttributeMapping.DoubleValueSetter setter = new StyleRules.AttributeMapping.DoubleValueSetter();
            setter.Converter = converter;
            setter.Style = style;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>(setter.SetDoubleValue));
            return this;
        }

        /// <summary>
        /// The fixed value is stored only when the text equals one of two strings from the string
        /// table; any other text does nothing, so this setter never clears the style.
        /// </summary>
        public StyleRules.AttributeMapping AddDoubleStyleAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style, double value) {
            WebAlvetor.WordGlue4.Layout.Styles targetStyle = style;
            double targetValue = value;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>((WebAlvetor.WordGlue4.Layout.Frame frame, string text) => {
                if (text == StringTable.Get(1755524644) || text == StringTable.Get(1755571720)) {
                    frame.StyleStore.Set(targetStyle, targetValue);
                }

                return;
            }));
            return this;
        }

        /// <summary>
        /// Uses AttributeReader.ParseInt, built once and kept in ConverterCache.IntConverter for
        /// every later mapping.
        /// </summary>
        public StyleRules.AttributeMapping AddIntAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style) {
            string attributeName = name;
            WebAlvetor.WordGlue4.Layout.Styles targetStyle = style;
            SeqHelpers.Projection<System.Nullable<int>, string> converter = StyleRules.AttributeMapping.ConverterCache.IntConverter;

            if (converter == null) {
                converter = new SeqHelpers.Projection<System.Nullable<int>, string>(AttributeReader.ParseInt);
                StyleRules.AttributeMapping.ConverterCache.IntConverter = converter;
            }

            return AddIntAttribute(attributeName, targetStyle, converter);
        }

        /// <summary>
        /// The converted integer is stored only when the converter yields a value.
        /// </summary>
        public StyleRules.AttributeMapping AddIntAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style, SeqHelpers.Projection<System.Nullable<int>, string> converter) {
            StyleRules.AttributeMapping.IntValueSetter setter = new StyleRules.AttributeMapping.IntValueSetter();
            setter.Converter = converter;
            setter.Style = style;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>(setter.SetIntValue));
            return this;
        }

        /// <summary>
        /// A value is stored as T only when the converter returns one.
        /// </summary>
        public StyleRules.AttributeMapping AddNullableAttribute<T>(string name, WebAlvetor.WordGlue4.Layout.Styles style, SeqHelpers.Projection<System.Nullable<T>, string> converter) where T : struct {
            StyleRules.AttributeMapping.NullableValueSetter<T> setter = new StyleRules.AttributeMapping.NullableValueSetter<T>();
            setter.Converter = converter;
            setter.Style = style;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>(setter.SetNullableValue));
            return this;
        }

        /// <summary>
        /// Sets or clears the flag defaultValue under style depending on how ValueParser2.ParseBool
        /// reads the text.
        /// </summary>
        public StyleRules.AttributeMapping AddEnumAttribute<T>(string name, WebAlvetor.WordGlue4.Layout.Styles style, T defaultValue) where T : System.Enum {
            StyleRules.AttributeMapping.EnumValueSetter<T> setter = new StyleRules.AttributeMapping.EnumValueSetter<T>();
            setter.Style = style;
            setter.DefaultValue = defaultValue;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>(setter.SetEnumValue));
            return this;
        }

        /// <summary>
        /// Parses with ColorParser.Parse, cached in ConverterCache.ColorConverter, and stores the
        /// result through AddConvertedAttribute with no check for a failed parse.
        /// </summary>
        public StyleRules.AttributeMapping AddColorAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style) {
            string attributeName = name;
            WebAlvetor.WordGlue4.Layout.Styles targetStyle = style;
            SeqHelpers.Projection<System.Drawing.Color, string> converter = StyleRules.AttributeMapping.ConverterCache.ColorConverter;

            if (converter == null) {
                converter = new SeqHelpers.Projection<System.Drawing.Color, string>(ColorParser.Parse);
                StyleRules.AttributeMapping.ConverterCache.ColorConverter = converter;
            }

            return this.AddConvertedAttribute<System.Drawing.Color>(attributeName, targetStyle, converter);
        }

        /// <summary>
        /// Uses the same 0.05 scale as CreateDefaultLengthRule.
        /// </summary>
        public StyleRules.AttributeMapping AddLengthAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style) {
            return AddDoubleAttribute(name, style, 0.05);
        }

        /// <summary>
        /// Text that does not parse as a double leaves the style unchanged.
        /// </summary>
        public StyleRules.AttributeMapping AddDoubleAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style, double scale) {
            StyleRules.AttributeMapping.ScaledDoubleConverter converter = new StyleRules.AttributeMapping.ScaledDoubleConverter();
            converter.Scale = scale;
            return AddNullableDoubleAttribute(name, style, new SeqHelpers.Projection<System.Nullable<double>, string>(converter.ConvertScaledDouble));
        }

        /// <summary>
        /// Like AddDoubleAttribute, but the text is tried as a short first and as a double only if
        /// that fails; either result is multiplied by scale.
        /// </summary>
        public StyleRules.AttributeMapping AddTwipsAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style, double scale) {
            StyleRules.AttributeMapping.LengthConverter converter = new StyleRules.AttributeMapping.LengthConverter();
            converter.Scale = scale;
            return AddNullableDoubleAttribute(name, style, new SeqHelpers.Projection<System.Nullable<double>, string>(converter.ConvertLength));
        }

        /// <summary>
        /// Text that cannot be parsed counts as false, and the result is then XORed with invert:
        /// with invert set, true stores false and unparsable text stores true.
        /// </summary>
        public StyleRules.AttributeMapping AddBoolAttribute(string name, WebAlvetor.WordGlue4.Layout.Styles style, bool invert) {
            WebAlvetor.WordGlue4.Layout.Styles targetStyle = style;
            bool invertValue = invert;
            attributeSetters.Add(name, new SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>((WebAlvetor.WordGlue4.Layout.Frame frame, string text) => {
                bool parsed = AttributeReader.ParseBool(text).GetValueOrDefault(false);
                frame.StyleStore.Set(targetStyle, parsed ^ invertValue);
                return;
            }));
            return this;
        }

        /// <summary>
        /// Applies the attributes to the current frame at once and returns ProcessChildren, so the
        /// children are still visited.
        /// </summary>
        public DelegateHost<ConversionContext>.RuleOutcome ApplyAttributesStop(ConversionContext context, ParseContext2 parse) {
            System.Collections.Generic.Dictionary<string, string> attributes = AttributeReader.ReadAttributes(parse.XmlReader);
            ApplyToFrame(context.GetCurrentFrame(), attributes);
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.ProcessChildren);
        }

        /// <summary>
        /// Applies the attributes at once like ApplyAttributesStop, but returns SkipChildren, so
        /// the element's children are not visited.
        /// </summary>
        public DelegateHost<ConversionContext>.RuleOutcome ApplyAttributesContinue(ConversionContext context, ParseContext2 parse) {
            ApplyToFrame(context.GetCurrentFrame(), AttributeReader.ReadAttributes(parse.XmlReader));
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.SkipChildren);
        }

        /// <summary>
        /// Walks the registered setters, not the attributes, so attributes without a setter are
        /// ignored and setters whose attribute is absent are not called; setters run in dictionary
        /// enumeration order.
        /// </summary>
        public void ApplyToFrame(WebAlvetor.WordGlue4.Layout.Frame frame, System.Collections.Generic.Dictionary<string, string> attributes) {
            WebAlvetor.WordGlue4.Layout.Frame target = frame;

            foreach (System.Collections.Generic.KeyValuePair<string, SeqHelpers.Callback2<WebAlvetor.WordGlue4.Layout.Frame, string>> entry in attributeSetters) {
                string value;

                if (attributes.TryGetValue(entry.Key, out value)) {
                    entry.Value.Invoke(target, value);
                }
            }
        }

        internal sealed class NullableValueSetter<T0> where T0 : struct {
            public SeqHelpers.Projection<System.Nullable<T0>, string> Converter;
            public WebAlvetor.WordGlue4.Layout.Styles Style;

            public NullableValueSetter() {
            }

            internal void SetNullableValue(WebAlvetor.WordGlue4.Layout.Frame frame, string text) {
                System.Nullable<T0> value = Converter.Invoke(text);

                if (value.HasValue) {
                    frame.StyleStore.Set<T0>(Style, value.Value);
                }
            }
        }

        internal sealed class LengthConverter {
            public double Scale;

            public LengthConverter() {
            }

            /// <summary>
            /// Example with Scale 0.05: 240 parses as a short and gives 12; text ParseShort rejects
            /// is tried with ParseDouble, and if both fail the result is null.
            /// </summary>
            internal System.Nullable<double> ConvertLength(string text) {
                System.Nullable<short> twips = ValueParser2.ParseShort(text);
                System.Nullable<double> value;

                if (twips.HasValue) {
                    // The short is used as is, so a negative length stays negative before
                    // scaling.
                    value = (double)twips.Value;
                } else {
                    value = ValueParser2.ParseDouble(text);
                }

                if (!value.HasValue) {
                    return default(System.Nullable<double>);
                }

                return new System.Nullable<double>(value.Value * Scale);
            }
        }

        internal sealed class ValueSetter<T0> {
            public SeqHelpers.Projection<T0, string> Converter;

            public WebAlvetor.WordGlue4.Layout.Styles Style;

            public ValueSetter() {
            }

            /// <summary>
            /// The converted value is written whatever it is; nothing checks for a failed parse.
            /// </summary>
            internal void SetValue(WebAlvetor.WordGlue4.Layout.Frame frame, string text) {
                T0 value = Converter.Invoke(text);
                frame.StyleStore.Set<T0>(Style, value);
            }
        }

        internal sealed class DoubleValueSetter {
            public SeqHelpers.Projection<System.Nullable<double>, string> Converter;

            public WebAlvetor.WordGlue4.Layout.Styles Style;

            public DoubleValueSetter() {
            }

            internal void SetDoubleValue(WebAlvetor.WordGlue4.Layout.Frame frame, string text) {
                System.Nullable<double> value = Converter.Invoke(text);

                if (value.HasValue) {
                    frame.StyleStore.Set(Style, value.Value);
                }
            }
        }

        internal sealed class EnumValueSetter<T0> where T0 : System.Enum {
            public WebAlvetor.WordGlue4.Layout.Styles Style;
            public T0 DefaultValue;

            public EnumValueSetter() {
            }

            /// <summary>
            /// ParseBool with true as its second argument chooses between setting the flag and
            /// calling SetFlag with false.
            /// </summary>
            internal void SetEnumValue(WebAlvetor.WordGlue4.Layout.Frame frame, string text) {
                if (ValueParser2.ParseBool(text, true)) {
                    frame.StyleStore.SetFlag<T0>(Style, DefaultValue);
                    return;
                }

                frame.StyleStore.SetFlag<T0>(Style, DefaultValue, false);
            }
        }

        internal sealed class IntValueSetter {
            public SeqHelpers.Projection<System.Nullable<int>, string> Converter;

            public WebAlvetor.WordGlue4.Layout.Styles Style;

            public IntValueSetter() {
            }

            internal void SetIntValue(WebAlvetor.WordGlue4.Layout.Frame frame, string text) {
                System.Nullable<int> value = Converter.Invoke(text);

                if (value.HasValue) {
                    frame.StyleStore.Set(Style, value.Value);
                }
            }
        }

        internal sealed class ScaledDoubleConverter {
            public double Scale;

            public ScaledDoubleConverter() {
            }

            /// <summary>
            /// Example with Scale 0.05: 240 gives 12 and -40 gives -2; unparsable text gives null,
            /// which the setter treats as no value.
            /// </summary>
            internal System.Nullable<double> ConvertScaledDouble(string text) {
                System.Nullable<double> value = ValueParser2.ParseDouble(text);

                if (!value.HasValue) {
                    return default(System.Nullable<double>);
                }

                return new System.Nullable<double>(value.Value * Scale);
            }
        }

        internal sealed class StyleFlagPair {
            public WebAlvetor.WordGlue4.Layout.Styles Style;

            public bool Flag;
        }

        /// <summary>
        /// Delegates filled on first use and shared by every AttributeMapping instance.
        /// </summary>
        internal static class ConverterCache {
            public static SeqHelpers.Projection<System.Nullable<int>, string> IntConverter;

            public static SeqHelpers.Projection<string, string> StringConverter;

            public static SeqHelpers.Projection<System.Drawing.Color, string> ColorConverter;
        }

        internal static class IntegerConverterCache<T0> where T0 : struct, System.IConvertible {
            public static SeqHelpers.Projection<T0, string> Converter;
        }
    }

    private sealed class FrameElementHandler {
        public SeqHelpers.Callback2<ConversionContext, ParseContext2> AfterAction;

        public FrameElementHandler() {
        }

        /// <summary>
        /// Captures the name, line number and attributes at element start, before the children run,
        /// and pushes the element so the children's rules write into it.
        /// </summary>
        internal DelegateHost<ConversionContext>.RuleOutcome CreateFrameOutcome(ConversionContext context, ParseContext2 parse) {
            DocumentElement element = new DocumentElement(parse.XmlReader.Name);
            element.LineNumber = parse.XmlReader.LineNumber;
            element.SetDocument(context.GetDocument());
            element.Attributes = AttributeReader.ReadAttributes(parse.XmlReader);
            context.PushFrame(element);
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.ProcessChildren, new SeqHelpers.Callback2<ConversionContext, ParseContext2>(FinishFrame));
        }

        /// <summary>
        /// AfterAction runs before the pop so it still sees this element as the current frame.
        /// </summary>
        internal void FinishFrame(ConversionContext context, ParseContext2 parse) {
            if (AfterAction != null) {
                AfterAction.Invoke(context, parse);
            }

            context.PopFrame();
        }
    }

    private sealed class EnumStyleApplier<T0> where T0 : System.Enum {
        public WebAlvetor.WordGlue4.Layout.Styles Style;
        public T0 Value;

        public EnumStyleApplier() {
        }

        internal void ApplyEnumStyle(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes) {
            bool enabled = true;
            string text;

            // The flag is on by default and is cleared only when the attribute is present and
            // ParseBool returns false for it, so a missing attribute still enables the flag.
            if (attributes.TryGetValue(StringTable.Get(1755481307), out text) && !ValueParser2.ParseBool(text, true)) {
                enabled = false;
            }

            context.GetCurrentFrame().StyleStore.SetFlag<T0>(Style, Value, enabled);
        }
    }

    private sealed class AttributeHandler {
        public SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> AttributeAction;

        public AttributeHandler() {
        }

        internal DelegateHost<ConversionContext>.RuleOutcome CreateAttributeOutcome(ConversionContext context, ParseContext2 parse) {
            // Each call makes a new DeferredAttributeCall, so every element, nested ones included,
            // keeps its own attribute snapshot.
            StyleRules.DeferredAttributeCall call = new StyleRules.DeferredAttributeCall();
            call.Parent = this;
            call.Attributes = AttributeReader.ReadAttributes(parse.XmlReader);
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.SkipChildren, new SeqHelpers.Callback2<ConversionContext, ParseContext2>(call.RunAction));
        }
    }

    private sealed class AttributeInvoker {
        public SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> Action;

        public AttributeInvoker() {
        }

        /// <summary>
        /// Runs the action immediately and registers no end callback.
        /// </summary>
        internal DelegateHost<ConversionContext>.RuleOutcome InvokeAttributeAction(ConversionContext context, ParseContext2 parse) {
            Action.Invoke(context, parse, AttributeReader.ReadAttributes(parse.XmlReader));
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.ProcessChildren);
        }
    }

    private sealed class AttributeHandlerPair {
        public SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> FirstAction;

        public SeqHelpers.Callback3<ConversionContext, ParseContext2, System.Collections.Generic.Dictionary<string, string>> SecondAction;

        public AttributeHandlerPair() {
        }

        internal DelegateHost<ConversionContext>.RuleOutcome RunActions(ConversionContext context, ParseContext2 parse) {
            System.Collections.Generic.Dictionary<string, string> attributes = AttributeReader.ReadAttributes(parse.XmlReader);
            FirstAction.Invoke(context, parse, attributes);
            // The lambda captures the dictionary so the second action gets the start tag's
            // attributes rather than anything read when the element ends.
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.ProcessChildren, new SeqHelpers.Callback2<ConversionContext, ParseContext2>((ConversionContext endContext, ParseContext2 endParse) => {
                SecondAction.Invoke(endContext, endParse, attributes);
                return;
            }));
        }
    }

    private sealed class DeferredAttributeCall {
        public System.Collections.Generic.Dictionary<string, string> Attributes;

        public StyleRules.AttributeHandler Parent;

        public DeferredAttributeCall() {
        }

        internal void RunAction(ConversionContext context, ParseContext2 parse) {
            Parent.AttributeAction.Invoke(context, parse, Attributes);
        }
    }

    private sealed class HandlerPair {
        public SeqHelpers.Callback2<ConversionContext, ParseContext2> FirstAction;

        public SeqHelpers.Callback2<ConversionContext, ParseContext2> SecondAction;

        public HandlerPair() {
        }

        /// <summary>
        /// Neither action receives attributes; SecondAction is passed as the completion callback
        /// directly.
        /// </summary>
        internal DelegateHost<ConversionContext>.RuleOutcome RunBoth(ConversionContext context, ParseContext2 parse) {
            FirstAction.Invoke(context, parse);
            return new DelegateHost<ConversionContext>.RuleOutcome(DelegateHost<ConversionContext>.OutcomeKind.ProcessChildren, SecondAction);
        }
    }

    private sealed class ParagraphStyleHandler {
        public WebAlvetor.WordGlue4.Layout.Styles Style;

        public ParagraphStyleHandler() {
        }

        /// <summary>
        /// Builds one ParagraphProperties from five attributes, resolves its link through the
        /// context, and writes it under Style on every child the current frame gained since
        /// RecordChildCount ran for this element.
        /// </summary>
        internal void ApplyParagraphStyle(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes) {
            ParagraphProperties properties = new ParagraphProperties();
            properties.SetLink(DocumentElement.GetAttribute(attributes, StringTable.Get(1755507069)));
            properties.SetTarget(DocumentElement.GetAttribute(attributes, StringTable.Get(1755478059)));
            properties.SetKind(DocumentElement.GetAttribute(attributes, StringTable.Get(1755478236)));
            properties.SetTitle(DocumentElement.GetAttribute(attributes, StringTable.Get(1755478216)));
            properties.SetName(DocumentElement.GetAttribute(attributes, StringTable.Get(1755478247)));
            int skipCount;
            System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node;

            // The link URI is set only when the link text is non-empty and ResolveResource returns
            // a reference.
            if (!string.IsNullOrEmpty(properties.GetLink())) {
                ResourceCache.ResourceReference reference = context.ResolveResource(properties.GetLink());

                if (reference != null) {
                    properties.SetLinkUri(reference.RelativeUri);
                }
            }

            // Example: with 3 children at the start and 5 now, the pop gives 3, the first loop
            // steps past three nodes and the second loop updates the last two; every child gets
            // the same ParagraphProperties object.
            skipCount = context.ChildCountStack.Pop();
            node = context.GetCurrentFrame().Children.First;

            for (int i = 0; i < skipCount; i++) {
                node = node.Next;
            }

            for (; node != null; node = node.Next) {
                node.Value.StyleStore.Set<ParagraphProperties>(Style, properties);
            }
        }
    }

    private static class ConvertibleConverterCache<T0> where T0 : struct, System.IConvertible {
        public static SeqHelpers.Projection<T0, string> Converter;
    }
}
