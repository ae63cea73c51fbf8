/// <summary>
/// When Image is set, appends a ShapeOffset built from its OffsetX and OffsetY to the chain's
/// filters; otherwise it adds nothing.
/// </summary>
internal sealed class FillWriter
{
    public OffsetBase Image;

    public void WriteImageFill(FilterChain context)
    {
        if (this.Image != null)
        {
            context.filters.Add(new ShapeOffset(this.Image.OffsetX, this.Image.OffsetY));
        }
    }
}
