using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using WebAlvetor.WordGlue4.Layout;

#if WG_DUPLICATE // FrameStyles: a copy of another part's class; the built copy stands elsewhere
internal static class FrameStyles
{
	/// <summary>
	/// Maps a prefixed theme-font name to a font from parser; the fourth suffix in each group
	/// shares the first suffix's result. Unknown names give null.
	/// </summary>
	private static string ResolveThemeFont(BorderStyles parser, string input)
	{
		if (input.StartsWith(StringTable.dtg(-1932920433)))
		{
			string text = input.Substring(StringTable.dtg(-1932920433).Length);
			if (text == StringTable.dtg(-1932920397))
			{
				return parser.dhb;
			}
			if (text == StringTable.dtg(-1932920409))
			{
				return parser.dhc;
			}
			if (text == StringTable.dtg(-1932920408))
			{
				return parser.dhd;
			}
			if (text == StringTable.dtg(-1932920739))
			{
				return parser.dhb;
			}
		}
		else if (input.StartsWith(StringTable.dtg(-1932920767)))
		{
			string text = input.Substring(StringTable.dtg(-1932920767).Length);
			if (text == StringTable.dtg(-1932920397))
			{
				return parser.dhe;
			}
			if (text == StringTable.dtg(-1932920409))
			{
				return parser.dhf;
			}
			if (text == StringTable.dtg(-1932920408))
			{
				return parser.dhg;
			}
			if (text == StringTable.dtg(-1932920739))
			{
				return parser.dhe;
			}
		}
		return null;
	}

	public static void ApplyStyleString(Frame frame, PropertyKey key, LayoutContext queue, string input)
	{
		if (string.IsNullOrEmpty(input))
		{
			return;
		}
		// Only theme references are applied; a plain font name resolves to null and is skipped.
		string text = ResolveThemeFont(queue.Cache, input);
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		frame.StyleStore.gby(key, text);
	}

