using Xunit;

public class RuleEngineTests
{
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
