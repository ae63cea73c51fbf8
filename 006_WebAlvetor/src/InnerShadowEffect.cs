using System.Runtime.CompilerServices;

/// <summary>
/// Data holder adding one Scale value to PlaceholderShape; nothing here checks its range.
/// </summary>
internal sealed class InnerShadowEffect : PlaceholderShape
{
    public double Scale;
}
