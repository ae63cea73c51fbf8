/// <summary>What an IStyleApplicable accepts.</summary>
internal interface iu
{
}
