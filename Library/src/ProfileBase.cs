/// <summary>
/// The base of the profiles; DefaultProfile adds nothing to it.
/// </summary>
internal interface ProfileBase
{
}
