/*
 * Serves as the root of a laid-out document whose children are the pages. Initialize stores the
 * source document, builds baseState from the converter, refills the source's substitutions from
 * the converter's property sets, and reads a page count. ReflowDocument must come after
 * Initialize: each call builds a fresh ReflowState from baseState, loads the substitutions into
 * its field resolver, reflows the children, and then finalizes pages and fields. GetPage and
 * RenderPage address pages by 1-based number, and RenderPage needs the state left by
 * ReflowDocument. Dispose releases that state and the source document.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class DocumentFrame : Frame, IDisposable
	{
		ReflowState reflowState;
		private Document sourceDocument;
		ReflowState baseState;
		/// <summary>
		/// Applied to section state as style properties at the start of each ReflowDocument.
		/// </summary>
		internal readonly Dictionary<string, string> settingOverrides = new Dictionary<string, string>();

		public DocumentFrame()
		{
		}

        /// <summary>
        /// Case-insensitive map from a substitution key to the field name stored for it in
        /// CreateReflowState. Keys not listed pass through unchanged.
        /// </summary>
        private static readonly Dictionary<string, string> fieldAliases = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase) {
            {"DocProperty-DateTime-CreateMonthText", "DocProperty-DateTime-NameOfMonth"}, 
            {"DocProperty-DateTime-CreateDayText", "DocProperty-DateTime-NameOfDay"}, 
            {"DocProperty-DateTime-CreateMonth", "DocProperty-DateTime-Month"}, 
            {"DocProperty-DateTime-CreateDay", "DocProperty-DateTime-Day"}, 
            {"DocProperty-DateTime-CreateYear", "DocProperty-DateTime-Year"}, 
            {"DocProperty-DateTime-CreateTime12", "DocProperty-DateTime-Time12"}, 
            {"CreateMonth", "Month"}, 
            {"SavedDate", "HeaderFooterDate"}, 
        };

		public ReflowState ReflowState {
			get { return reflowState; }
			set { reflowState = value; }
		}

		internal Document GetSourceDocument()
		{
			return sourceDocument;
		}

		private void SetSourceDocument(Document source)
		{
			sourceDocument = source;
		}

		internal void Initialize(Document source, ConverterBase converter, Options options)
		{
			SetSourceDocument(source);
			// baseState is only a template and is never reflowed. CreateReflowState reads it, so
			// ReflowDocument fails if Initialize has not run.
			baseState = new ReflowState(converter.Context, converter.source, converter.fieldResolver, options);
			baseState.listNumbering.ElementMap = converter.numberingDefinitions;
			// Clearing first keeps a repeated Initialize from carrying over keys from an earlier
			// converter.
			source.substitutions.Clear();
			if (converter.coreProperties != null) {
				CollectionExtensions.MergeDictionary(source.substitutions, converter.coreProperties);
			}
			if (converter.customProperties != null) {
				CollectionExtensions.MergeDictionary(source.substitutions, converter.customProperties);
			}
			if (converter.extendedProperties != null) {
				CollectionExtensions.MergeDictionary(source.substitutions, converter.extendedProperties);
			}
			// TryParse leaves 0 for a missing or non-numeric value, and only a positive count sets
			// layoutContext.Length. Example: "12" sets 12, while null leaves Length unchanged.
			string page_count = null;
			if (converter.extendedProperties != null) {
				converter.extendedProperties.TryGetValue(ResourceStrings.GetString(-1833348716), out page_count);
			}
			int page_count_int = 0;
			int.TryParse(page_count, out page_count_int);
			if (page_count_int > 0) {
				baseState.layoutContext.Length = page_count_int;
			}
		}

		ReflowState CreateReflowState()
		{
			// The new state has a field resolver of its own over the same text runs, so values set
			// for this reflow do not leak back into baseState.
			ReflowState state = new ReflowState(baseState.layoutContext, baseState.source, baseState.fieldResolver.GetTextRuns(), baseState.options);
			// Each key goes through fieldAliases and is then uppercased. Example: "CreateMonth" is
			// stored as "MONTH", and an unlisted key "Title" is stored as "TITLE".
			foreach (KeyValuePair<string, string> p in GetSourceDocument().substitutions) {
				string dict_key;
				fieldAliases.TryGetValue(p.Key, out dict_key);
				if (dict_key == null) {
					dict_key = p.Key;
				}
				state.fieldResolver.SetValue(dict_key.ToUpperInvariant(), p.Value);
			}
			// The numbering definitions are shared from baseState, not rebuilt for each reflow.
			state.listNumbering.ElementMap = baseState.listNumbering.ElementMap;
			return state;
		}

		internal LayoutAction ReflowDocument()
		{
			this.ReflowState = CreateReflowState();
			if (settingOverrides != null) {
				this.ReflowState.sectionState.SetStyleProperties(settingOverrides);
			}
			// The table cache gets an entry before reflow, so ColumnFrame's tableCache.Peek finds
			// one. That entry is popped only after pages and fields are finalized.
			this.ReflowState.SetLevelOverride(this.ReflowState.options.ReflowStopAt);
			this.ReflowState.tableCache.PushNew();
			// FinalizePages and FinalizeFields run once all pages exist, before the reflow result
			// is returned.
			LayoutAction result = Reflow(this.ReflowState);
			FinalizePages();
			FinalizeFields();
			this.ReflowState.tableCache.Pop();
			this.ReflowState.stopwatch.Stop();
			return result;
		}

		internal override LayoutAction ReflowSelf(ReflowState state)
		{
			return ReflowChildren(state);
		}

		private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> child)
		{
			// An overflowing page has no container above it to continue into, so layout halts at
			// the document.
			return LayoutAction.CreateHalt(this);
		}

		/// <summary>
		/// Walks the linked list from the first child, so the cost grows with the page number.
		/// Zero, negative or too-large numbers throw, and each child is assumed to be a PageFrame.
		/// </summary>
		public PageFrame GetPage(int pageNumber)
		{
			if (pageNumber < 1 || pageNumber > GetPageCount()) {
				throw new ArgumentOutOfRangeException();
			}
			LinkedListNode<Frame> temp = Children.First;
			for (int i = 1; i < pageNumber; i++) {
				temp = temp.Next;
			}
			return (PageFrame)temp.Value;
		}

		internal void RenderPage(Rendering.IRenderingContext ctx, int page)
		{
			// The page number becomes the render context's NestingLevel. Pages with no children
			// are skipped, and the context is disposed after drawing.
			using (RenderContext settings = new RenderContext(this.ReflowState.layoutContext, this.ReflowState.options)) {
				settings.NestingLevel = page;
				PageFrame thePage = GetPage(page);
				if (thePage.Children.Count > 0) {
					thePage.Render(ctx, settings);
				}
			}
		}

		internal int GetPageCount()
		{
			return Children.Count;
		}

		protected override Frame NewSelf()
		{
			DocumentFrame clone = new DocumentFrame();
			clone.OriginalSelf = OriginalSelf != null ? OriginalSelf : this;
			clone.SetStyleLink(GetStyleLink());
			return clone;
		}

        /// <summary>
        /// Either member may be null, for example before Initialize or ReflowDocument, so each is
        /// checked before it is disposed.
        /// </summary>
        public void Dispose() {
            if (this.ReflowState != null) {
                this.ReflowState.Dispose();
            }
            if (GetSourceDocument() != null) {
                GetSourceDocument().Dispose();
            }
        }
	}

}
