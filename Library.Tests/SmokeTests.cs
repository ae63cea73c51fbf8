using Xunit;

public class SmokeTests
{
    [Fact]
    public void Runs() => Xunit.Assert.Equal(2, 1 + 1);
}
