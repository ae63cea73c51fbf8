/// <summary>
/// Pairs a name and a priority (default 1) with a ReflowManager that is created with the holder and
/// never replaced.
/// </summary>
internal sealed class ResourceHolder
{
    public string Name;
    public readonly ReflowManager Options = new ReflowManager();
    public int Priority = 1;
}
