/*
 * Reads the text-formatting style values of one Frame from its CascadingStyleStore and memoizes
 * each one in a nullable field. Each accessor checks HasValue, fills the field on its first call
 * and returns the stored value after that, so the store is asked at most once per property and
 * later store changes are not seen by this reader.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal sealed partial class FrameStyleReader
{
   private Frame frame;
   private FrameKind? frameKind;
   private FlowMode? flowMode;
   /// <summary>
   /// Nullable so that a cached false can be told apart from not yet computed; the same holds for
   /// every bool? and double? field below.
   /// </summary>
   private bool? textCached;
   private bool? hidden;
   private bool? italic;
   private bool? bold;
   private bool? caps;
   private bool? smallCaps;
   private double? fontSize;
   private VerticalPosition? verticalPosition;
   private string cachedText1;
   private string cachedText2;
   private string cachedText3;
   private string cachedText4;
   private bool listLoaded1;
   private List<string> cachedList1;
   private bool listLoaded2;
   private List<string> cachedList2;
   private bool listLoaded3;
   private List<string> cachedList3;
   private bool listLoaded4;
   private List<string> cachedList4;
   private FrameStyleReader()
   {
   }
   public FrameStyleReader(Frame frame)
   {
      // A null frame is rejected here, so every reader made through this constructor holds a
      // frame.
      if (frame == null)
      {
         throw new NullReferenceException();
      }
      this.frame = frame;
   }
   public CascadingStyleStore GetStyleStore()
   {
      if (frame == null)
      {
         return null;
      }
      return frame.StyleStore;
   }
   public bool IsTextCached()
   {
      if (!textCached.HasValue)
      {
         // True only when the frame kind is Text and FrameTreeHelpers.IsInlinePosition accepts the
         // flow mode; both getters run only on the first call.
         textCached = GetFrameKind() == FrameKind.Text && FrameTreeHelpers.IsInlinePosition(GetFlowMode());
      }
      return textCached.Value;
   }
   public bool IsHidden()
   {
      if (!hidden.HasValue)
      {
         // Each font flag passes the FontStyle property with one FontStyle value, here Hidden; the
         // getters below differ only in that value.
         hidden = GetStyleStore().gbt<FontStyle>(StyleProperty.FontStyle, FontStyle.Hidden);
      }
      return hidden.Value;
   }
   public bool IsItalic()
   {
      if (!italic.HasValue)
      {
         italic = GetStyleStore().gbt<FontStyle>(StyleProperty.FontStyle, FontStyle.Italic);
      }
      return italic.Value;
   }
   public bool IsBold()
   {
      if (!bold.HasValue)
      {
         bold = GetStyleStore().gbt<FontStyle>(StyleProperty.FontStyle, FontStyle.Bold);
      }
      return bold.Value;
   }
   public bool IsCaps()
   {
      if (!caps.HasValue)
      {
         caps = GetStyleStore().gbt<FontStyle>(StyleProperty.FontStyle, FontStyle.Caps);
      }
      return caps.Value;
   }
   public bool IsSmallCaps()
   {
      if (!smallCaps.HasValue)
      {
         smallCaps = GetStyleStore().gbt<FontStyle>(StyleProperty.FontStyle, FontStyle.SmallCaps);
      }
      return smallCaps.Value;
   }
   public double GetFontSize()
   {
      if (!fontSize.HasValue)
      {
         // 10.0 is passed with the FontSize property, and whatever comes back is kept for the
         // reader's lifetime.
         fontSize = GetStyleStore().gcf(StyleProperty.FontSize, 10.0);
      }
      return fontSize.Value;
   }
}
