/// <summary>
/// Counts calls to IncrementAndCheck and reports true from the fourth call on, once count exceeds
/// 3.
/// </summary>
internal sealed class RetryCounter : ReflowData
{
    public int count;

    public RetryCounter()
    {
    }

    public bool IncrementAndCheck()
    {
        int i = ++count;
        return i > 3;
    }
}
