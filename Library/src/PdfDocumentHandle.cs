using System.Drawing;
using WebAlvetor.ABCpdf9;

/// <summary>
/// The document members that ABCpdfRenderingContext calls by name. The reflected members in the
/// other part of this class match most of them by signature only, and which engine member each one
/// binds is held in the hidden strings, so these are typed calls on the wrapped object as the Doc
/// compiled into this library (stubs/ABCpdf). The two whose types settle the match, the document's
/// type and the object soup binding, the context calls on the reflected members (GetTargetType,
/// SetNestedValue).
/// </summary>
internal sealed partial class PdfDocumentHandle
{
    private Doc Wrapped
    {
        get { return (Doc)this.target; }
    }

    public DocRect Rect { get { return this.Wrapped.Rect; } }

    public DocRect MediaBox { get { return this.Wrapped.MediaBox; } }

    public DocTransform Transform { get { return this.Wrapped.Transform; } }

    public DocColor Color { get { return this.Wrapped.Color; } }

    public DocTextStyle Text { get { return this.Wrapped.Text; } }

    public DocPoint Pos { get { return this.Wrapped.Pos; } }

    public string FontName
    {
        get { return this.Wrapped.FontName; }
        set { this.Wrapped.FontName = value; }
    }

    public bool FontSmoothing
    {
        get { return this.Wrapped.FontSmoothing; }
        set { this.Wrapped.FontSmoothing = value; }
    }

    public double LineWidth
    {
        get { return this.Wrapped.LineWidth; }
        set { this.Wrapped.LineWidth = value; }
    }

    public string DashPattern
    {
        set { this.Wrapped.DashPattern = value; }
    }

    public int FontID
    {
        get { return this.Wrapped.FontID; }
        set { this.Wrapped.FontID = value; }
    }

    public double TextSize { get { return this.Wrapped.TextSize; } }

    public int PageNumber
    {
        set { this.Wrapped.PageNumber = value; }
    }

    public int Page { get { return this.Wrapped.Page; } }

    public int Root { get { return this.Wrapped.Root; } }

    public void SetInfo(int id, string type, string value)
    {
        this.Wrapped.SetInfo(id, type, value);
    }

    public string GetInfo(int id, string type)
    {
        return this.Wrapped.GetInfo(id, type);
    }

    public int GetInfoInt(int id, string type)
    {
        return this.Wrapped.GetInfoInt(id, type);
    }

    public double GetInfoDouble(int id, string type)
    {
        return this.Wrapped.GetInfoDouble(id, type);
    }

    public int AddObject(string text)
    {
        return this.Wrapped.AddObject(text);
    }

    public int AddLine(double x1, double y1, double x2, double y2)
    {
        return this.Wrapped.AddLine(x1, y1, x2, y2);
    }

    public int FillRect()
    {
        return this.Wrapped.FillRect();
    }

    public int FrameRect()
    {
        return this.Wrapped.FrameRect();
    }

    public int AddOval(bool filled)
    {
        return this.Wrapped.AddOval(filled);
    }

    public int AddText(string text)
    {
        return this.Wrapped.AddText(text);
    }

    public int AddFont(string name)
    {
        return this.Wrapped.AddFont(name);
    }

    public int AddFont(string name, string encoding, bool option, bool embed, bool option2)
    {
        return this.Wrapped.AddFont(name, encoding, option, embed, option2);
    }

    public int AddImageData(byte[] data)
    {
        return this.Wrapped.AddImageData(data);
    }

    public int AddImageObject(Bitmap bitmap, bool transparent)
    {
        return this.Wrapped.AddImageObject(bitmap, transparent);
    }
}
