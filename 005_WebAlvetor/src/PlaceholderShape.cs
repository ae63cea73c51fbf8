/// <summary>
/// A class with only an empty constructor and no other members.
/// </summary>
class PlaceholderShape
{
    public PlaceholderShape()
    {
    }

}