	public static void ApplyFontFamilies(LayoutContext queue, ElementData action, Dictionary<string, string> attributes)
	{
		Frame frame = queue.CurrentFrame();
		ApplyStyleString(frame, PropertyKey.FontFamilyAscii, queue, NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932920633)));
		ApplyStyleString(frame, PropertyKey.FontFamilyComplexScript, queue, NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932920588)));
		ApplyStyleString(frame, PropertyKey.FontFamilyEastAsia, queue, NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932920604)));
		ApplyStyleString(frame, PropertyKey.FontFamilyHighAnsi, queue, NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932920674)));
		// Explicit names are applied after the theme ones, so for the same script they overwrite
		// any theme font.
		string text = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932920693));
		string text2 = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932920643));
		string text3 = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932920670));
		string text4 = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932919983));
		List<string> value;
		if (!string.IsNullOrEmpty(text))
		{
			frame.StyleStore.gby(PropertyKey.FontFamilyAscii, text);
			if (queue.ClassNames.TryGetValue(text, out value))
			{
				frame.StyleStore.gby(PropertyKey.AltFontFamiliesAscii, value);
			}
		}
		if (!string.IsNullOrEmpty(text2))
		{
			frame.StyleStore.gby(PropertyKey.FontFamilyComplexScript, text2);
			if (queue.ClassNames.TryGetValue(text2, out value))
			{
				frame.StyleStore.gby(PropertyKey.AltFontFamiliesComplexScript, value);
			}
		}
		if (!string.IsNullOrEmpty(text3))
		{
			frame.StyleStore.gby(PropertyKey.FontFamilyEastAsia, text3);
			if (queue.ClassNames.TryGetValue(text3, out value))
			{
				frame.StyleStore.gby(PropertyKey.AltFontFamiliesEastAsia, value);
			}
		}
		if (!string.IsNullOrEmpty(text4))
		{
			frame.StyleStore.gby(PropertyKey.FontFamilyHighAnsi, text4);
			if (queue.ClassNames.TryGetValue(text4, out value))
			{
				frame.StyleStore.gby(PropertyKey.AltFontFamiliesHighAnsi, value);
			}
		}
	}

	/// <summary>
	/// Equal when both frames lack the property or both hold equal values; set on one side only
	/// counts as different.
	/// </summary>
	private static bool HaveEqualProperty<T>(PropertyKey key, Frame a, Frame b) where T : struct
	{
		T value = default(T);
		T value2 = default(T);
		bool flag = a.StyleStore.gcu(key, ref value);
		bool flag2 = b.StyleStore.gcu(key, ref value2);
		if (flag == flag2)
		{
			if (flag)
			{
				return value.Equals(value2);
			}
			return true;
		}
		return false;
	}

	private static bool HaveSamePlacement(BoxFrame lhs, BoxFrame rhs)
	{
		if (lhs.Bounds == rhs.Bounds && HaveEqualProperty<FrameRelativeTo>(PropertyKey.RelativePositionAnchorH, lhs, rhs) && HaveEqualProperty<FrameRelativeTo>(PropertyKey.RelativePositionAnchorV, lhs, rhs) && HaveEqualProperty<HorizontalAlign>(PropertyKey.AnchorAlignmentH, lhs, rhs) && HaveEqualProperty<VerticalAlignment>(PropertyKey.AnchorAlignmentV, lhs, rhs) && HaveEqualProperty<WrapLayer>(PropertyKey.Layer, lhs, rhs))
		{
			return HaveEqualProperty<ShapePositioning>(PropertyKey.Flow, lhs, rhs);
		}
		return false;
	}

	/// <summary>
	/// Any anchor not listed, including values added later, is treated as page-relative.
	/// </summary>
	public static bool IsPageRelativeAnchor(FrameRelativeTo anchor)
	{
		switch (anchor)
		{
			case FrameRelativeTo.Character:
			case FrameRelativeTo.Column:
			case FrameRelativeTo.Paragraph:
			case FrameRelativeTo.Line:
			case FrameRelativeTo.Margin:
			case FrameRelativeTo.ParentFrame:
				return false;
			default:
				return true;
		}
	}

	public static void ApplyBasedOnStyle(LayoutContext queue, ElementData action, Dictionary<string, string> attributes)
	{
		string value = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932919838));
		if (!string.IsNullOrEmpty(value))
		{
			CascadingStyleStore value2;
			// An unknown base style name is ignored, leaving any existing BasedOn in place.
			if (!queue.Pool.dtx.TryGetValue(value, out value2))
			{
				return;
			}
			queue.CurrentFrame().StyleStore.BasedOn = value2;
		}
	}

	public static void ApplyFootnoteSeparator(LayoutContext queue, ElementData action, Dictionary<string, string> attributes)
	{
		string value = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932919914));
		if (PropertyReader.bjh(value) is int num)
		{
			FootnoteEntry value2;
			if (!queue.ItemsById.TryGetValue(num, out value2))
			{
				return;
			}
			// Other footnote kinds set nothing.
			switch (value2.dtv)
			{
				case FootnoteKind.Separator:
					queue.CurrentFrame().StyleStore.gby(PropertyKey.FootnoteSeparator, value2.dtw);
					break;
				case FootnoteKind.ContinuationSeparator:
					queue.CurrentFrame().StyleStore.gby(PropertyKey.FootnoteContinuationSeparator, value2.dtw);
					break;
				case FootnoteKind.ContinuationNotice:
					queue.CurrentFrame().StyleStore.gby(PropertyKey.FootnoteContinuationNotice, value2.dtw);
					break;
			}
		}
	}

	public static void ApplyDoNotShadeFormData(LayoutContext queue, ElementData action, Dictionary<string, string> attributes)
	{
		// A missing or unparsable value counts as true.
		queue.CurrentFrame().StyleStore.gby(PropertyKey.DoNotShadeFormData, PropertyReader.bjl(NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932919838))) ?? true);
	}

	public static void ApplyCompatibilitySettings(LayoutContext queue, ElementData action, Dictionary<string, string> attributes)
	{
		string text = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932919878));
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		string text2 = NamedFrame.TryGetFromDictionary(attributes, StringTable.dtg(-1932919838));
		if (string.IsNullOrEmpty(text2))
		{
			return;
		}
		// The same value is read both as a number and a boolean; each setting uses only the
		// reading it needs and skips when that reading fails.
		int? num = PropertyReader.bjh(text2);
		bool? flag = PropertyReader.bjl(text2);
		string text3 = text.ToLowerInvariant();
		if (text3 == StringTable.dtg(-1932920251))
		{
			if (flag.HasValue)
			{
				queue.CurrentFrame().StyleStore.gby(PropertyKey.DoNotFlipMirrorIndents, flag.Value);
			}
		}
		else if (text3 == StringTable.dtg(-1932919891))
		{
			if (num.HasValue)
			{
				queue.CurrentFrame().StyleStore.gby(PropertyKey.CompatibilityMode, num.Value);
			}
		}
	}

	private static SpacingValues ReadSpacing(NamedFrame attributes)
	{
		return new SpacingValues
		{
			bun = (PropertyReader.bjg(attributes.GetProperty(StringTable.dtg(-1932920031))) * 0.05 ?? new SpacingValues().bun),
			buo = (PropertyReader.bjg(attributes.GetProperty(StringTable.dtg(-1932921485))) * 0.05 ?? new SpacingValues().buo)
		};
	}

	public static PropertyKey SelectHeaderFooterSlot(string reference, string kind)
	{
		if (!(reference == StringTable.dtg(-1932921449)))
		{
			if (reference == StringTable.dtg(-1932921457))
			{
				if (!(kind == StringTable.dtg(-1933029126)))
				{
					if (kind == StringTable.dtg(-1933018484))
					{
						return PropertyKey.HeaderEvenPage;
					}
					if (kind == StringTable.dtg(-1933018447))
					{
						return PropertyKey.HeaderFirstPage;
					}
				}
			}
			// Any reference other than the footer name falls back to a header slot, and unknown
			// kinds give the default slot.
			return PropertyKey.HeaderDefault;
		}
		else if (!(kind == StringTable.dtg(-1933029126)))
		{
			if (kind == StringTable.dtg(-1933018484))
			{
				return PropertyKey.FooterEvenPage;
			}
			if (kind == StringTable.dtg(-1933018447))
			{
				return PropertyKey.FooterFirstPage;
			}
		}
		return PropertyKey.FooterDefault;
	}

	private static Frame ParseFrame(Stream stream, LayoutContext queue, LookupTable<string, ElementProcessor<LayoutContext>.CachedStyleEntry> actions)
	{
		ElementProcessor<LayoutContext> processor = new ElementProcessor<LayoutContext>(actions);
		// A dummy container catches the parsed frame; the result is its first child, which fails
		// if parsing added none.
		queue.FrameStack.Push(new NullFrame(NullFrame.aaq.DummyContainer));
		processor.epf(stream, queue);
		return queue.PopFrame().Children.First.Value;
	}

	private sealed class UriScopedFrameLoader
	{
		public LayoutContext Document;

		public Archive.ArchiveEntry ResourceLocator;

		internal Frame LoadFrame(Stream stream)
		{
			Uri baseUri = Document.BaseUri;
			// Relative URIs inside the part resolve against the part's own location; the previous
			// base is restored afterwards, though not if parsing throws.
			Document.BaseUri = ResourceLocator.blm();
			Frame frame = ParseFrame(stream, Document, ContentLoaders.aze);
			Document.BaseUri = baseUri;
			return frame;
		}
	}

	private static class PropertyMaps
	{
		public static Actions.BidirectionalMap<LineSpacingRule, string> GroupNames;

		public static Actions.BidirectionalMap<FrameRelativeTo, string> FrameAnchorNames;

		public static Actions.BidirectionalMap<HorizontalAlign, string> AnchorHAlignNames;

		public static Actions.BidirectionalMap<VerticalAlignment, string> AnchorVAlignNames;

		public static Actions.BidirectionalMap<TextWrapping, string> WrapNames;

		public static Actions.BidirectionalMap<SpacingValues, NamedFrame> PropertyKeyMap;
	}
}
#endif
#if WG_DUPLICATE // ImageResolver: a copy of another part's class; the built copy stands elsewhere
internal sealed class ImageResolver : ContentSource
{
	private Archive.ArchiveEntry entry;

