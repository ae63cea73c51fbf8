/// <summary>
/// The text rendering mode VectorPathWriter.SetTextMode writes as a number before its operator.
/// </summary>
internal enum PathCommand2
{
}
