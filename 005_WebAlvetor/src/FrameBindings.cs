/*
 * Builds start-of-element delegates that a caller stores by key pair and runs as source elements
 * are read. Each delegate returns an outcome saying whether to continue into the children or stop,
 * and optionally a callback for the element's end. Frame actions push a new frame onto the element
 * state at start and pop it in that end callback, so starts and ends must arrive paired and
 * nested. Style actions read the element's attributes and write converted values into the current
 * frame's style store. AttributeBinder gathers per-attribute setters through chained calls and
 * applies them to one frame in a single pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using WebAlvetor.WordGlue4.Layout;

/// <summary>
/// Builds the actions that turn source elements and their attributes into frames and style settings
/// </summary>
internal static partial class FrameBindings
{
    #region Registration

    /// <summary>
    /// Registers an action for every combination of the listed keys
    /// </summary>
    /// <param name="map">Map to add to</param>
    /// <param name="keys">Separated list of first keys</param>
    /// <param name="subKeys">Separated list of second keys</param>
    /// <param name="action">Action to register</param>
    public static void ApplyToPairs(DefinitionMap<string, ActionResult<Element2>.ActionFactory> map, string keys, string subKeys, ActionResult<Element2>.ActionFactory action)
    {
        // The separators are the characters of the table string, empty pieces are dropped and each
        // piece is trimmed. Every key is then paired with every sub key, so two keys and three sub
        // keys register six entries.
        foreach (string key in keys.Split(StringTable.Get(301750654).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
        {
            foreach (string subKey in subKeys.Split(StringTable.Get(301750654).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                map.Add(key.Trim(), subKey.Trim(), action);
            }
        }
    }

    #endregion

    #region Standard actions

    /// <summary>
    /// Lets processing go on into the children
    /// </summary>
    public static ActionResult<Element2>.ActionOutcome Proceed(Element2 element, SourceToken token)
    {
        return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Continue);
    }

    /// <summary>
    /// Stops processing of the children
    /// </summary>
    public static ActionResult<Element2>.ActionOutcome Halt(Element2 element, SourceToken token)
    {
        return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Stop);
    }

    /// <summary>
    /// Calls the handler with the attributes of the element on start
    /// </summary>
    public static ActionResult<Element2>.ActionFactory WrapAttributeAction(Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>> handler)
    {
        return delegate (Element2 element, SourceToken token)
        {
            // Attributes are read from the reader at start and the handler runs right away; no end
            // callback is returned.
            handler(element, token, XmlHelpers.ReadAttributes(token.Reader));
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Continue);
        };
    }

    /// <summary>
    /// Creates a start and end action pair
    /// </summary>
    /// <param name="first">Action on start</param>
    /// <param name="second">Action on end</param>
    public static ActionResult<Element2>.ActionFactory Sequence(Callbacks.NodeAction<Element2, SourceToken> first, Callbacks.NodeAction<Element2, SourceToken> second)
    {
        return delegate (Element2 element, SourceToken token)
        {
            // first runs immediately at start, while second is not called here but handed back in
            // the outcome as the element's end callback.
            first(element, token);
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Continue, second);
        };
    }

    /// <summary>
    /// Creates a start action with the attributes and an empty end action
    /// </summary>
    public static ActionResult<Element2>.ActionFactory WithAttributes(Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>> before)
    {
        // The empty end handler lets callers with only a start step reuse the two-handler form.
        return WithAttributes(before, delegate (Element2 element, SourceToken token, Dictionary<string, string> attributes) { });
    }

    /// <summary>
    /// Creates a start and end action pair that both get the attributes read on start
    /// </summary>
    public static ActionResult<Element2>.ActionFactory WithAttributes(Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>> before, Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>> after)
    {
        return delegate (Element2 element, SourceToken token)
        {
            // Read once at start and captured by both closures, so before and after get the same
            // dictionary instance and any change made by before is seen by after.
            Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(token.Reader);
            before(element, token, attributes);
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Continue,
                delegate (Element2 element2, SourceToken token2)
                {
                    after(element2, token2, attributes);
                });
        };
    }

    /// <summary>
    /// Runs the handler with the attributes read on start after the children
    /// </summary>
    public static ActionResult<Element2>.ActionFactory WithAttributeHandler(Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>> handler)
    {
        return delegate (Element2 element, SourceToken token)
        {
            // Nothing runs at start: the outcome is Stop, and the handler receives the start
            // attributes only when the end callback is invoked.
            Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(token.Reader);
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Stop,
                delegate (Element2 element2, SourceToken token2)
                {
                    handler(element2, token2, attributes);
                });
        };
    }

    /// <summary>
    /// Runs the action after the children
    /// </summary>
    public static ActionResult<Element2>.ActionFactory Deferred(Callbacks.NodeAction<Element2, SourceToken> inner)
    {
        return delegate (Element2 element, SourceToken token)
        {
            // Same as WithAttributeHandler, but no attributes are read.
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Stop,
                delegate (Element2 element2, SourceToken token2)
                {
                    inner(element2, token2);
                });
        };
    }

    #endregion

    #region Frames

    /// <summary>
    /// Creates a frame on start and keeps or removes it on end
    /// </summary>
    /// <param name="factory">Creates the frame</param>
    /// <param name="keep">Whether the frame stays in its parent</param>
    public static ActionResult<Element2>.ActionFactory CreateFrame<T>(Callbacks.NodeFactory<T, Element2, SourceToken> factory, Callbacks.NodeFactory<bool, Element2, SourceToken> keep) where T : Frame
    {
        return Sequence(
            delegate (Element2 element, SourceToken token)
            {
                // The frame gets the reader's line number and the element's source and base URIs,
                // and is mapped to the element name, before it becomes the current frame.
                T frame = factory(element, token);
                frame.LineNumber = token.Reader.LineNumber;
                frame.SetSourceUri(element.GetSourceUri());
                frame.BaseUri = element.BaseUri.OriginalString;
                element.FrameNames.Add(frame, token.Reader.Name);
                element.PushFrame(frame);
            },
            delegate (Element2 element, SourceToken token)
            {
                // keep is asked at end, not at start. In both branches the frame popped must be
                // the one pushed above, which holds only if every nested action popped what it
                // pushed.
                if (keep(element, token))
                {
                    element.PopFrame();
                    return;
                }
                // The frame is read before popping; after the pop its parent is current and the
                // frame is removed from that parent.
                T frame = (T)element.CurrentFrame();
                element.PopFrame();
                element.CurrentFrame().RemoveLastChild(frame);
            });
    }

    /// <summary>
    /// Creates a frame from the attributes on start and closes it on end
    /// </summary>
    public static ActionResult<Element2>.ActionFactory WithFrameAttributes<T>(Callbacks.AttributeFactory<T, Element2, SourceToken, Dictionary<string, string>> factory, Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>> after) where T : Frame
    {
        return WithAttributes(
            delegate (Element2 element, SourceToken token, Dictionary<string, string> attributes)
            {
                // Unlike CreateFrame, no line number or source URIs are set here, so the factory
                // must set anything it needs from the attributes.
                T frame = factory(element, token, attributes);
                element.FrameNames.Add(frame, token.Reader.Name);
                element.PushFrame(frame);
            },
            delegate (Element2 element, SourceToken token, Dictionary<string, string> attributes)
            {
                // after runs before the pop, so it still sees the new frame as current.
                after(element, token, attributes);
                element.PopFrame();
            });
    }

    /// <summary>
    /// Creates a new frame of the type that always stays in its parent
    /// </summary>
    public static ActionResult<Element2>.ActionFactory CreateFrame<T>() where T : Frame, new()
    {
        // The keep delegate returns true, so the end step only pops.
        return CreateFrame<T>(
            delegate (Element2 element, SourceToken token) { return new T(); },
            delegate (Element2 element, SourceToken token) { return true; });
    }

    /// <summary>
    /// Creates a frame that holds the element's name and attributes
    /// </summary>
    public static ActionResult<Element2>.ActionFactory ElementBlock()
    {
        return ElementBlock(null);
    }

    /// <summary>
    /// Creates a frame that holds the element's name and attributes
    /// </summary>
    /// <param name="inner">Action to call on end, before the frame is closed</param>
    public static ActionResult<Element2>.ActionFactory ElementBlock(Callbacks.NodeAction<Element2, SourceToken> inner)
    {
        return delegate (Element2 element, SourceToken token)
        {
            // The MetaFrame gets the element name, line number, source URI and all attributes, but
            // is not added to FrameNames.
            MetaFrame frame = new MetaFrame(token.Reader.Name);
            frame.LineNumber = token.Reader.LineNumber;
            frame.SetSourceUri(element.GetSourceUri());
            frame.Attributes = XmlHelpers.ReadAttributes(token.Reader);
            element.PushFrame(frame);
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Continue,
                delegate (Element2 element2, SourceToken token2)
                {
                    // A null inner is skipped; when one is given it runs while the MetaFrame is
                    // still current.
                    if (inner != null)
                        inner(element2, token2);
                    element2.PopFrame();
                });
        };
    }

    #endregion

    #region Styles

    public static ActionResult<Element2>.ActionFactory BindKeyAttribute(StyleProperty key)
    {
        // The holder carries key into its Apply method, which becomes the end handler through
        // WithAttributeHandler.
        AttributeHolder holder = new AttributeHolder();
        holder.Key = key;
        return WithAttributeHandler(holder.Apply);
    }

    /// <summary>
    /// Applies a style to all children added inside the element
    /// </summary>
    public static ActionResult<Element2>.ActionFactory StyleChildrenFrom(StyleProperty key)
    {
        return WithAttributes(
            delegate (Element2 element, SourceToken token, Dictionary<string, string> attributes)
            {
                // Records how many children the frame had before this element, on a stack so that
                // nested uses each keep their own count.
                element.IndexStack.Push(element.CurrentFrame().Children.Count);
            },
            delegate (Element2 element, SourceToken token, Dictionary<string, string> attributes)
            {
                // One StyleData instance is built from five attributes and shared by every child
                // styled below.
                StyleData style = new StyleData();
                style.SetName(MetaFrame.GetValue(attributes, StringTable.Get(301779742)));
                style.SetFont(MetaFrame.GetValue(attributes, StringTable.Get(301750728)));
                style.SetSize(MetaFrame.GetValue(attributes, StringTable.Get(301750713)));
                style.SetColor(MetaFrame.GetValue(attributes, StringTable.Get(301750693)));
                style.SetBackground(MetaFrame.GetValue(attributes, StringTable.Get(301750676)));
                // A parent style is linked only when a name is given and FindStyle finds it;
                // otherwise the style has no parent.
                if (!string.IsNullOrEmpty(style.GetName()))
                {
                    Lookup.LookupResult found = element.FindStyle(style.GetName());
                    if (found != null)
                        style.SetParent(found.Value);
                }

                // Skips the children that existed at start and styles the rest; for example, 3
                // children at start and 5 at end style the fourth and fifth. The frame current at
                // end must be the one counted at start and still hold at least that many children.
                int skip = element.IndexStack.Pop();
                LinkedListNode<Frame> node = element.CurrentFrame().Children.First;
                for (int i = 0; i < skip; i++)
                    node = node.Next;
                for (; node != null; node = node.Next)
                    node.Value.StyleStore.Set<StyleData>(key, style);
            });
    }

    public static ActionResult<Element2>.ActionFactory StyleRule(StyleProperty key)
    {
        // With no fallback key, percentage values are dropped, while the secondary kind is
        // accepted.
        return StyleRule(key, default(StyleProperty?), true);
    }

    public static ActionResult<Element2>.ActionFactory StyleRule(StyleProperty key, StyleProperty fallbackKey)
    {
        return StyleRule(key, new StyleProperty?(fallbackKey), true);
    }

    public static ActionResult<Element2>.ActionFactory StyleRule(StyleProperty key, bool useNumericFallback)
    {
        // Passes useNumericFallback through with no fallback key, so percentages are never stored.
        return StyleRule(key, default(StyleProperty?), useNumericFallback);
    }

    /// <summary>
    /// Stores a length, zero or percentage from the kind and value attributes
    /// </summary>
    /// <param name="key">Style to store lengths in</param>
    /// <param name="fallbackKey">Style to store percentages in</param>
    /// <param name="useNumericFallback">Whether the secondary kinds are accepted</param>
    public static ActionResult<Element2>.ActionFactory StyleRule(StyleProperty key, StyleProperty? fallbackKey, bool useNumericFallback)
    {
        return WithAttributeHandler(delegate (Element2 element, SourceToken token, Dictionary<string, string> attributes)
        {
            string kind;
            string value;
            // Both the kind and the value attribute are required; if either is missing nothing is
            // stored.
            if (!attributes.TryGetValue(StringTable.Get(301771645), out kind) || !attributes.TryGetValue(StringTable.Get(301770235), out value))
                return;

            // The first two kinds are both parsed as twips, the second only when
            // useNumericFallback is true. A value that does not parse stores nothing.
            if (kind == StringTable.Get(301801778) || kind == StringTable.Get(301803334))
            {
                if (kind == StringTable.Get(301801778) || useNumericFallback)
                {
                    double? length = ValueConverter.ParseTwips(value);
                    if (length.HasValue)
                        element.CurrentFrame().StyleStore.Set(key, length.Value);
                }
            }
            else if (kind == StringTable.Get(301801764))
            {
                // Zero is stored whatever the value text says, though the value attribute still
                // has to be present.
                element.CurrentFrame().StyleStore.Set(key, 0d);
            }
            else if (kind == StringTable.Get(301750660) && useNumericFallback)
            {
                // Percentages need both useNumericFallback and a fallbackKey; without a key the
                // parsed value is discarded. Any other kind stores nothing.
                double? percent = ValueConverter.ParsePercent(value);
                if (fallbackKey.HasValue && percent.HasValue)
                    element.CurrentFrame().StyleStore.Set(fallbackKey.Value, percent.Value);
            }
        });
    }

    public static ActionResult<Element2>.ActionFactory ColorStyle(StyleProperty key)
    {
        // The color, int, scaled and keyword styles all read the same single attribute from the
        // start tag, write into the current frame and return Stop.
        return new ActionResult<Element2>.ActionFactory(new AttributeBinder().BindColor(StringTable.Get(301770168), key).ApplyAndHalt);
    }

    public static ActionResult<Element2>.ActionFactory IntStyle(StyleProperty key)
    {
        return new ActionResult<Element2>.ActionFactory(new AttributeBinder().BindInt(StringTable.Get(301770168), key,
            delegate (string text) { return ValueConverter.ToNullableInt(text); }).ApplyAndHalt);
    }

    public static ActionResult<Element2>.ActionFactory ScaledStyle(StyleProperty key, double scale)
    {
        return new ActionResult<Element2>.ActionFactory(new AttributeBinder().BindDouble(StringTable.Get(301770168), key, scale).ApplyAndHalt);
    }

    public static ActionResult<Element2>.ActionFactory DefaultScaledStyle(StyleProperty key)
    {
        // A scale of 0.05 turns a parsed 240 into 12.
        return ScaledStyle(key, 0.05);
    }

    public static ActionResult<Element2>.ActionFactory KeywordStyle(StyleProperty key)
    {
        return new ActionResult<Element2>.ActionFactory(new AttributeBinder().BindKeyword(StringTable.Get(301770168), key).ApplyAndHalt);
    }

    /// <summary>
    /// Sets or clears an enum flag depending on the value attribute (set when missing)
    /// </summary>
    public static ActionResult<Element2>.ActionFactory EnumStyle<T>(StyleProperty key, T value) where T : Enum
    {
        return WithAttributeHandler(delegate (Element2 element, SourceToken token, Dictionary<string, string> attributes)
        {
            // The flag is set by default; only a present attribute for which ParseBool(text, true)
            // returns false clears it.
            bool enabled = true;
            string text;
            if (attributes.TryGetValue(StringTable.Get(301770168), out text) && !ValueConverter.ParseBool(text, true))
                enabled = false;
            element.CurrentFrame().StyleStore.SetFlag<T>(key, value, enabled);
        });
    }

    #endregion

    private sealed partial class AttributeHolder
    {
        public StyleProperty Key;
    }

    /// <summary>
    /// Maps attribute names to setters that store converted values in a frame's style store
    /// </summary>
    public sealed partial class AttributeBinder
    {
        /// <summary>
        /// Keyed by attribute name, so Dictionary.Add throws if the same attribute is bound twice
        /// on one binder.
        /// </summary>
        private readonly Dictionary<string, Callbacks.NodeAction<Frame, string>> _setters = new Dictionary<string, Callbacks.NodeAction<Frame, string>>();

        public void ForType<T>() where T : Frame, new()
        {
        }

        public AttributeBinder BindConstant(string attribute, string name)
        {
            // The cast means this setter works only on MetaFrame instances; it copies the
            // attribute's text into the frame's Attributes under name.
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                ((MetaFrame)frame).Attributes[name] = value;
            });
            return this;
        }

        public AttributeBinder BindConverted<T>(string attribute, StyleProperty key, Callbacks.ColorPair<T, string> converter)
        {
            // Unlike the nullable binders, this one stores the converted value whatever the
            // converter returns.
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                T converted = converter(value);
                frame.StyleStore.Set<T>(key, converted);
            });
            return this;
        }

        public AttributeBinder BindDouble(string attribute, StyleProperty key, Callbacks.ColorPair<double?, string> converter)
        {
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                double? converted = converter(value);
                if (converted.HasValue)
                    frame.StyleStore.Set(key, converted.Value);
            });
            return this;
        }

        /// <summary>
        /// Stores the fixed value when the attribute holds one of the accepted keywords
        /// </summary>
        public AttributeBinder BindFixedDouble(string attribute, StyleProperty key, double fixedValue)
        {
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                // Any value other than the two accepted keywords leaves the style untouched, and
                // the attribute text itself is never stored.
                if (value == StringTable.Get(301797329) || value == StringTable.Get(301844386))
                    frame.StyleStore.Set(key, fixedValue);
            });
            return this;
        }

        public AttributeBinder BindInt(string attribute, StyleProperty key)
        {
            return BindInt(attribute, key, XmlHelpers.ParseInt);
        }

        public AttributeBinder BindInt(string attribute, StyleProperty key, Callbacks.ColorPair<int?, string> converter)
        {
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                // A null result from the converter leaves any earlier value in place.
                int? converted = converter(value);
                if (converted.HasValue)
                    frame.StyleStore.Set(key, converted.Value);
            });
            return this;
        }

        public AttributeBinder BindNullable<T>(string attribute, StyleProperty key, Callbacks.ColorPair<T?, string> converter) where T : struct
        {
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                T? converted = converter(value);
                if (converted.HasValue)
                    frame.StyleStore.Set<T>(key, converted.Value);
            });
            return this;
        }

        public AttributeBinder BindEnum<T>(string attribute, StyleProperty key, T flag) where T : Enum
        {
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                // True sets the flag and false clears it, so a present attribute always changes
                // the flag one way or the other.
                if (ValueConverter.ParseBool(value, true))
                {
                    frame.StyleStore.SetFlag<T>(key, flag);
                    return;
                }
                frame.StyleStore.SetFlag<T>(key, flag, false);
            });
            return this;
        }

        public AttributeBinder BindColor(string attribute, StyleProperty key)
        {
            return BindConverted<Color>(attribute, key, ColorConversion.ParseColor);
        }

        public AttributeBinder BindPercent(string attribute, StyleProperty key)
        {
            // Same 0.05 scale as DefaultScaledStyle, so a parsed 100 is stored as 5.
            return BindDouble(attribute, key, 0.05);
        }

        public AttributeBinder BindDouble(string attribute, StyleProperty key, double scale)
        {
            return BindDouble(attribute, key, delegate (string text)
            {
                // Lifted multiplication keeps null as null, so text that does not parse stores
                // nothing.
                return ValueConverter.ToNullableDouble(text) * scale;
            });
        }

        /// <summary>
        /// Stores a scaled length, read as a short where possible
        /// </summary>
        public AttributeBinder BindLength(string attribute, StyleProperty key, double scale)
        {
            return BindDouble(attribute, key, delegate (string text)
            {
                // When the short parse gives no value the text is parsed as a double instead; both
                // results are scaled the same way.
                short? number = ValueConverter.ToNullableShort(text);
                if (number.HasValue)
                    return (double)number.Value * scale;
                return ValueConverter.ToNullableDouble(text) * scale;
            });
        }

        public AttributeBinder BindFlag(string attribute, StyleProperty key, bool invert)
        {
            _setters.Add(attribute, delegate (Frame frame, string value)
            {
                // Missing or unparsable text counts as false before the XOR. With invert true,
                // "true" stores false and unparsable text stores true.
                bool flag = XmlHelpers.ParseBool(value).GetValueOrDefault(false);
                frame.StyleStore.Set(key, flag ^ invert);
            });
            return this;
        }

        public ActionResult<Element2>.ActionOutcome ApplyAndProceed(Element2 element, SourceToken token)
        {
            // The two Apply methods both write the start tag's attributes into the current frame
            // and differ only in returning Continue or Stop.
            Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(token.Reader);
            ApplyTo(element.CurrentFrame(), attributes);
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Continue);
        }

        public ActionResult<Element2>.ActionOutcome ApplyAndHalt(Element2 element, SourceToken token)
        {
            ApplyTo(element.CurrentFrame(), XmlHelpers.ReadAttributes(token.Reader));
            return new ActionResult<Element2>.ActionOutcome(ActionResult<Element2>.FlowKind.Stop);
        }

        /// <summary>
        /// Runs the setter of every bound attribute that is present
        /// </summary>
        public void ApplyTo(Frame frame, Dictionary<string, string> attributes)
        {
            // Iterates the bound setters rather than the attributes, so attributes without a
            // setter are ignored and setters without a matching attribute do nothing.
            foreach (KeyValuePair<string, Callbacks.NodeAction<Frame, string>> setter in _setters)
            {
                string value;
                if (attributes.TryGetValue(setter.Key, out value))
                    setter.Value(frame, value);
            }
        }
    }
}
