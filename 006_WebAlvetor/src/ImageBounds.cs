using System.Drawing;
using WebAlvetor.WordGlue4;

/// <summary>
/// An image together with its bounds.
/// </summary>
internal sealed class ImageBounds {
    private Bitmap _image;
    private Rect _rect;

    /// <summary>
    /// Default constructor not to be used.
    /// </summary>
    private ImageBounds() {
    }

    /// <summary>
    /// Consturctor used when the bitmap has been created.
    /// </summary>
    /// <param name="image"></param>
    /// <param name="rect"></param>
    public ImageBounds(Bitmap image, Rect rect) {
        SetImage(image);
        SetBounds(rect);
    }

    public Bitmap GetImage() {
        return _image;
    }

    public void SetImage(Bitmap value) {
        _image = value;
    }

    public Rect GetBounds() {
        return _rect;
    }

    public void SetBounds(Rect value) {
        _rect = value;
    }
}
