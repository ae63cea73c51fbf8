/// <summary>The table a TableLayout belongs to.</summary>
internal sealed class av
{
}
