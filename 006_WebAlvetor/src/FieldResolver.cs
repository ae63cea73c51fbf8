/*
 * Evaluates document field codes and formula functions into StyleValue results for layout. A
 * case-insensitive table holds named string values. Each read through TryResolveValue records the
 * requesting frame as a PendingLayout under that name in Dependents. When TryCommitValue changes a
 * value, it hands those layouts back so the caller can lay them out again. EvaluateFormula parses
 * code with FormulaNode and resolves it against an EvalContext bound to this resolver; the
 * evaluation methods draw on the selector's tag names, attributes and pseudo names, the section
 * state, the file at FilePath and an optional custom date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using DateTime = System.DateTime;
using Path = System.IO.Path;
internal sealed class FieldResolver
{
	/// <summary>
	/// Path of the file whose dates, size and name the file fields report. It is passed straight to
	/// FileInfo and Path, so it must be set before those fields are evaluated.
	/// </summary>
	public string FilePath;
	/// <summary>
	/// When set, this replaces the file's modified and created times and the current time in every
	/// date field below.
	/// </summary>
	private DateTime? customDate;
	/// <summary>
	/// Stays null until SetTextRuns is called, so GetTextRuns can return null.
	/// </summary>
	private Dictionary<long, TextRunFrame> textRuns = null;
	private List<string> names = new List<string>();
	/// <summary>
	/// All three tables use OrdinalIgnoreCase keys, so names differing only in letter case share
	/// one entry.
	/// </summary>
	private Dictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Holds the section's columnCount as it was when SetNodeCount was called for each name.
	/// </summary>
	private Dictionary<string, int> nodeCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
	private Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Name most recently given an alias through SetAliasFor; SetAlias leaves it unchanged.
	/// </summary>
	private string lastAliasName;
	public readonly DependencyTracker Tracker = new DependencyTracker();
	/// <summary>
	/// Maps each value name to the layouts that read it. TryResolveValue fills it and
	/// TryCommitValue reads it; nothing in this class removes entries, so a layout stays registered
	/// across later commits.
	/// </summary>
	public Dictionary<string, HashSet<PendingLayout>> Dependents = new Dictionary<string, HashSet<PendingLayout>>(StringComparer.OrdinalIgnoreCase);
	// The counters of the list-numbering fields.
	public readonly ListNumbering Fields = new ListNumbering();
	public DateTime? GetCustomDate()
	{
		return customDate;
	}
	public void SetCustomDate(DateTime? date)
	{
		customDate = date;
	}
	public Dictionary<long, TextRunFrame> GetTextRuns()
	{
		return textRuns;
	}
	public void SetTextRuns(Dictionary<long, TextRunFrame> runs)
	{
		textRuns = runs;
	}
	private void AddName(string name)
	{
		names.Add(name);
	}
	/// <summary>
	/// Same as SetAlias, but also remembers the name in lastAliasName.
	/// </summary>
	public void SetAliasFor(string name, string alias)
	{
		aliases[name] = alias;
		lastAliasName = name;
	}
	public void SetAlias(string name, string alias)
	{
		aliases[name] = alias;
	}
	/// <summary>
	/// Later calls for the same name overwrite the stored count.
	/// </summary>
	public void SetNodeCount(string name, EvalContext context)
	{
		nodeCounts[name] = context.reflowState.sectionState.columnCount;
	}
	public void SetValue(string name, string value)
	{
		values[name] = value;
	}
	/// <summary>
	/// The dependency is recorded before the lookup and even when the lookup fails. This way a
	/// layout that read a value not yet set is returned by TryCommitValue once the value is
	/// committed.
	/// </summary>
	public bool TryResolveValue(EvalContext context, string name, out string value)
	{
		HashSet<PendingLayout> dependents = null;
		Dependents.TryGetValue(name, out dependents);
		// The first read of a name creates its dependent set.
		if (dependents == null) {
			dependents = new HashSet<PendingLayout>();
			Dependents[name] = dependents;
		}
		dependents.Add(new PendingLayout(context.frame.ID, context.frame.Parent, context.reflowState.pending.MaxLines));
		return values.TryGetValue(name, out value);
	}
	/// <summary>
	/// Returns null both when the name is missing and when int.TryParse rejects the text. For
	/// example, "12" gives 12, while "12.5" gives null.
	/// </summary>
	public int? GetValueAsInt(string name)
	{
		var text = null as string;
		if (!values.TryGetValue(name, out text)) {
			return null;
		}
		var number = 0;
		if (!int.TryParse(text, out number)) {
			return null;
		}
		return number;
	}
	/// <summary>
	/// Returns true only when the stored value already equals the new one (ordinal string
	/// equality). Otherwise it appends every dependent of the name to invalidated, stores the value
	/// and returns false, so a caller can repeat layout until a pass commits without changes.
	/// Example: with "3" stored, committing "4" returns false and invalidates the readers;
	/// committing "4" again returns true. Committing null for a missing name returns true and
	/// stores nothing.
	/// </summary>
	public bool TryCommitValue(string name, string value, List<PendingLayout> invalidated)
	{
		var current = null as string;
		values.TryGetValue(name, out current);
		if (current != value) {
			var dependents = null as HashSet<PendingLayout>;
			Dependents.TryGetValue(name, out dependents);
			if (dependents != null) {
				invalidated.AddRange(dependents);
			}
			SetValue(name, value);
			return false;
		}
		return true;
	}
	/// <summary>
	/// Returns a copy with the same comparer, so callers can change the set without touching
	/// Dependents.
	/// </summary>
	public HashSet<string> GetDependencyNames()
	{
		return new HashSet<string>(Dependents.Keys, StringComparer.OrdinalIgnoreCase);
	}
	/// <summary>
	/// Falls back to the name itself when no alias exists.
	/// </summary>
	private string ResolveAlias(string name)
	{
		var alias = null as string;
		if (aliases.TryGetValue(name, out alias)) {
			return alias;
		}
		return name;
	}
	/// <summary>
	/// Both empty results ignore their argument and return an auto value.
	/// </summary>
	public StyleValue EmptyResult(EvalContext context)
	{
		return StyleValue.CreateAuto();
	}
	public StyleValue EmptyResultFor(string name)
	{
		return StyleValue.CreateAuto();
	}
	/// <summary>
	/// Each call gets a fresh FieldState. A null parse result gives an auto value instead of an
	/// error.
	/// </summary>
	public StyleValue EvaluateFormula(ReflowState state, Frame frame, string code)
	{
		var context = new EvalContext(this, state, frame, new FieldState());
		var cursor = new SourceCursor(code);
		var formula = FormulaNode.Parse(cursor);
		if (formula == null) {
			return StyleValue.CreateAuto();
		}
		var result = formula.Resolve(context);
		return result;
	}
	/// <summary>
	/// The fallback is used only when the name has no stored value, and the read is still recorded
	/// as a dependency. When both are null, the result is the unrecognized-field text for the name.
	/// </summary>
	public StyleValue EvaluateReference(EvalContext context, string name, string fallback)
	{
		var value = null as string;
		if (!TryResolveValue(context, name, out value)) {
			value = fallback;
		}
		if (value != null) {
			return StyleValue.Create(context, value);
		}
		return UnrecognizedResult(context, name);
	}
	/// <summary>
	/// The key is the selector's first tag name, or empty when there is none. It is looked up in
	/// the section's style properties, not in the values table, and name is only used in the
	/// unrecognized-field text.
	/// </summary>
	public StyleValue EvaluateNamedValue(EvalContext context, string name)
	{
		var key = context.selector.tagNames.Count > 0 ? context.selector.tagNames[0] : string.Empty;
		var value = null as string;
		if (context.reflowState.sectionState.GetStyleProperties().TryGetValue(key, out value)) {
			return StyleValue.Create(context, value);
		}
		return UnrecognizedResult(context, name);
	}
	/// <summary>
	/// Maps the upper-cased first tag name to a value key through pairs of ResourceStrings entries.
	/// The lookup goes through TryResolveValue, so it records a dependency. A missing value yields
	/// an empty string rather than the unrecognized-field text.
	/// </summary>
	public StyleValue EvaluateDocumentProperty(EvalContext context)
	{
		var name = context.selector.tagNames.Count > 0 ? context.selector.tagNames[0] : string.Empty;
		var key = string.Empty;
		var value = null as string;
		var upper = name.ToUpperInvariant();
		if (upper == ResourceStrings.GetString(-1833392542))
			key = ResourceStrings.GetString(-1833392542);
		else if (upper == ResourceStrings.GetString(-1833392623))
			key = ResourceStrings.GetString(-1833392989);
		else if (upper == ResourceStrings.GetString(-1833392611))
			key = ResourceStrings.GetString(-1833393910);
		else if (upper == ResourceStrings.GetString(-1833392630))
			key = ResourceStrings.GetString(-1833392816);
		else if (upper == ResourceStrings.GetString(-1833392579))
			key = string.Empty;
		else if (upper == ResourceStrings.GetString(-1833392426))
			key = ResourceStrings.GetString(-1833392426);
		else if (upper == ResourceStrings.GetString(-1833393892))
			key = ResourceStrings.GetString(-1833348745);
		else if (upper == ResourceStrings.GetString(-1833393811))
			key = ResourceStrings.GetString(-1833391729);
		else if (upper == ResourceStrings.GetString(-1833392415))
			key = ResourceStrings.GetString(-1833393861);
		else if (upper == ResourceStrings.GetString(-1833392491))
			key = ResourceStrings.GetString(-1833393873);
		else if (upper == ResourceStrings.GetString(-1833392510))
			key = ResourceStrings.GetString(-1833392552);
		else if (upper == ResourceStrings.GetString(-1833392460))
			key = ResourceStrings.GetString(-1833392460);
		else if (upper == ResourceStrings.GetString(-1833392474))
			key = ResourceStrings.GetString(-1833392568);
		else if (upper == ResourceStrings.GetString(-1833392294))
			key = ResourceStrings.GetString(-1833348820);
		else if (upper == ResourceStrings.GetString(-1833392314))
			key = ResourceStrings.GetString(-1833348660);
		else if (upper == ResourceStrings.GetString(-1833392268))
			key = ResourceStrings.GetString(-1833348986);
		else if (upper == ResourceStrings.GetString(-1833392276))
			key = string.Empty;
		else if (upper == ResourceStrings.GetString(-1833392356))
			key = ResourceStrings.GetString(-1833392831);
		else if (upper == ResourceStrings.GetString(-1833392376))
			key = ResourceStrings.GetString(-1833348736);
		else if (upper == ResourceStrings.GetString(-1833392325))
			key = ResourceStrings.GetString(-1833393700);
		else if (upper == ResourceStrings.GetString(-1833392338))
			key = ResourceStrings.GetString(-1833348763);
		else if (upper == ResourceStrings.GetString(-1833392161))
			key = ResourceStrings.GetString(-1833392161);
		else if (upper == ResourceStrings.GetString(-1833392179))
			key = ResourceStrings.GetString(-1833392179);
		else if (upper == ResourceStrings.GetString(-1833392134))
			key = ResourceStrings.GetString(-1833392134);
		else if (upper == ResourceStrings.GetString(-1833392154))
			key = ResourceStrings.GetString(-1833391701);
		else if (upper == ResourceStrings.GetString(-1833392225))
			key = ResourceStrings.GetString(-1833349610);
		// Branches that set an empty key, and names matching no branch, fall back to the tag name
		// in its original case.
		if (string.IsNullOrEmpty(key)) {
			key = name;
		}
		value = null;
		TryResolveValue(context, key, out value);
		return StyleValue.Create(context, value ?? string.Empty);
	}
	public StyleValue EvaluateEmptyString(EvalContext context)
	{
		return StyleValue.Create(context, string.Empty);
	}
	public StyleValue EvaluateNothing(EvalContext context)
	{
		return StyleValue.CreateAuto();
	}
	private StyleValue UnrecognizedResult(EvalContext context, string name)
	{
		// Wraps the name between two resource strings as plain text. It does not use the context.
		return StyleValue.FromText(ResourceStrings.GetString(-1833393717) + name + ResourceStrings.GetString(-1833393677));
	}
	/// <summary>
	/// Sets isRightToLeft on the section and registers a callback keyed by the frame. When a
	/// ReflowState invokes the callback, it clears the flag and removes itself. A second
	/// registration for the same frame logs once and adds nothing, though the flag has already been
	/// set true before the check.
	/// </summary>
	public StyleValue RegisterRefresh(EvalContext context)
	{
		context.reflowState.sectionState.isRightToLeft = true;
		if (context.reflowState.sectionState.reflowCallbacks.ContainsKey(context.frame)) {
			Assert.LogOnce(ResourceStrings.GetString(-1833393669));
			return StyleValue.CreateAuto();
		}
		context.reflowState.sectionState.reflowCallbacks.Add(context.frame, delegate(ReflowState state) {
			state.sectionState.isRightToLeft = false;
			state.sectionState.reflowCallbacks.Remove(context.frame);
		});
		return StyleValue.CreateAuto();
	}
	public StyleValue EvaluateFormattedValue(EvalContext context)
	{
		// Formats the section's current columnCount using the section's numberFormat.
		return StyleValue.Create(context, new NumberingFormatter().FormatNumber(context.reflowState.sectionState.numberFormat, context.reflowState.sectionState.columnCount));
	}
	/// <summary>
	/// The first attribute is the default text (empty when absent) and the second is a template.
	/// Without a template the default is returned, and any exception during processing also returns
	/// the default.
	/// </summary>
	public StyleValue EvaluateQuotedList(EvalContext context)
	{
		string text;
		if (!context.selector.attributeMap.TryGetValue(ResourceStrings.GetString(-1833393771), out text))
			text = string.Empty;
		string text2;
		if (!context.selector.attributeMap.TryGetValue(ResourceStrings.GetString(-1833393764), out text2))
		{
			return StyleValue.Create(context, text);
		}
		try
		{
			var hashSet = new HashSet<string>(new string[] { ResourceStrings.GetString(-1833393785) });
			var list = new List<string>(new string[] { text2 });
			// Splits the template while keeping each delimited segment whole with its delimiters.
			list = TextHelpers.SplitKeepingDelimiters(list, ResourceStrings.GetString(-1833393739), ResourceStrings.GetString(-1833393732));
			for (var j = 0; j < list.Count; j++)
			{
				string text3 = list[j];
				var item = null as string;
				if (text3.StartsWith(ResourceStrings.GetString(-1833393739)) && text3.EndsWith(ResourceStrings.GetString(-1833393732)))
				{
					// Drops two characters from each end, so a 10-character segment keeps the 6
					// characters starting at index 2.
					text3 = text3.Substring(2, text3.Length - 4);
					var list2 = new List<string>(new string[] { text3 });
					list2 = TextHelpers.SplitKeepingDelimiters(list2, ResourceStrings.GetString(-1833340536), ResourceStrings.GetString(-1833340536));
					for (var k = 0; k < list2.Count; k++)
					{
						string text4 = list2[k];
						if (text4.StartsWith(ResourceStrings.GetString(-1833340536)) && text4.EndsWith(ResourceStrings.GetString(-1833340536)))
						{
							item = text4;
							string cell;
							// A token whose style property is missing clears the whole segment.
							// Because Count drops to zero, the inner loop ends and the segment
							// joins to empty.
							if (!context.reflowState.sectionState.GetStyleProperties().TryGetValue(text4, out cell))
							{
								list2.Clear();
							}
							else
							{
								list2[k] = cell;
							}
						}
						else
						{
							// Plain text inside a segment loses its leading space.
							list2[k] = TextHelpers.TrimLeadingSpace(text4);
						}
					}
					list[j] = TextHelpers.TrimTrailingSpace(TextHelpers.JoinWithSeparator(list2, null));
					// Prefixes the segment with a resource string unless the segment is empty,
					// already starts with it, or its last looked-up token is in hashSet.
					if ((item == null || !hashSet.Contains(item)) && list[j].Length > 0 && !list[j].StartsWith(ResourceStrings.GetString(-1833394194)))
					{
						list[j] = ResourceStrings.GetString(-1833394194) + list[j];
					}
					continue;
				}
				else
				{
					// item is declared null for each segment and only set inside delimited
					// segments, so text outside them is always dropped here.
					if (item == null)
					{
						list[j] = string.Empty;
						continue;
					}
					else
					{
						continue;
					}
				}
			}
			// Joins the segments and trims leading space from the result.
			var result = TextHelpers.TrimLeadingSpace(TextHelpers.JoinWithSeparator(list, null));
			return StyleValue.Create(context, result);
		}
		catch (Exception)
		{
			StyleValue result2;
			result2 = StyleValue.Create(context, text);
			return result2;
		}
	}
	/// <summary>
	/// Uses the same attributes, defaults and splitting as EvaluateQuotedList, with these
	/// differences: text outside delimited segments is kept unchanged, plain text inside segments
	/// is not trimmed, and no prefix is added.
	/// </summary>
	public StyleValue EvaluateQuotedSelect(EvalContext context)
	{
		string text;
		if (!context.selector.attributeMap.TryGetValue(ResourceStrings.GetString(-1833393771), out text))
			text = string.Empty;
		string text2;
		if (!context.selector.attributeMap.TryGetValue(ResourceStrings.GetString(-1833393764), out text2))
		{
			return StyleValue.Create(context, text);
		}
		try
		{
			var hashSet = new HashSet<string>(new string[] { ResourceStrings.GetString(-1833393753) });
			var list = new List<string>(new string[] { text2 });
			list = TextHelpers.SplitKeepingDelimiters(list, ResourceStrings.GetString(-1833393739), ResourceStrings.GetString(-1833393732));
			for (var j = 0; j < list.Count; j++)
			{
				string text3 = list[j];
				if (text3.StartsWith(ResourceStrings.GetString(-1833393739)) && text3.EndsWith(ResourceStrings.GetString(-1833393732)))
				{
					text3 = text3.Substring(2, text3.Length - 4);
					var list2 = new List<string>(new string[] { text3 });
					list2 = TextHelpers.SplitKeepingDelimiters(list2, ResourceStrings.GetString(-1833340536), ResourceStrings.GetString(-1833340536));
					for (var k = 0; k < list2.Count; k++)
					{
						string text4 = list2[k];
						if (text4.StartsWith(ResourceStrings.GetString(-1833340536)) && text4.EndsWith(ResourceStrings.GetString(-1833340536)))
						{
							string cell;
							if (!context.reflowState.sectionState.GetStyleProperties().TryGetValue(text4, out cell))
							{
								list2.Clear();
							}
							else
							{
								// A found token listed in hashSet replaces the whole segment with
								// its value alone. With Count now 1, the inner loop ends.
								if (hashSet.Contains(text4))
								{
									list2.Clear();
									list2.Add(cell);
								}
								else
								{
									list2[k] = cell;
								}
							}
						}
					}
					list[j] = TextHelpers.JoinWithSeparator(list2, null);
					continue;
				}
				else
				{
					continue;
				}
			}
			var result = TextHelpers.JoinWithSeparator(list, null);
			return StyleValue.Create(context, result);
		}
		catch (Exception)
		{
			StyleValue result2;
			result2 = StyleValue.Create(context, text);
			return result2;
		}
	}
	/// <summary>
	/// An auto value gets a style store whenever at least one tag name exists. The hyperlink style
	/// is attached only if the first tag name parses as a URI or a content-type option is set, so
	/// label and comment options alone are discarded.
	/// </summary>
	public StyleValue EvaluateHyperlinkStyle(EvalContext context)
	{
		var result = StyleValue.CreateAuto();
		if (context.selector.tagNames.Count > 0)
		{
			var text = context.selector.tagNames[0];
			result.StyleStore = new CascadingStyleStore();
			var flag = false;
			var style = new ElementStyle();
			if (!string.IsNullOrWhiteSpace(text))
			{
				// Relative targets, such as plain file names, are kept as relative URIs.
				Uri location;
				if (Uri.TryCreate(text, UriKind.RelativeOrAbsolute, out location))
				{
					style.SetLocation(location);
					flag = true;
				}
			}
			// Later tag names are options recognised by prefix. Each check is a separate if, so
			// one tag name can match several prefixes, and Substring(2) takes the text after a
			// two-character prefix.
			for (var i = 1; i < context.selector.tagNames.Count; i++)
			{
				var text2 = context.selector.tagNames[i];
				if (text2.StartsWith(ResourceStrings.GetString(-1833378220)))
				{
					var text3 = text2.Substring(2).Trim();
					if (!string.IsNullOrWhiteSpace(text3))
					{
						style.SetContentType(text3);
						flag = true;
					}
				}
				if (text2.StartsWith(ResourceStrings.GetString(-1833378209)))
				{
					style.SetLabel(ResourceStrings.GetString(-1833378234));
				}
				if (text2.StartsWith(ResourceStrings.GetString(-1833378189)))
				{
					var text4 = text2.Substring(2).Trim();
					if (!string.IsNullOrWhiteSpace(text4))
					{
						style.SetComment(text4);
					}
				}
				if (text2.StartsWith(ResourceStrings.GetString(-1833378182)))
				{
					var text5 = text2.Substring(2).Trim();
					if (!string.IsNullOrWhiteSpace(text5))
					{
						style.SetLabel(text5);
					}
				}
			}
			if (flag)
			{
				result.StyleStore.SetTypedValue<ElementStyle>(PropertyKey.Hyperlink, style);
			}
		}
		return result;
	}
	public StyleValue EvaluateModifiedDate(EvalContext context)
	{
		try
		{
			// The file time is read before the custom date is checked, so an unusable FilePath
			// gives the unrecognized-field text even when a custom date is set.
			DateTime lastWriteTime = new FileInfo(FilePath).LastWriteTime;
			return StyleValue.Create(context, this.GetCustomDate() ?? lastWriteTime);
		}
		catch (Exception)
		{
			StyleValue result;
			result = UnrecognizedResult(context, ResourceStrings.GetString(-1833392568));
			return result;
		}
	}
	public StyleValue EvaluateCreatedDate(EvalContext context)
	{
		try
		{
			// As with the modified date, FileInfo is read first and any exception it raises yields
			// the unrecognized-field text.
			DateTime creationTime = new FileInfo(FilePath).CreationTime;
			return StyleValue.Create(context, this.GetCustomDate() ?? creationTime);
		}
		catch (Exception)
		{
			StyleValue result;
			result = UnrecognizedResult(context, ResourceStrings.GetString(-1833391729));
			return result;
		}
	}
	public StyleValue EvaluateCurrentDate(EvalContext context)
	{
		// Uses the custom date when set, otherwise the local clock.
		DateTime dateTime = this.GetCustomDate() ?? DateTime.Now;
		StyleValue result;
		result = StyleValue.Create(context, dateTime);
		return result;
	}
	public StyleValue EvaluateDateString(EvalContext context)
	{
		DateTime dateTime = this.GetCustomDate() ?? DateTime.Now;
		StyleValue result;
		// Any pseudo name keeps the result as a DateTime value; otherwise it becomes the current
		// culture's short date string.
		if (context.selector.pseudoNames.Count > 0)
		{
			result = StyleValue.Create(context, dateTime);
			return result;
		}
		result = StyleValue.Create(context, dateTime.ToShortDateString());
		return result;
	}
	public StyleValue EvaluateFileSize(EvalContext context)
	{
		// Not wrapped in try, so an exception from FileInfo.Length reaches the caller.
		long num = new FileInfo(FilePath).Length;
		// When both size attributes are present, only the first one is applied. Integer division
		// truncates, so 1536 bytes divided by 1024 gives 1.
		if (context.selector.attributeMap.ContainsKey(ResourceStrings.GetString(-1833378285)))
		{
			num /= 1024L;
		}
		else if (context.selector.attributeMap.ContainsKey(ResourceStrings.GetString(-1833378278)))
		{
			num /= 1048576L;
		}
		return StyleValue.Create(context, (int)num);
	}
	public StyleValue EvaluateFilePath(EvalContext context)
	{
		// The attribute selects the absolute path; without it, only the file name is returned.
		if (context.selector.attributeMap.ContainsKey(ResourceStrings.GetString(-1833378299)))
		{
			return StyleValue.Create(context, Path.GetFullPath(FilePath));
		}
		return StyleValue.Create(context, Path.GetFileName(FilePath));
	}
	/// <summary>
	/// Fewer than three arguments, or a condition that does not convert to a bool, gives an empty
	/// value with a message. Only the chosen branch is resolved.
	/// </summary>
	public StyleValue EvaluateIf(EvalContext context, List<TreeNode> arguments)
	{
		if (arguments.Count < 3)
		{
			return StyleValue.CreateEmpty(context, ResourceStrings.GetString(-1833378292));
		}
		var nullable = arguments[0].Resolve(context).AsBool();
		if (!nullable.HasValue)
		{
			return StyleValue.CreateEmpty(context, ResourceStrings.GetString(-1833378074));
		}
		if (!nullable.GetValueOrDefault())
		{
			return arguments[2].Resolve(context);
		}
		return arguments[1].Resolve(context);
	}
	/// <summary>
	/// Dispatches on name length, then first letter, then an exact comparison with a resource
	/// string. Names that fall through go to the aggregate loop below, and any name not matched
	/// there gives the unrecognized-field text.
	/// </summary>
	public StyleValue EvaluateFunction(EvalContext context, string name, List<TreeNode> arguments)
	{
		var text = ResourceStrings.GetString(-1833378163) + name + ResourceStrings.GetString(-1833330575);
		// The first two arguments are each resolved three times, as double, bool and int, before
		// any name is checked.
		var nullable = (arguments.Count > 0) ? arguments[0].Resolve(context).AsDouble() : null;
		var nullable2 = (arguments.Count > 1) ? arguments[1].Resolve(context).AsDouble() : null;
		var nullable3 = (arguments.Count > 0) ? arguments[0].Resolve(context).AsBool() : null;
		var nullable4 = (arguments.Count > 1) ? arguments[1].Resolve(context).AsBool() : null;
		var nullable5 = (arguments.Count > 0) ? arguments[0].Resolve(context).AsInt() : null;
		var nullable6 = (arguments.Count > 1) ? arguments[1].Resolve(context).AsInt() : null;
		if (name != null)
		{
			switch (name.Length)
			{
				case 3:
					switch (name[0])
					{
						case 'A':
							if (name == ResourceStrings.GetString(-1833393933))
							{
								if (!nullable.HasValue)
								{
									return StyleValue.CreateEmpty(context, text);
								}
								return StyleValue.Create(context, Math.Abs(nullable.Value));
							}
							if (name == ResourceStrings.GetString(-1833378130))
							{
								if (!nullable3.HasValue || !nullable4.HasValue)
								{
									return StyleValue.CreateEmpty(context, text);
								}
								return StyleValue.Create(context, nullable3.Value && nullable4.Value);
							}
							break;
						case 'I':
							if (name == ResourceStrings.GetString(-1833377960))
							{
								if (!nullable.HasValue)
								{
									return StyleValue.CreateEmpty(context, text);
								}
								// The cast truncates toward zero, so -2.7 gives -2.
								return StyleValue.Create(context, (int)nullable.Value);
							}
							break;
						case 'M':
							if (name == ResourceStrings.GetString(-1833377982))
							{
								if (!nullable5.HasValue || !nullable6.HasValue)
								{
									return StyleValue.CreateEmpty(context, text);
								}
								return StyleValue.Create(context, nullable5.Value % nullable6.Value);
							}
							break;
						case 'N':
							if (name == ResourceStrings.GetString(-1833377972))
							{
								if (!nullable3.HasValue)
								{
									return StyleValue.CreateEmpty(context, text);
								}
								return StyleValue.Create(context, !nullable3.Value);
							}
							break;
						case 'S':
							if (name == ResourceStrings.GetString(-1833377930))
							{
								// The sum is computed by the aggregate loop below.
								break;
							}
							break;
					}
					break;
				case 5:
					switch (name[0])
					{
						case 'C':
							if (name == ResourceStrings.GetString(-1833378022))
							{
								return StyleValue.Create(context, arguments.Count);
							}
							break;
						case 'F':
							if (name == ResourceStrings.GetString(-1833392694))
							{
								return StyleValue.Create(context, false);
							}
							break;
						case 'R':
							if (name == ResourceStrings.GetString(-1833377938))
							{
								if (!nullable.HasValue || !nullable2.HasValue)
								{
									return StyleValue.CreateEmpty(context, text);
								}
								// The digit count is the floor of the second argument: (2.567,
								// 1.9) rounds to 1 digit, giving 2.6. Math.Round's default mode
								// rounds midpoints to even.
								return StyleValue.Create(context, Math.Round(nullable.Value, (int)Math.Floor(nullable2.Value)));
							}
							break;
					}
					break;
				case 4:
					switch (name[0])
					{
						case 'S':
							if (name == ResourceStrings.GetString(-1833377999))
							{
								if (!nullable.HasValue)
								{
									return StyleValue.CreateEmpty(context, text);
								}
								// Math.Sign yields -1, 0 or 1.
								return StyleValue.Create(context, Math.Sign(nullable.Value));
							}
							break;
						case 'T':
							if (name == ResourceStrings.GetString(-1833392703))
							{
								return StyleValue.Create(context, true);
							}
							break;
					}
					break;
				case 7:
					if (name == ResourceStrings.GetString(-1833377952))
					{
						return StyleValue.Create(context, true);
					}
					break;
				case 2:
					if (name == ResourceStrings.GetString(-1833378042))
					{
						if (!nullable3.HasValue || !nullable4.HasValue)
						{
							return StyleValue.CreateEmpty(context, text);
						}
						return StyleValue.Create(context, nullable3.Value || nullable4.Value);
					}
					break;
			}
		}
		// The minimum starts at double.MaxValue and the maximum at double.MinValue, so the first
		// argument replaces both; the product starts at 1 and the sum at 0.
		double num = double.MaxValue;
		double num2 = double.MinValue;
		double num3 = 1.0;
		double num4 = 0.0;
		var array = new double[arguments.Count];
		// Every argument must convert to a double, or the result is empty with a message
		// containing the failing index. Example: arguments 2, 4, 9 give minimum 2, maximum 9,
		// product 72, sum 15 and mean 5.
		for (var i = 0; i < arguments.Count; i++)
		{
			var nullable7 = arguments[i].Resolve(context).AsDouble();
			if (!nullable7.HasValue)
			{
				return StyleValue.CreateEmpty(context, text + ResourceStrings.GetString(-1833377990) + i + ResourceStrings.GetString(-1833377826));
			}
			array[i] = nullable7.Value;
			num = Math.Min(array[i], num);
			num2 = Math.Max(array[i], num2);
			num3 *= array[i];
			num4 += array[i];
		}
		if (name == ResourceStrings.GetString(-1833378022))
		{
			return StyleValue.Create(context, array.Length);
		}
		if (name == ResourceStrings.GetString(-1833377806))
		{
			return StyleValue.Create(context, num);
		}
		if (name == ResourceStrings.GetString(-1833377796))
		{
			return StyleValue.Create(context, num2);
		}
		if (name == ResourceStrings.GetString(-1833377930))
		{
			return StyleValue.Create(context, num4);
		}
		if (name == ResourceStrings.GetString(-1833377818))
		{
			return StyleValue.Create(context, num3);
		}
		if (name == ResourceStrings.GetString(-1833377900))
		{
			// With no arguments the mean is 0.0 / 0, which is NaN.
			return StyleValue.Create(context, num4 / (double)array.Length);
		}
		return UnrecognizedResult(context, name);
	}
	public StyleValue EvaluateShading(EvalContext context)
	{
		// A missing setting counts as false, so form data is shaded by default.
		var noShading = context.frame.StyleStore.GetNullableBoolean(PropertyKey.DoNotShadeFormData).GetValueOrDefault();
		var result = StyleValue.CreateAuto();
		if (!noShading)
		{
			result.StyleStore = new CascadingStyleStore();
			// Shading is a silver highlight in a new style store on an auto value.
			result.StyleStore.SetTypedValue<System.Drawing.Color>(PropertyKey.HighlightColor, System.Drawing.Color.Silver);
		}
		return result;
	}
}