	private string resolvedKey;

	[System.Runtime.CompilerServices.SpecialName]
	public override Uri GetBaseUri()
	{
		// resolvedKey is set only after a cache hit in OpenStream; before that the entry's own
		// path is used.
		return new Uri((resolvedKey ?? entry.blm().OriginalString) + StringTable.dtg(-1933040503), UriKind.Relative);
	}

	public ImageResolver(Archive.ArchiveEntry solution)
	{
		entry = solution;
	}

	public override Stream OpenStream(RenderSession options, WebAlvetor.WordGlue4.Options reader)
	{
		string originalString = entry.blm().OriginalString;
		byte[] value;
		if (options.Resources.TryGetValue(originalString, out value))
		{
			// A hit returns a fresh MemoryStream over the shared cached array, so readers never
			// share a position.
			return new MemoryStream(value);
		}
		_ = options.Options.dow;
		Stream bufferedStream = null;
		using (Stream stream = new UriImageSource(entry).OpenStream(options, reader))
		{
			bufferedStream = EqualityHelper.ena(stream);
		}
		TaggedStream<string> tagged = new TaggedStream<string>(originalString, bufferedStream);
		// When an identical stream was seen before under another key, its cached bytes are reused
		// and that key becomes the base-URI key for this resolver.
		if (options.Lines.ajj(tagged) is TaggedStream<string> cached && options.Resources.TryGetValue(cached.Tag, out value))
		{
			resolvedKey = cached.Tag;
			return new MemoryStream(value);
		}
		MemoryStream memoryStream2 = new MemoryStream();
		// Order matters: metafile first, then TIFF, then the placeholder, each writing into the
		// same empty memoryStream2 only when it succeeds.
		if (!TryRenderMetafile(bufferedStream, memoryStream2, reader.MetafileTimeout))
		{
			bufferedStream.Position = 0L;
			if (!TryConvertTiff(bufferedStream, memoryStream2))
			{
				DrawPlaceholder(bufferedStream, memoryStream2);
			}
		}
		// GetBuffer returns the whole backing array, which can be longer than the written length,
		// so the cached bytes may carry trailing zeros past the PNG data.
		options.Resources.Add(originalString, memoryStream2.GetBuffer());
		options.Lines.aji(tagged);
		memoryStream2.Position = 0L;
		return memoryStream2;
	}

