using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;
using Host = Cache<System.Collections.Generic.List<string>>;
using Rules = PairKeyedMap<string, Cache<System.Collections.Generic.List<string>>.CacheEntry>;

public class RuleEngineTests
{
	// Each rule logs the element it ran on; a content handler logs the element's text at its end.
	private static Host.CacheEntry Log(Host.RuleOutcome outcome, bool withContent)
	{
		return (log, state) =>
		{
			log.Add(state.Reader.Name);
			return withContent ? new Host.RuleResult(outcome, (log2, state2) => log2.Add("[" + state2.Text + "]")) : new Host.RuleResult(outcome);
		};
	}

	private static List<string> Read(Rules rules, string xml)
	{
		List<string> log = new List<string>();
		new Host(rules).Dispatch(new MemoryStream(Encoding.UTF8.GetBytes(xml)), log);
		return log;
	}

	// An element without a rule is skipped with its whole subtree, even where a rule would match a
	// child inside it. A rule keyed by a parent name serves only that parent; one without a parent
	// serves the rest.
	[Fact]
	public void UnmatchedElementsAreSkippedWithTheirSubtree()
	{
		Rules rules = new Rules();
		rules.Add("doc", Log(Host.RuleOutcome.Continue, false));
		rules.Add("doc", "a", Log(Host.RuleOutcome.Continue, false));
		rules.Add("x", "b", Log(Host.RuleOutcome.Continue, false));
		rules.Add("b", Log(Host.RuleOutcome.Continue, false));
		List<string> log = Read(rules, "<doc><x><b/></x><a><b/><a/></a><b/></doc>");
		Xunit.Assert.Equal(new[] { "doc", "a", "b", "b" }, log);
	}

	// The content handler runs at the end tag with the element's text trimmed of spaces and line
	// breaks, unless xml:space keeps them; an empty element's handler runs at once.
	[Fact]
	public void ContentHandlerGetsTheTextAtTheEndTag()
	{
		Rules rules = new Rules();
		rules.Add("doc", Log(Host.RuleOutcome.Continue, false));
		rules.Add("t", Log(Host.RuleOutcome.Continue, true));
		List<string> log = Read(rules, "<doc><t>\n  one <t>two</t></t><t xml:space=\"preserve\"> three </t><t/></doc>");
		Xunit.Assert.Equal(new[] { "doc", "t", "t", "[two]", "[one]", "t", "[ three ]", "t", "[]" }, log);
	}

	// TextOnly with a content handler keeps only the text lying directly inside the element, and
	// no rule runs for the markup nested in it; without a handler the element is dropped whole.
	[Fact]
	public void TextOnlyKeepsOnlyDirectText()
	{
		Rules rules = new Rules();
		rules.Add("doc", Log(Host.RuleOutcome.Continue, false));
		rules.Add("doc", "t", Log(Host.RuleOutcome.TextOnly, true));
		rules.Add("doc", "u", Log(Host.RuleOutcome.TextOnly, false));
		rules.Add("b", Log(Host.RuleOutcome.Continue, true));
		List<string> log = Read(rules, "<doc><t>a<b>x</b>c</t><u><b>y</b></u><b>z</b></doc>");
		Xunit.Assert.Equal(new[] { "doc", "t", "[ac]", "u", "b", "[z]" }, log);
	}

	// A map built from several takes the later map's entry for the same pair.
	[Fact]
	public void CombinedMapTakesTheLaterEntry()
	{
		PairKeyedMap<string, string> first = new PairKeyedMap<string, string>();
		first.Add("p", "c", "first");
		first.Add("c", "any");
		PairKeyedMap<string, string> second = new PairKeyedMap<string, string>();
		second.Add("p", "c", "second");
		PairKeyedMap<string, string> both = new PairKeyedMap<string, string>(first, second);
		Xunit.Assert.Equal("second", both.Find("p", "c"));
		Xunit.Assert.Equal("any", both.Find("q", "c"));
	}
}
