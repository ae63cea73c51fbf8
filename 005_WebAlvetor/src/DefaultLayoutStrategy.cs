/// <summary>
/// Sealed PlaceholderShape subclass whose only member is an empty constructor.
/// </summary>
internal sealed class DefaultLayoutStrategy : PlaceholderShape {
    public DefaultLayoutStrategy() {
    }
}