	private static bool TryRenderMetafile(Stream input, MemoryStream output, TimeSpan timeout)
	{
		MetafileConversionState state = new MetafileConversionState();
		state.input = input;
		// The worker writes to a private buffer rather than the caller's stream, so a timed-out or
		// failed render leaves output untouched for the TIFF and placeholder fallbacks.
		state.output = new MemoryStream();
		state.error = null;
		Thread thread = new Thread(new ThreadStart(state.Run));
		// Background so a metafile render that never finishes cannot keep the process alive.
		thread.IsBackground = true;
		thread.Start();
		// Join only waits; on timeout the background thread keeps running and may still write into
		// its own state.output, which is never copied, so a late result cannot leak into the
		// caller's stream.
		if (!thread.Join(timeout))
		{
			return false;
		}
		if (state.error != null)
		{
			return false;
		}
		state.output.WriteTo(output);
		return true;
	}

	private static void RenderMetafile(Stream input, MemoryStream output, ref Exception exception)
	{
		try
		{
			using System.Drawing.Imaging.Metafile metafile = new System.Drawing.Imaging.Metafile(input);
			using System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(metafile, metafile.Width * 2, metafile.Height * 2);
			bitmap.Save(output, System.Drawing.Imaging.ImageFormat.Png);
		}
		catch (Exception ex)
		{
			exception = ex;
		}
	}

