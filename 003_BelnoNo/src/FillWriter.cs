internal sealed class FillWriter
{
    public ImageInfo Image;

    /// <summary>
    /// Adds nothing when no image is set.
    /// </summary>
    public void WriteImageFill(RenderContext context)
    {
        if (this.Image != null)
        {
            context.eea.Add(new ImageFillCommand(this.Image.buq, this.Image.bur));
        }
    }
}
