/*
 * Lazily reads character and layout properties of one frame from its style store and keeps each
 * answer in a nullable field. Each getter checks HasValue, computes on the first call and returns
 * the cached value afterward, so every property is read at most once per resolver. A later change
 * to the store is not seen once a property has been read. The public constructor requires a
 * non-null frame and throws NullReferenceException otherwise.
 */
using System;
using System.Collections.Generic;
using Wg = WebAlvetor.WordGlue4;

// Resolves and caches the character properties of a frame.
internal sealed partial class FrameStyleResolver {
    private Wg.Layout.Frame frame;
    /// <summary>
    /// Null in any of these nullable fields means the property has not been read yet, so a cached
    /// false is distinct from unread.
    /// </summary>
    private Nullable<Wg.Layout.Layer> layer;
    private Nullable<Wg.Layout.Flow> flow;
    private Nullable<bool> isPlainText;
    private Nullable<bool> isHidden;
    private Nullable<bool> isItalic;
    private Nullable<bool> isBold;
    private Nullable<bool> isCaps;
    private Nullable<bool> isSmallCaps;
    private Nullable<double> fontSize;
    private Nullable<Wg.Layout.TextVerticalPosition> verticalPosition;
    private string asciiFamily;
    private string highFamily;
    private string complexFamily;
    private string eastAsiaFamily;
    private bool hasAsciiFamilies;
    private List<string> asciiFamilies;
    private bool hasHighFamilies;
    private List<string> highFamilies;
    private bool hasComplexFamilies;
    private List<string> complexFamilies;
    private bool hasEastAsiaFamilies;
    private List<string> eastAsiaFamilies;

    private FrameStyleResolver() {
    }

    public FrameStyleResolver(Wg.Layout.Frame frame) {
        if (frame == null) {
            throw new NullReferenceException();
        }
        this.frame = frame;
    }

    // Returns the style store of the frame, if any.
    public Wg.Layout.CascadingStyleStore GetStyleStore() {
        // Only a resolver made through the private parameterless constructor has no frame, and
        // then null is returned.
        if (frame == null) {
            return null;
        }
        return frame.StyleStore;
    }

    // Returns whether the frame is inline text.
    public bool IsPlainText() {
        if (!isPlainText.HasValue) {
            // Plain text requires both the Text layer and an inline flow, as judged by
            // FrameUtils.IsInlineFlow; either alone gives false.
            isPlainText = new Nullable<bool>(GetLayer() == Wg.Layout.Layer.Text && FrameUtils.IsInlineFlow(GetFlow()));
        }
        return isPlainText.Value;
    }

    public bool IsHidden() {
        if (!isHidden.HasValue) {
            // Hidden, italic, bold, caps and small caps each test a single bit of the same
            // FontStyle flag value in the store.
            isHidden = new Nullable<bool>(GetStyleStore().GetFlag(Wg.Layout.Styles.FontStyle, Wg.Rendering.FontStyle.Hidden));
        }
        return isHidden.Value;
    }

    public bool IsItalic() {
        if (!isItalic.HasValue) {
            isItalic = new Nullable<bool>(GetStyleStore().GetFlag(Wg.Layout.Styles.FontStyle, Wg.Rendering.FontStyle.Italic));
        }
        return isItalic.Value;
    }

    public bool IsBold() {
        if (!isBold.HasValue) {
            isBold = new Nullable<bool>(GetStyleStore().GetFlag(Wg.Layout.Styles.FontStyle, Wg.Rendering.FontStyle.Bold));
        }
        return isBold.Value;
    }

    public bool IsCaps() {
        if (!isCaps.HasValue) {
            isCaps = new Nullable<bool>(GetStyleStore().GetFlag(Wg.Layout.Styles.FontStyle, Wg.Rendering.FontStyle.Caps));
        }
        return isCaps.Value;
    }

    public bool IsSmallCaps() {
        if (!isSmallCaps.HasValue) {
            isSmallCaps = new Nullable<bool>(GetStyleStore().GetFlag(Wg.Layout.Styles.FontStyle, Wg.Rendering.FontStyle.SmallCaps));
        }
        return isSmallCaps.Value;
    }

    public double GetFontSize() {
        if (!fontSize.HasValue) {
            // Falls back to 10 when the store has no font size, matching the FontSize set in
            // FontService's default style store.
            fontSize = new Nullable<double>(GetStyleStore().GetDoubleValue(Wg.Layout.Styles.FontSize, 10d));
        }
        return fontSize.Value;
    }
}
