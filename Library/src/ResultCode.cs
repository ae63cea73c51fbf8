/// <summary>
/// What a field or formula evaluation gave (StyleValue.Kind): nothing, an automatic (keep what is
/// shown) result, a value, a text to resolve later, or a frame.
/// </summary>
internal enum ResultCode
{
    Null,
    Auto,
    Value,
    Text,
    Frame
}
