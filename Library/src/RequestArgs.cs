/// <summary>
/// What an IBlockVisitor visits.
/// </summary>
internal sealed class RequestArgs
{
}
