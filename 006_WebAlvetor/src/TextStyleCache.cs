using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Caches the text style values of a frame.
/// </summary>
internal sealed partial class TextStyleCache {
    /// <summary>
    /// Every nullable field stays null until its getter first runs; after that the cached value is
    /// returned and later style changes are not seen.
    /// </summary>
    private Frame _Frame;
    private FrameLayer? _frame_type;
    private FrameFlow? _frame_flow;
    private bool? _frame_type_is_text;
    private bool? _font_hidden;
    private bool? _font_italic;
    private bool? _font_bold;
    private bool? _font_caps;
    private bool? _font_small_caps;
    private double? _font_size;
    private VerticalPosition? _vertical_position;
    private string _primary_family;
    private string _secondary_family;
    private string _tertiary_family;
    private string _quaternary_family;
    private bool _primary_fallbacks_loaded;
    private List<string> _primary_fallbacks;
    private bool _secondary_fallbacks_loaded;
    private List<string> _secondary_fallbacks;
    private bool _tertiary_fallbacks_loaded;
    private List<string> _tertiary_fallbacks;
    private bool _quaternary_fallbacks_loaded;
    private List<string> _quaternary_fallbacks;

    /// <summary>
    /// Kept private so a cache can never exist without a frame.
    /// </summary>
    private TextStyleCache() {
    }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="_Frame"></param>
    public TextStyleCache(Frame _Frame) {
        // A null frame is refused at once, so GetStyleStore never returns null for an instance
        // built here.
        if (_Frame == null) {
            throw new NullReferenceException();
        }
        this._Frame = _Frame;
    }

    /// <summary>
    /// Shartcut to get the style store for the current frame.
    /// </summary>
    public CascadingStyleStore GetStyleStore() {
        return _Frame == null ? null : _Frame.StyleStore;
    }

    /// <summary>
    /// <code>true</code> if text object, false otherwise, ie pointer, image, barcode, shape etc.
    /// </summary>
    /// <returns></returns>
    public bool IsPlainText() {
        if (_frame_type_is_text == null) {
            // Both the layer and the flow style must say text; any other layer, or a text layer
            // with a non-text flow, counts as not plain text.
            _frame_type_is_text = Frame_type() == FrameLayer.Text && FrameUtil.IsTextFlow(Frame_style()) ? true : false;
        }
        return _frame_type_is_text.Value;
    }

    /// <summary>
    /// <code>true</code> if the text is hidden, false otherwise.
    /// </summary>
    /// <returns></returns>
    public bool IsHidden() {
        if (_font_hidden == null) {
            _font_hidden = GetStyleStore().IsFlagSet(StyleProperty.FontStyle, FontStyle.Hidden) ? true : false;
        }
        return _font_hidden.Value;
    }

    /// <summary>
    /// <code>true</code> if the text is italic, false otherwise.
    /// </summary>
    /// <returns></returns>
    public bool IsItalic() {
        if (_font_italic == null) {
            _font_italic = GetStyleStore().IsFlagSet(StyleProperty.FontStyle, FontStyle.Italic) ? true : false;
        }
        return _font_italic.Value;
    }

    /// <summary>
    /// <code>true</code> if the text is bold, false otherwise.
    /// </summary>
    /// <returns></returns>
    public bool IsBold() {
        if (_font_bold == null) {
            _font_bold = GetStyleStore().IsFlagSet(StyleProperty.FontStyle, FontStyle.Bold) ? true : false;
        }
        return _font_bold.Value;
    }

    /// <summary>
    /// <code>true</code> if the text is in capital letters, false otherwise.
    /// </summary>
    /// <returns></returns>
    public bool IsCaps() {
        if (_font_caps == null) {
            _font_caps = GetStyleStore().IsFlagSet(StyleProperty.FontStyle, FontStyle.Caps) ? true : false;
        }
        return _font_caps.Value;
    }

    /// <summary>
    /// <code>true</code> if the text is in small capital letters, false otherwise.
    /// </summary>
    /// <returns></returns>
    public bool IsSmallCaps() {
        if (_font_small_caps == null) {
            _font_small_caps = GetStyleStore().IsFlagSet(StyleProperty.FontStyle, FontStyle.SmallCaps) ? true : false;
        }
        return _font_small_caps.Value;
    }

    /// <summary>
    /// The font size of the text.
    /// </summary>
    /// <returns></returns>
    public double GetFontSize() {
        if (_font_size == null) {
            // When the store has no font size, 10 is used and cached like any stored value.
            _font_size = GetStyleStore().GetDoubleValue(StyleProperty.FontSize, 10d);
        }
        return _font_size.Value;
    }
}
