using System.Runtime.CompilerServices;

/// <summary>
/// Data holder adding one Scale value to MetricsBase; nothing here checks its range.
/// </summary>
internal sealed class InnerShadowEffect : MetricsBase
{
    public double Scale;
}