	private static bool TryConvertTiff(Stream input, MemoryStream output)
	{
		try
		{
			long position = input.Position;
			// Checks the TIFF signature in both byte orders, rewinding between tries because each
			// check consumes bytes.
			if (!EqualityHelper.emu(input, new byte[4] { 77, 77, 0, 42 }))
			{
				input.Position = position;
				if (!EqualityHelper.emu(input, new byte[4] { 73, 73, 0, 42 }))
				{
					return false;
				}
			}
			MemoryStream memoryStream = new MemoryStream();
			// The image is read from a copy made after the signature check, which leaves the input
			// at the found signature; the copy is rewound before it is decoded.
			EqualityHelper.emq(input, memoryStream);
			memoryStream.Position = 0L;
			using System.Drawing.Image image = System.Drawing.Image.FromStream(memoryStream);
			image.Save(output, System.Drawing.Imaging.ImageFormat.Png);
		}
		catch
		{
			return false;
		}
		return true;
	}

	private static void DrawPlaceholder(Stream input, MemoryStream output)
	{
		using System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(20, 20);
		using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
		using (System.Drawing.Font font = new System.Drawing.Font(StringTable.dtg(-1932930949), 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel))
		{
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, 20, 20);
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			stringFormat.Alignment = System.Drawing.StringAlignment.Center;
			stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			graphics.FillRectangle(System.Drawing.Brushes.LightGray, rect);
			graphics.DrawString(StringTable.dtg(-1932982723), font, System.Drawing.Brushes.Red, rect, stringFormat);
		}
		bitmap.Save(output, System.Drawing.Imaging.ImageFormat.Png);
	}

	private sealed class MetafileConversionState
	{
		public Stream input;

		public MemoryStream output;

		public Exception error;

		internal void Run()
		{
			RenderMetafile(input, output, ref error);
		}
	}
}
#endif
#if WG_DUPLICATE // TextUtilities: a copy of another part's class; the built copy stands elsewhere
internal static class TextUtilities
{
	public static bool TryAppendHexDigit(char ch, ref int value)
	{
		int num = 0;
		if (ch >= '0' && ch <= '9')
		{
			num = ch - 48;
		}
		else if (ch >= 'a' && ch <= 'f')
		{
			num = ch - 97 + 10;
		}
		else
		{
			if (ch < 'A' || ch > 'F')
			{
				return false;
			}
			num = ch - 65 + 10;
		}
		// Shifts the value one hex digit left; appending 'f' to 0x1A gives 0x1AF. Nine or more
		// digits overflow int without error.
		value = (value << 4) | num;
		return true;
	}

	public static List<string> SplitCamelCase(string name)
	{
		List<string> list = new List<string>();
		bool isLower = default(bool);
		int num = default(int);
		// Cuts the name wherever the run changes between lower-case and not-lower-case;
		// "HTMLParser" gives "HTMLP", "arser".
		for (int i = 0; i < name.Length; i++)
		{
			if (char.IsLower(name[i]) != isLower)
			{
				// A cut at the start index adds nothing, so no empty string is added.
				if (i > num)
				{
					list.Add(name.Substring(num, i - num));
				}
				num = i;
				isLower = !isLower;
			}
		}
		if (num < name.Length)
		{
			list.Add(name.Substring(num));
		}
		return list;
	}
}
#endif
#if WG_DUPLICATE // ParsedFieldCode: a copy of ChoiceSelector; the built copy stands elsewhere
internal sealed class ParsedFieldCode : ChainedHandler
{
	public override StyleValue ExecuteCore(EvalContext queue)
	{
		string text = GetText().ToUpperInvariant();
		// All three accepted codes take the EvaluateShading path; EmptyResult is reached only by a kind outside them.
		if (!(text == StringTable.dtg(-1932938931)) && !(text == StringTable.dtg(-1932938886)) && !(text == StringTable.dtg(-1932938985)))
		{
			return queue.styleSheet.EmptyResult(queue);
		}
		return queue.styleSheet.EvaluateShading(queue);
	}

	private ParsedFieldCode(string kind)
		: base(kind)
	{
	}

	public static ParsedFieldCode Read(SourceCursor parser)
	{
		int num = parser.Position();
		string text = TreeNode.MatchAny(parser, new string[] { StringTable.dtg(-1932938931), StringTable.dtg(-1932938886), StringTable.dtg(-1932938985) });
		if (text == null)
		{
			// On no match the cursor is reset so another reader can try from the same place.
			parser.SetPosition(num);
			return null;
		}
		return new ParsedFieldCode(text);
	}
}
#endif
