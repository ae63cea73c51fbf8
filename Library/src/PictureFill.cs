/// <summary>
/// The fill used when the markup fills with a picture.
/// </summary>
internal sealed class PictureFill : OptionsBase
{
}
